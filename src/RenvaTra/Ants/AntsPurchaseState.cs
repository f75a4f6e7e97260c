/*
 * Buys an in-app product. It shows the waiting panel, gets the store module, initializes it if
 * needed and requests the purchase, then polls the callback result for up to ten seconds. Success
 * runs the onSuccess action and returns to the given state. Failure shows a purchase failed
 * message that later returns there, and cancellation returns without a message.
 */
using System;
using System.Collections;

using RenvaTra.Applications;
using RenvaTra.Modules.AntsGUIModules;
using RenvaTra.Modules.AntsStoreModules;
using RenvaTra.Modules.AntsSessionModules;
using UnityEngine;
using UnityEngine.Purchasing;

namespace RenvaTra.Ants
{
	/// <summary>
	/// Makes an in app purchase.
	/// </summary>
	class AntsPurchaseState : AntsState
	{
		enum Result
		{
			InProgress,
			Success,
			Failed,
			Canceled
		}

		readonly string purchaseItemID;
		readonly AntsState returnToState;
		readonly Action onSuccess;

		public AntsPurchaseState(string purchaseItemID, AntsState returnToState, Action onSuccess)
		{
			this.purchaseItemID = purchaseItemID;
			this.returnToState = returnToState;
			this.onSuccess = onSuccess;
		}

		protected override IEnumerable Sequence()
		{
			// Activate waiting For Connection G.U.I.
			yield return gui.InTarget_OutRest(gui.waitingForConnection, true, false, true);

			// Setup store module.
			AntsStoreModule store = null;
			yield return this.LoadOrGetModule<AntsStoreModule>((x) => { store = x; });

			// Initialize if not done already.
			if(store.IsInitialized() == false)
			{
				// With a connection, initialization gets five seconds; without one, only 0.15
				// seconds.
				yield return store.InitializePurchasing(session, ConnectionHelper.CheckConnection() == true ? 5f : 0.15f);
			}

			Result result = Result.InProgress;
			// A store that is still not initialized counts as a failed purchase.
			if(store.IsInitialized() == true)
			{
				// Make the purchase.
				store.BuyProductID(purchaseItemID,
					(sucess) => { result = Result.Success; },
					(fail) =>
					{
						// Reasons not listed here leave the result InProgress, which the timeout
						// below turns into Failed.
						switch(fail)
						{
							case PurchaseFailureReason.PurchasingUnavailable:
							case PurchaseFailureReason.ExistingPurchasePending:
							case PurchaseFailureReason.ProductUnavailable:
							case PurchaseFailureReason.SignatureInvalid:
							case PurchaseFailureReason.PaymentDeclined:
							case PurchaseFailureReason.DuplicateTransaction:
								result = Result.Failed;
								break;
							case PurchaseFailureReason.UserCancelled:
								result = Result.Canceled;
								break;
						}
					}
				);
			}
			else
			{
				result = Result.Failed;
			}

			float timeout = 10f;
			// Scaled game time is used, so a time scale of zero stops this countdown.
			while(result == Result.InProgress && timeout > 0f)
			{
				timeout -= Time.deltaTime;

				if(timeout <= 0f)
				{
					result = Result.Failed;
				}

				yield return null;
			}

			// Handle results.
			if(result == Result.Success)
			{
				// onSuccess runs before the state change.
				onSuccess();

				base.ChangeState(returnToState);
			}
			else if(result == Result.Failed)
			{
				base.ChangeState(new AntsMessageState(MessageView.Message.PurchaseFailed, returnToState));
			}
			else
			{
				base.ChangeState(returnToState);
			}
		}
	}
}
