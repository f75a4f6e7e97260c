using System.Collections;
using System.Collections.Generic;
using RenvaTra.InCommon;
using UnityEngine;

namespace RenvaTra.Modules
{
    /// <summary>
    /// A module asset, loaded through Resources at its type's name. It counts as available once
    /// LoadModule has run; a disposed module is loaded afresh.
    /// </summary>
    public class ApplicationModule : ScriptableObject, IDisposableObject
    {
        public ApplicationModuleDatabase database = new ApplicationModuleDatabase();

        public bool isLoaded { get; private set; }

        public bool isDisposed { get; private set; }

        /// <summary>
        /// A routine: once stepped, it marks the module loaded and calls OnLoadComplete.
        /// </summary>
        public IEnumerable LoadModule()
        {
            isLoaded = true;
            OnLoadComplete();
            yield break;
        }

        public virtual void OnLoadComplete()
        {
        }

        public virtual void Dispose()
        {
            isDisposed = true;
        }
    }

    /// <summary>
    /// The items a module reads, such as its audio items or purchasable items.
    /// </summary>
    [System.Serializable]
    public class ApplicationModuleDatabase
    {
        public List<Object> items = new List<Object>();

        public IEnumerable<T> GetAll<T>()
        {
            foreach (Object item in items)
            {
                if (item is T)
                {
                    yield return (T)(object)item;
                }
            }
        }
    }
}
