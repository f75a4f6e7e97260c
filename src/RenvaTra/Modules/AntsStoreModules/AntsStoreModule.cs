using System.Collections;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.StoreModules;
using UnityEngine.Purchasing;

namespace RenvaTra.Modules.AntsStoreModules
{
    /// <summary>
    /// The store of ants: a processed purchase of a known product, bought or restored, marks that
    /// product owned in the session, which unlocks its ant.
    /// </summary>
    public class AntsStoreModule : StoreModule
    {
        AntsSessionModule session;

        /// <summary>
        /// Keeps the session that purchases unlock ants in, then initialises.
        /// </summary>
        public IEnumerable InitializePurchasing(AntsSessionModule session, float timeout)
        {
            this.session = session;
            return InitializePurchasing(timeout);
        }

        public override PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            string productId = args.purchasedProduct.definition.id;
            if (purchasableItems.Exists(x => x.id == productId))
            {
                session.SetProductOwned(productId);
            }
            return base.ProcessPurchase(args);
        }

        /// <summary>
        /// The store's references are static: a disposed module lets go of them, so a fresh module
        /// initialises again.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            m_StoreController = null;
            m_StoreExtensionProvider = null;
        }
    }
}
