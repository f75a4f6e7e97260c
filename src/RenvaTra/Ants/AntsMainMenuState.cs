/*
 * Runs the main menu. It shows either a downloaded promotional image or a built-in one, rebuilds
 * the backdrop ant model when the selected ant changes, shows the panel and waits for Escape to
 * quit the application. The image download starts in Sequence and is polled in Update. The two
 * static flags keep its outcome across the new AntsMainMenuState instances that other states
 * create to return here. Button listeners are added after the transition and removed in End, on
 * leaving, and for one second after the web link is opened, after which Update adds them back.
 */
using System.Collections;
using RenvaTra.Applications;
using RenvaTra.Modules.AntsGUIModules;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.AudioModules;
using UnityEngine;

namespace RenvaTra.Ants
{
	/// <summary>
	/// Shows the main menu.
	/// </summary>
	public class AntsMainMenuState : AntsState
	{
		/// <summary>
		/// Static, so a successful download is remembered across menu instances and is not repeated
		/// on every visit.
		/// </summary>
		static bool dynamicPictureDownloaded;
		/// <summary>
		/// Purchase status at the time of the last successful download; when it differs from the
		/// current status, the other image is fetched.
		/// </summary>
		static bool previouslyBoughtAnything;
		WWW wwwDynamicTexture;
		/// <summary>
		/// Seconds left until buttons are re-enabled; zero or less means no re-enable is pending.
		/// </summary>
		float enableButtonTimer;
		/// <summary>
		/// Ant whose model is currently built on the backdrop; it starts null, so the first sync of
		/// each instance builds one.
		/// </summary>
		Ant currentAnt;

		protected override IEnumerable Sequence()
		{
			gui.mainMenu.imageDynamicContent.gameObject.SetActive(dynamicPictureDownloaded == true);
			gui.mainMenu.imagePredefinedContent.gameObject.SetActive(dynamicPictureDownloaded == false);

			bool boughtAnything = BoughtAnything();
			// A download starts when none has succeeded yet or the purchase status has changed
			// since the last one, and only if a connection is available.
			if(dynamicPictureDownloaded == false || previouslyBoughtAnything != boughtAnything)
			{
				if(ConnectionHelper.CheckConnection() == true)
				{
					if(boughtAnything == true)
					{
						wwwDynamicTexture = new WWW(session.urlImageBoughtAnything);
					}
					else
					{
						wwwDynamicTexture = new WWW(session.urlImage);
					}
				}
			}

			// Synch ant related texts and animation.
			SynchAntRelativeContent();

			// Synch audio toggle.
			SynchToggleAudio();

			// Active backdrop.
			gui.backdrop.gameObject.SetActive(true);
			gui.backdrop.animatorStateMachine.ChangeState("#mainMenu");

			// Activate main menu G.U.I.
			yield return gui.InTarget_OutRest(gui.mainMenu, true, false, true);

			// If ant was just unlocked after a level win, play the unlock particles.
			if (gui.mainMenu.playUnlockParticles == true)
			{
				gui.mainMenu.particleUnlockAnt.Play();
				gui.mainMenu.playUnlockParticles = false;
			}

			EnableButtons();

			// Escape on the main menu quits the application.
			while(Input.GetKeyDown(KeyCode.Escape) == false)
			{
				yield return null;
			}

			Application.Quit();
		}

		public override void Update()
		{
			base.Update();

			// The request is polled each frame; clearing it afterwards makes the completion
			// handler run once.
			if(wwwDynamicTexture != null && wwwDynamicTexture.isDone == true)
			{
				OnDynamicTextureDownloadComplete();
				wwwDynamicTexture = null;
			}

			if(enableButtonTimer > 0f)
			{
				// Unscaled time is used, so the countdown keeps running even when the time scale
				// is zero.
				enableButtonTimer -= Time.unscaledDeltaTime;
				if(enableButtonTimer <= 0f)
				{
					EnableButtons();
				}
			}
		}

		public override void End()
		{
			base.End();

			DisableButtons();
		}

