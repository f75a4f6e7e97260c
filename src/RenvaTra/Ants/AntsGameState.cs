using System.Collections;
using System.Collections.Generic;

using RenvaTra.Applications;
using RenvaTra.Modules.AntsGameModules;
using RenvaTra.Modules.AntsGUIModules;
using RenvaTra.Modules.AudioModules;

using UnityEngine;

namespace RenvaTra.Ants
{
	/// <summary>
	/// Plays the level: the game header over the game, the pre-game view until the first press, and
	/// the result when the run is won or lost.
	/// </summary>
	class AntsGameState : AntsState
	{
		GameController game;
		bool holding;
		bool interactPressed;
		int pickupsShown;

		protected override IEnumerable Sequence()
		{
			// The game stays paused, and input unread, until the header has come in.
			yield return this.LoadOrGetScene<GameController>("SceneGame", true, (x) => { game = x; game.paused = true; });

			SynchToggleAudio();
			pickupsShown = game.pickupsCollected;
			gui.gameHeader.tickingTextPickups.SetValue(pickupsShown);

			// Until the first press the player waits idle at the start, under the pre-game view, or
			// the tutorial on the first level.
			bool waiting = game.player.state is PlayerIdleState;
			View intro = session.levelOrder.IndexOf(session.lastPlayedLevel) == 0 ? (View)gui.gameTutorial : gui.preGame;
			List<View> views = new List<View>() { gui.gameHeader };
			if(waiting == true)
			{
				views.Add(intro);
			}

			// Disable backdrop, which the result view brings in before a retry.
			gui.backdrop.gameObject.SetActive(false);

			// Activate game header G.U.I. without the backdrop.
			yield return gui.InTargets_OutRest(views, true, false);

			game.paused = false;

			EnableButtons();

			while(game.running == true && game.player.state is PlayerIdleState)
			{
				yield return null;
			}

			if(waiting == true)
			{
				yield return gui.InTarget_OutRest(gui.gameHeader, false, false, false);
			}

			while(game.running == true)
			{
				yield return null;
			}

			game.paused = true;
			DisableButtons();

			if(game.won == true)
			{
				yield return WonSequence();
			}
			else
			{
				yield return LostSequence();
			}
		}

		public override void Update()
		{
			base.Update();

			if(game == null || game.paused == true)
			{
				return;
			}

			// The held header drives the player; the tutorial's button counts as one press.
			game.player.externalInput = holding || interactPressed;
			interactPressed = false;

			// The pickups counter ticks to the count collected.
			if(pickupsShown != game.pickupsCollected)
			{
				pickupsShown = game.pickupsCollected;
				gui.gameHeader.tickingTextPickups.TickTo(pickupsShown);
			}

			if(Input.GetKeyDown(KeyCode.Escape) == true)
			{
				OnPauseClicked();
			}
		}

		public override void End()
		{
			base.End();

			if(game != null)
			{
				game.paused = true;
				game.player.externalInput = false;
			}

			DisableButtons();
			DisableResultButtons();
		}

		/// <summary>
		/// Keeps the best score as the level's highscore and shows the run's stars and score.
		/// </summary>
		IEnumerable WonSequence()
		{
			int score = game.pickupsCollected;
			session.SetHighscore(session.lastPlayedLevel, score);
			ShowResult(score, session.GetStars(score), true);

			// Activate result G.U.I.
			yield return gui.InTarget_OutRest(gui.result, true, false, true);

			gui.result.buttonContinue.onClick.AddListener(() => { OnContinueClicked(); });
		}

		IEnumerable LostSequence()
		{
			ShowResult(game.pickupsCollected, 0, false);

			// Activate result G.U.I.
			yield return gui.InTarget_OutRest(gui.result, true, false, true);

			gui.result.buttonRetry.onClick.AddListener(() => { OnRetryClicked(); });
			gui.result.buttonLevelSelect.onClick.AddListener(() => { OnLevelSelectClicked(); });
		}

		void ShowResult(int score, int stars, bool won)
		{
			gui.result.textScore.text = score.ToString();
			gui.result.star1.SetActive(stars >= 1);
			gui.result.star2.SetActive(stars >= 2);
			gui.result.star3.SetActive(stars >= 3);
			gui.result.buttonContinue.gameObject.SetActive(won);
			gui.result.buttonRetry.gameObject.SetActive(won == false);
			gui.result.buttonLevelSelect.gameObject.SetActive(won == false);
		}

		/// <summary>
		/// After the last level the ending follows.
		/// </summary>
		IEnumerable EndingSequence()
		{
			// Activate ending G.U.I.
			yield return gui.InTarget_OutRest(gui.ending, true, false, true);

			gui.ending.buttonSkip.onClick.AddListener(() => { OnSkipClicked(); });
		}

		void SynchToggleAudio()
		{
			gui.gameHeader.toggleAudio.Toggle(!session.audioMuted);
		}

		void EnableButtons()
		{
			gui.gameHeader.holdButtonBackground.onDown = () => { holding = true; };
			gui.gameHeader.holdButtonBackground.onUp = () => { holding = false; };
			gui.gameHeader.buttonPause.onClick.AddListener(() => { OnPauseClicked(); });
			gui.gameHeader.buttonAudio.onClick.AddListener(() => { OnAudioClicked(); });
			gui.gameHeader.buttonRestart.onClick.AddListener(() => { OnRestartClicked(); });
			gui.gameTutorial.buttonInteract.onClick.AddListener(() => { interactPressed = true; });
		}

		void DisableButtons()
		{
			holding = false;
			gui.gameHeader.holdButtonBackground.onDown = null;
			gui.gameHeader.holdButtonBackground.onUp = null;
			gui.gameHeader.buttonPause.onClick.RemoveAllListeners();
			gui.gameHeader.buttonAudio.onClick.RemoveAllListeners();
			gui.gameHeader.buttonRestart.onClick.RemoveAllListeners();
			gui.gameTutorial.buttonInteract.onClick.RemoveAllListeners();
		}

		void DisableResultButtons()
		{
			gui.result.buttonContinue.onClick.RemoveAllListeners();
			gui.result.buttonRetry.onClick.RemoveAllListeners();
			gui.result.buttonLevelSelect.onClick.RemoveAllListeners();
			gui.ending.buttonSkip.onClick.RemoveAllListeners();
		}

		void OnPauseClicked()
		{
			AudioModule.AudioProvider.Play("Pause");

			base.ChangeState(new AntsPausedState());
		}

		void OnAudioClicked()
		{
			session.ToggleAudio();
			SynchToggleAudio();
		}

		void OnRestartClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			game.ResetGame();

			base.ChangeState(new AntsGameState());
		}

		void OnContinueClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			if(session.levelOrder.IndexOf(session.lastPlayedLevel) == session.levelOrder.Count - 1)
			{
				DisableResultButtons();
				chainReaction.AddEnumerable(EndingSequence());
			}
			else
			{
				base.ChangeState(new AntsLevelSelectState());
			}
		}

		void OnRetryClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			game.ResetGame();

			base.ChangeState(new AntsGameState());
		}

		void OnLevelSelectClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			base.ChangeState(new AntsLevelSelectState());
		}

		void OnSkipClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			base.ChangeState(new AntsMainMenuState());
		}
	}
}
