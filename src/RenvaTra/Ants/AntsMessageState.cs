/*
 * Shows a message text, waits for OK or Escape, and then switches to the state given at
 * construction. Listeners are added after the panel is in and removed in End, because the panel is
 * shared by every use of this state.
 */
using System.Collections;

using RenvaTra.Applications;
using RenvaTra.Modules.AntsGUIModules;
using RenvaTra.Modules.AudioModules;

using UnityEngine;

namespace RenvaTra.Ants
{
	/// <summary>
	/// Shows a message to the player.
	/// </summary>
	class AntsMessageState : AntsState
	{
		readonly MessageView.Message message;
		readonly AntsState returnToState;

		public AntsMessageState(MessageView.Message message, AntsState returnToState)
		{
			this.message = message;
			this.returnToState = returnToState;
		}

		protected override IEnumerable Sequence()
		{
			// The enum value's name becomes the displayed text.
			gui.message.textMessage.text = message.ToString();

			yield return gui.InTarget_OutRest(gui.message, true, false, true);

			EnableButtons();

			while(Input.GetKeyDown(KeyCode.Escape) == false)
			{
				yield return null;
			}

			OnOkClicked();
		}

		public override void End()
		{
			base.End();

			DisableButtons();
		}

		void EnableButtons()
		{
			gui.message.buttonOK.onClick.AddListener(() => { OnOkClicked(); });
		}

		void DisableButtons()
		{
			gui.message.buttonOK.onClick.RemoveAllListeners();
		}

		void OnOkClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			base.ChangeState(returnToState);
		}
	}
}