		void SynchAntRelativeContent()
		{
			// Nothing is rebuilt if the backdrop already shows the selected ant.
			if(session.selectedAnt == currentAnt)
			{
				return;
			}

			// Destroy the current ant.
			if(gui.backdrop.currentAnt != null)
			{
				GameObject.Destroy(gui.backdrop.currentAnt.gameObject);
			}

			// Instantiate new ant.
			gui.backdrop.currentAnt = GameObject.Instantiate(session.selectedAnt.visual);
			gui.backdrop.currentAnt.SetWingsActive(false);

			// Configure ant attachment and position.
			Transform antTransform = gui.backdrop.currentAnt.transform;
			antTransform.parent = gui.backdrop.antRoot;
			antTransform.localPosition = Vector3.zero;
			antTransform.localEulerAngles = Vector3.zero;
			antTransform.localScale = Vector3.one;

			// Render ant over backdrop in UI layer.
			int uiLayerIndex = LayerMask.NameToLayer("UI");
			// Inactive children are included, so renderers switched on later also draw above the
			// backdrop.
			Renderer[] renderers = antTransform.GetComponentsInChildren<Renderer>(true);
			for(int index = 0; index < renderers.Length; ++index)
			{
				renderers[index].sortingOrder = 10;
				renderers[index].gameObject.layer = uiLayerIndex;
			}

			currentAnt = session.selectedAnt;

			// Update ant lock UI.
			for (int buttonIndex = 0; buttonIndex < gui.mainMenu.buttonsBuyAnt.Length; ++buttonIndex)
			{
				AntButton button = gui.mainMenu.buttonsBuyAnt[buttonIndex];
				// The lock icon shows only on purchasable ants that are not unlocked and are not
				// the one currently selected.
				button.groupLock.SetActive(button.ant.purchaseItem != null && AntUnlocked(button.ant) == false && button.ant != session.selectedAnt);
				button.button.interactable = button.ant != session.selectedAnt;
			}

			gui.backdrop.currentAnt.SetAnimatorTrigger("Select");
		}

		bool AntUnlocked(Ant ant)
		{
			return session.AntUnlocked(ant);
		}

		bool BoughtAnything()
		{
			for(int index = 0; index < gui.mainMenu.buttonsBuyAnt.Length; ++index)
			{
				Ant ant = gui.mainMenu.buttonsBuyAnt[index].ant;
				bool antUnlocked = session.AntUnlocked(ant);
				// The base ant does not count as a purchase.
				if(ant != session.baseAnt && antUnlocked == true)
				{
					return true;
				}
			}

			return false;
		}

		void SynchToggleAudio()
		{
			gui.mainMenu.toggleAudio.Toggle(!session.audioMuted);
		}

		void EnableButtons()
		{
			gui.mainMenu.buttonAudio.onClick.AddListener(() => { OnAudioClicked(); });
			gui.mainMenu.buttonDynamicWeb.onClick.AddListener(() => { OnDynamicWebClicked(); });
			gui.mainMenu.buttonLevelSelect.onClick.AddListener(() => { OnLevelSelectClicked(); });
			gui.mainMenu.buttonPlaylist.onClick.AddListener(() => { OnPlaylistClicked(); });
			gui.mainMenu.buttonRestorePurchases.onClick.AddListener(() => { OnRestorePurchasesClicked(); });

			for (int index = 0; index < gui.mainMenu.buttonsBuyAnt.Length; ++index)
			{
				int tindex = index;
				gui.mainMenu.buttonsBuyAnt[index].button.onClick.AddListener(() => { OnAntButtonClicked(gui.mainMenu.buttonsBuyAnt[tindex].ant); });
			}

			// Without a quick play level the button gets no listener, so clicking it does nothing.
			if(session.quickPlayLevel == null)
			{
				gui.mainMenu.textQuickPlay.text = "QUICK PLAY\nN/A";
			}
			else
			{
				gui.mainMenu.textQuickPlay.text = "QUICK PLAY\n" + session.quickPlayLevel.sceneName;
				gui.mainMenu.buttonQuickPlay.onClick.AddListener(() => { OnQuickPlayClicked(); });
			}
		}

