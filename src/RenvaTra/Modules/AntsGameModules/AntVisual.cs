using UnityEngine;

namespace RenvaTra.Modules.AntsGameModules
{
    /// <summary>
    /// The look of an ant: its animated body and the wings shown while gliding.
    /// </summary>
    public class AntVisual : MonoBehaviour
    {
        [SerializeField]
        string wingsName = "Wings";

        public void SetWingsActive(bool active)
        {
            Transform wings = transform.Find(wingsName);
            if (wings != null)
            {
                wings.gameObject.SetActive(active);
            }
        }

        public void SetAnimatorTrigger(string trigger)
        {
            Animator animator = GetComponentInChildren<Animator>(true);
            if (animator != null)
            {
                animator.SetTrigger(trigger);
            }
        }
    }
}
