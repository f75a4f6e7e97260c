/*
 * Restores earlier purchases through the store module, initializing it first if needed, and waits
 * up to five seconds for the callback. Only a reported success returns straight to the given
 * state; a failure or a timeout shows a restore failed message first.
 */
using System.Collections;

using RenvaTra.Applications;
using RenvaTra.Modules.AntsGUIModules;
using RenvaTra.Modules.AntsStoreModules;
using RenvaTra.Modules.AntsSessionModules;

namespace RenvaTra.Ants
{
	/// <summary>
	/// Restores previous purchases.
	/// </summary>
	class AntsRestorePurchasesState : AntsState
	{
		enum State
		{
			InProgress,
			Success,
			Failed
		}

		readonly AntsState returnToState;

		public AntsRestorePurchasesState(AntsState returnToState)
		{
			this.returnToState = returnToState;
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
				yield return store.InitializePurchasing(session, ConnectionHelper.CheckConnection() == true ? 5f : 0.15f);
			}

			State state = State.InProgress;
			store.RestorePurchases((x) => { state = x ? State.Success : State.Failed; });

			// A timeout leaves the state InProgress, which the check below treats like a failure.
			float timeout = 5f;
			while(state == State.InProgress && timeout > 0f)
			{
				timeout -= UnityEngine.Time.deltaTime;
				yield return null;
			}

			if(state != State.Success)
			{
				base.ChangeState(new AntsMessageState(MessageView.Message.RestorePurchasesFailed, returnToState));
			}
			else
			{
				base.ChangeState(returnToState);
			}
		}
	}
}