		void DisableButtons()
		{
			// Clearing the timer here stops a pending re-enable from adding listeners after the
			// buttons have been disabled or the state has ended.
			enableButtonTimer = 0f;
			gui.mainMenu.buttonAudio.onClick.RemoveAllListeners();
			gui.mainMenu.buttonDynamicWeb.onClick.RemoveAllListeners();
			gui.mainMenu.buttonLevelSelect.onClick.RemoveAllListeners();
			gui.mainMenu.buttonPlaylist.onClick.RemoveAllListeners();
			gui.mainMenu.buttonRestorePurchases.onClick.RemoveAllListeners();
			for(int index = 0; index < gui.mainMenu.buttonsBuyAnt.Length; ++index)
			{
				gui.mainMenu.buttonsBuyAnt[index].button.onClick.RemoveAllListeners();
			}
			gui.mainMenu.buttonQuickPlay.onClick.RemoveAllListeners();
		}

		void OnDynamicTextureDownloadComplete()
		{
			if(string.IsNullOrEmpty(wwwDynamicTexture.error) == true)
			{
				Texture2D texture = wwwDynamicTexture.texture;
				if(texture != null)
				{
					// An 8 by 8 result is treated as no usable image and discarded, leaving the
					// predefined content in place.
					if(texture.width != 8 || texture.height != 8)
					{
						// The bytes are loaded into the menu's own texture, so the temporary
						// texture from the request is destroyed afterwards.
						wwwDynamicTexture.LoadImageIntoTexture(gui.mainMenu.dynamicContentTexture);

						gui.mainMenu.imageDynamicContent.gameObject.SetActive(true);
						gui.mainMenu.imagePredefinedContent.gameObject.SetActive(false);

						GameObject.Destroy(texture);
						dynamicPictureDownloaded = true;
						previouslyBoughtAnything = BoughtAnything();
					}
					else
					{
						GameObject.Destroy(texture);
						return;
					}
				}
			}
		}

		void OnAudioClicked()
		{
			session.ToggleAudio();
			SynchToggleAudio();
		}

		void OnDynamicWebClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			DisableButtons();
			// Buttons stay disabled for one second after the link opens, counted down in Update.
			enableButtonTimer = 1f;

			if(BoughtAnything() == true)
			{
				Application.OpenURL(session.urlInfoBoughtAnything);
			}
			else
			{
				Application.OpenURL(session.urlInfo);
			}
		}

		void OnQuickPlayClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			DisableButtons();

			base.ChangeState(new AntsLoadLevelState(session.quickPlayLevel));
		}

		void OnLevelSelectClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			DisableButtons();

			// A locked selected ant leads to the purchase prompt instead of the level select.
			if(AntUnlocked(session.selectedAnt) == true)
			{
				chainReaction.Clear();
				chainReaction.AddEnumerable(ExitToLevelSelectSequence());
			}
			else
			{
				base.ChangeState(new AntsAskPurchaseAntState(session.selectedAnt, new AntsMainMenuState()));
			}
		}

		void OnPlaylistClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			base.ChangeState(new AntsDiscoState(new AntsMainMenuState()));
		}


		IEnumerable ExitToLevelSelectSequence()
		{
			bool animating = true;
			// The backdrop starts moving to its level select pose while the menu panel animates
			// out; the state changes once the panel is gone.
			gui.backdrop.animatorStateMachine.ChangeState("#levelSelect", () => { animating = false; });

			// Deactivate main menu G.U.I.
			yield return gui.InTarget_OutRest(null, false, false, true);

			base.ChangeState(new AntsLevelSelectState());
		}

		void OnRestorePurchasesClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			base.ChangeState(new AntsRestorePurchasesState(new AntsMainMenuState()));
		}

		void OnAntButtonClicked(Ant ant)
		{
			AudioModule.AudioProvider.Play(ant.voiceToggle.name);

			// Set as current ant and synch UI.
			PreviewAnt(ant);
		}

		void PreviewAnt(Ant ant)
		{
			// The ant is stored in the session first, so the sync below sees the new selection and
			// rebuilds the model.
			session.SetAnt(ant);
			SynchAntRelativeContent();
			PlayMusic(ant.music.name);
		}
	}
}
