using System;
using System.Collections;

using WelriLin;

namespace RenvaTra.Ants
{
	/// <summary>
	/// Shows a rewarded ad while the waiting G.U.I. is up, hands its result on and returns. Without a
	/// connection the ad service is not asked and the result is Failed.
	/// </summary>
	class AntsAdsState : AntsState
	{
		readonly AntsState returnToState;
		readonly Action<Result> onResult;

		public AntsAdsState(AntsState returnToState, Action<Result> onResult)
		{
			this.returnToState = returnToState;
			this.onResult = onResult;
		}

		protected override IEnumerable Sequence()
		{
			// Activate waiting For Connection G.U.I.
			yield return gui.InTarget_OutRest(gui.waitingForConnection, true, false, true);

			Result result = Result.Failed;
			if(ConnectionHelper.CheckConnection() == true)
			{
				bool answered = false;
				Advertisement.Show((x) => { result = x; answered = true; });

				while(answered == false)
				{
					yield return null;
				}
			}

			onResult(result);

			base.ChangeState(returnToState);
		}
	}
}
