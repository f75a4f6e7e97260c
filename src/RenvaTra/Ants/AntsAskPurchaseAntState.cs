using System.Collections;

using RenvaTra.Applications;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.AntsStoreModules;
using RenvaTra.Modules.AudioModules;

using UnityEngine;
using UnityEngine.Purchasing;

namespace RenvaTra.Ants
{
	/// <summary>
	/// Asks whether to buy a locked ant, showing its texts and the product's price.
	/// </summary>
	class AntsAskPurchaseAntState : AntsState
	{
		readonly Ant ant;
		readonly AntsState returnToState;

		public AntsAskPurchaseAntState(Ant ant, AntsState returnToState)
		{
			this.ant = ant;
			this.returnToState = returnToState;
		}

		protected override IEnumerable Sequence()
		{
			// Activate waiting For Connection G.U.I.
			yield return gui.InTarget_OutRest(gui.waitingForConnection, true, false, true);

			// Setup store module.
			AntsStoreModule store = null;
			yield return this.LoadOrGetModule<AntsStoreModule>((x) => { store = x; });

			// Initialize if not done already, as the purchase does.
			if(store.IsInitialized() == false)
			{
				yield return store.InitializePurchasing(session, ConnectionHelper.CheckConnection() == true ? 5f : 0.15f);
			}

			gui.askBuyAnt.localizedTitle.key = ant.title;
			gui.askBuyAnt.localizedDescription.key = ant.description;
			gui.askBuyAnt.localizedTrackTitle.key = ant.trackTitle;

			// Without the product's metadata the unavailable text shows instead of the price.
			ProductMetadata metadata = null;
			bool priceKnown = store.TryGetMetadata(ant.purchaseItem.id, ref metadata);
			gui.askBuyAnt.textPrice.gameObject.SetActive(priceKnown);
			gui.askBuyAnt.localizedUnavailable.gameObject.SetActive(priceKnown == false);
			if(priceKnown == true)
			{
				gui.askBuyAnt.textPrice.text = metadata.localizedPriceString;
			}

			// Activate ask buy ant G.U.I.
			yield return gui.InTarget_OutRest(gui.askBuyAnt, true, false, true);

			EnableButtons();

			while(Input.GetKeyDown(KeyCode.Escape) == false)
			{
				yield return null;
			}

			OnNoClicked();
		}

		public override void End()
		{
			base.End();

			DisableButtons();
		}

		void EnableButtons()
		{
			gui.askBuyAnt.buttonYes.onClick.AddListener(() => { OnYesClicked(); });
			gui.askBuyAnt.buttonNo.onClick.AddListener(() => { OnNoClicked(); });
		}

		void DisableButtons()
		{
			gui.askBuyAnt.buttonYes.onClick.RemoveAllListeners();
			gui.askBuyAnt.buttonNo.onClick.RemoveAllListeners();
		}

		void OnYesClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			// A bought ant is celebrated with the unlock particles when the main menu shows again.
			base.ChangeState(new AntsPurchaseState(ant.purchaseItem.id, returnToState, () => { gui.mainMenu.playUnlockParticles = true; }));
		}

		void OnNoClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			base.ChangeState(returnToState);
		}
	}
}
