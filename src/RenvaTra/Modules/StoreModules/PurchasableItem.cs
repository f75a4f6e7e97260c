using UnityEngine;
using UnityEngine.Purchasing;

namespace RenvaTra.Modules.StoreModules
{
    /// <summary>
    /// A product the store sells, by its store id.
    /// </summary>
    public class PurchasableItem : ScriptableObject
    {
        public string id;
        public ProductType productType;
    }
}
