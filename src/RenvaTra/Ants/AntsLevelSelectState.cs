/*
 * Drives the level select screen as a coroutine sequence. It fills the level buttons and star
 * counts from the session, shows the panel, adds button listeners and then polls each frame for
 * Escape while refreshing the two ad timers. Every exit goes through ChangeState, and End removes
 * the listeners again, because the GUI objects are shared and each visit creates a new state that
 * adds its own. The ad and disco paths pass a fresh AntsLevelSelectState to the next state as the
 * place to return to.
 */
using System.Collections;

using WelriLin;

using RenvaTra.Applications;
using RenvaTra.Modules.AntsGameModules;
using RenvaTra.Modules.AntsGUIModules;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.AudioModules;

using UnityEngine;

namespace RenvaTra.Ants
{
	/// <summary>
	/// Shows the player level selection menu. User can also select to play disco mode from here, or get back to the main menu.
	/// </summary>
	class AntsLevelSelectState : AntsState
	{
		protected override IEnumerable Sequence()
		{
			// Titles, stars and interactability are set before the panel animates in, so it
			// appears with current data.
			SynchProgress();

			// Timers are refreshed once here so the ad buttons show current values during the
			// transition, then again every frame in the loop below.
			gui.levelSelect.buttonAdLife.UpdateTimer(session.remainingExtraLifeTime);
			gui.levelSelect.buttonAdMagnet.UpdateTimer(session.remainingMagnetTime);

			// Active backdrop.
			gui.backdrop.gameObject.SetActive(true);

			// Activate level select G.U.I.
			yield return gui.InTarget_OutRest(gui.levelSelect, true, false, true);

			// Listeners are added only after the transition finishes, so clicks during the
			// animation do nothing.
			EnableButtons();

			// Escape behaves like the Back button; each pass of the loop waits one frame.
			while(Input.GetKeyDown(KeyCode.Escape) == false)
			{
				gui.levelSelect.buttonAdLife.UpdateTimer(session.remainingExtraLifeTime);
				gui.levelSelect.buttonAdMagnet.UpdateTimer(session.remainingMagnetTime);

				yield return null;
			}

			OnBackClicked();
		}

		public override void End()
		{
			base.End();

			DisableButtons();
		}

		void SynchProgress()
		{
			int stars = StarsCollected();

			gui.levelSelect.textStarsCollected.text = stars.ToString();
			// Each level is worth at most three stars, so ten levels give a total shown as "/30".
			gui.levelSelect.textStarsTotal.text = string.Format("/{0}", session.levelOrder.Count * 3);

			for (int index = 0; index < gui.levelSelect.buttonsLevel.Length; ++index)
			{
				// Buttons beyond the number of levels are blanked and disabled rather than hidden.
				if (index < session.levelOrder.Count)
				{
					gui.levelSelect.buttonsLevel[index].textTitle.text = session.levelOrder[index].levelSelectTitle;
					gui.levelSelect.buttonsLevel[index].button.interactable = session.LevelUnlocked(index);
					// The star count comes from the session, based on the stored high score for
					// that level.
					gui.levelSelect.buttonsLevel[index].SetStars(session.GetStars(session.GetHighscore(session.levelOrder[index])));
				}
				else
				{
					gui.levelSelect.buttonsLevel[index].textTitle.text = string.Empty;
					gui.levelSelect.buttonsLevel[index].button.interactable = false;
					gui.levelSelect.buttonsLevel[index].SetStars(0);
				}
			}
		}

		void EnableButtons()
		{
			gui.levelSelect.buttonAdLife.button.onClick.AddListener(() => { OnAdLifeClicked(); });
			gui.levelSelect.buttonAdMagnet.button.onClick.AddListener(() => { OnAdMagnetClicked(); });
			gui.levelSelect.buttonBack.onClick.AddListener(() => { OnBackClicked(); });
			gui.levelSelect.buttonDisco.onClick.AddListener(() => { OnDiscoClicked(); });

			for (int index = 0; index < gui.levelSelect.buttonsLevel.Length; ++index)
			{
				// Copy of the loop index, so each lambda captures its own value instead of the
				// shared loop variable.
				int tindex = index;
				gui.levelSelect.buttonsLevel[index].button.onClick.AddListener(() => { OnLevelClicked(session.levelOrder[tindex]); });
			}
		}

		void DisableButtons()
		{
			gui.levelSelect.buttonAdLife.button.onClick.RemoveAllListeners();
			gui.levelSelect.buttonAdMagnet.button.onClick.RemoveAllListeners();
			gui.levelSelect.buttonBack.onClick.RemoveAllListeners();
			gui.levelSelect.buttonDisco.onClick.RemoveAllListeners();

			for (int index = 0; index < gui.levelSelect.buttonsLevel.Length; ++index)
			{
				gui.levelSelect.buttonsLevel[index].button.onClick.RemoveAllListeners();
			}
		}

		void OnAdLifeClicked()
		{
			// A running timer means the bonus is still active, so the click is ignored without a
			// sound.
			if(session.remainingExtraLifeTime > 0)
			{
				return;
			}

			AudioModule.AudioProvider.Play("ButtonClick");
			// The ad state gets a new level select state to return to, and it reports the outcome
			// to OnAdLifeWatched.
			base.ChangeState(new AntsAdsState(new AntsLevelSelectState(), OnAdLifeWatched));
		}

		void OnAdLifeWatched(Result result)
		{
			// Only a fully watched ad grants the extra life; any other result changes nothing.
			if(result == Result.Finished)
			{
				session.StampAdLife();
			}
		}

		void OnAdMagnetClicked()
		{
			if(session.remainingMagnetTime > 0)
			{
				return;
			}

			AudioModule.AudioProvider.Play("ButtonClick");
			base.ChangeState(new AntsAdsState(new AntsLevelSelectState(), OnAdMagnetWatched));
		}

		void OnAdMagnetWatched(Result result)
		{
			if(result == Result.Finished)
			{
				session.StampAdMagnet();
			}
		}



		void OnBackClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			base.ChangeState(new AntsMainMenuState());
		}

		void OnDiscoClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			base.ChangeState(new AntsDiscoState(new AntsLevelSelectState()));
		}

		void OnLevelClicked(Level level)
		{
			AudioModule.AudioProvider.Play("LevelStart");

			base.ChangeState(new AntsLoadLevelState(level));
		}
	}
}
