using RenvaTra.InCommon;
using UnityEngine;

namespace RenvaTra.ProgrammableValidation
{
    /// <summary>
    /// A behaviour that finds its elements and checks itself in OnValidation. Awake validates it and
    /// logs each failure.
    /// </summary>
    public class PVMonoBehaviour : MonoBehaviour, IProgrammableValidatable
    {
        protected virtual void Awake()
        {
            Validate(LogFailure);
        }

        public void Validate(OperationResultHandler pHandler)
        {
            OnValidation(pHandler ?? LogFailure);
        }

        protected virtual void OnValidation(OperationResultHandler pResultHandler)
        {
        }

        static void LogFailure(OperationResultMessage pMessage)
        {
            if (!pMessage.success)
            {
                Debug.LogError(pMessage.ToString());
            }
        }

        /// <summary>
        /// This object's component of the type.
        /// </summary>
        public T GetElement<T>()
        {
            return GetComponent<T>();
        }

        /// <summary>
        /// The component on a path below this transform: "A/B" from here, or "*/A/B" from the first
        /// descendant named A at any depth, inactive included, in hierarchy order. Null when not found.
        /// </summary>
        public T GetElement<T>(string pPath)
        {
            Transform found;
            if (pPath.StartsWith("*/"))
            {
                string[] parts = pPath.Substring(2).Split(new[] { '/' }, 2);
                found = FindDescendant(transform, parts[0]);
                if (found != null && parts.Length > 1)
                {
                    found = found.Find(parts[1]);
                }
            }
            else
            {
                found = transform.Find(pPath);
            }

            return found == null ? default(T) : found.GetComponent<T>();
        }

        static Transform FindDescendant(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }

                Transform deeper = FindDescendant(child, name);
                if (deeper != null)
                {
                    return deeper;
                }
            }

            return null;
        }
    }
}
