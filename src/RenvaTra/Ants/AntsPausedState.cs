/*
 * Shows the pause menu over a running game and fetches the already loaded game scene's controller
 * so Restart can reset it. Resume, Restart and Escape all return to AntsGameState, while Level
 * Select leaves for the level select state.
 */
using System.Collections;

using RenvaTra.Applications;
using RenvaTra.Modules.AntsGameModules;
using RenvaTra.Modules.AudioModules;

using UnityEngine;

namespace RenvaTra.Ants
{
	/// <summary>
	/// Shows the pause menu on top of the game.
	/// </summary>
	class AntsPausedState : AntsState
	{
		GameController game;

		protected override IEnumerable Sequence()
		{
			// The controller must be set before buttons are enabled, because Restart calls
			// ResetGame on it.
			yield return this.LoadOrGetScene<GameController>("SceneGame", true, (x) => { game = x; });

			gui.pause.textLevelTitle.text = session.lastPlayedLevel.levelSelectTitle;

			// Activate pause G.U.I.
			yield return gui.InTarget_OutRest(gui.pause, true, false, false);

			EnableButtons();

			// Escape resumes the game, the same as the Resume button.
			while(Input.GetKeyDown(KeyCode.Escape) == false)
			{
				yield return null;
			}

			OnResumeClicked();
		}

		public override void End()
		{
			base.End();

			DisableButtons();
		}

		void EnableButtons()
		{
			gui.pause.buttonLevelSelect.onClick.AddListener(() => { OnLevelSelectClicked(); });
			gui.pause.buttonRestart.onClick.AddListener(() => { OnRestartClicked(); });
			gui.pause.buttonResume.onClick.AddListener(() => { OnResumeClicked(); });
		}

		void DisableButtons()
		{
			gui.pause.buttonLevelSelect.onClick.RemoveAllListeners();
			gui.pause.buttonRestart.onClick.RemoveAllListeners();
			gui.pause.buttonResume.onClick.RemoveAllListeners();
		}

		void OnLevelSelectClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			base.ChangeState(new AntsLevelSelectState());
		}

		void OnRestartClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			// The game is reset before the state change, so the game state starts from a fresh
			// run.
			game.ResetGame();

			base.ChangeState(new AntsGameState());
		}

		void OnResumeClicked()
		{
			AudioModule.AudioProvider.Play("UnPause");

			base.ChangeState(new AntsGameState());
		}
	}
}
