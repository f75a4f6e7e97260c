using System.Collections;

using RenvaTra.Modules.AntsGUIModules;
using RenvaTra.Modules.AudioModules;

using UnityEngine;

namespace RenvaTra.Ants
{
	/// <summary>
	/// The jukebox: plays the songs of the unlocked ants, with the stars collected out of the total.
	/// </summary>
	class AntsDiscoState : AntsState
	{
		readonly AntsState returnToState;
		bool playlistOpen;

		public AntsDiscoState(AntsState returnToState)
		{
			this.returnToState = returnToState;
		}

		protected override IEnumerable Sequence()
		{
			// Stars are counted as the level select counts them.
			int stars = StarsCollected();

			gui.disco.textStarsCollected.text = stars.ToString();
			gui.disco.textStarsTotal.text = string.Format("/{0}", session.levelOrder.Count * 3);

			// A track is locked until the ant it needs is unlocked.
			for(int index = 0; index < gui.disco.buttonsTrack.Length; ++index)
			{
				TrackButton track = gui.disco.buttonsTrack[index];
				bool unlocked = track.antNeeded == null || session.AntUnlocked(track.antNeeded);
				SetActive(track.groupLock, !unlocked);
				track.button.interactable = unlocked;
			}

			SynchPlaylist();

			PlayTrack(gui.disco.defaultTrack);

			// Activate disco G.U.I.
			yield return gui.InTarget_OutRest(gui.disco, true, false, true);

			EnableButtons();

			while(Input.GetKeyDown(KeyCode.Escape) == false)
			{
				yield return null;
			}

			OnExitClicked();
		}

		public override void End()
		{
			base.End();

			DisableButtons();
		}

		void EnableButtons()
		{
			gui.disco.buttonExit.onClick.AddListener(() => { OnExitClicked(); });
			gui.disco.buttonPlaylistToggle.onClick.AddListener(() => { OnPlaylistToggleClicked(); });

			for(int index = 0; index < gui.disco.buttonsTrack.Length; ++index)
			{
				TrackButton track = gui.disco.buttonsTrack[index];
				track.button.onClick.AddListener(() => { PlayTrack(track); });
			}
		}

		void DisableButtons()
		{
			gui.disco.buttonExit.onClick.RemoveAllListeners();
			gui.disco.buttonPlaylistToggle.onClick.RemoveAllListeners();

			for(int index = 0; index < gui.disco.buttonsTrack.Length; ++index)
			{
				gui.disco.buttonsTrack[index].button.onClick.RemoveAllListeners();
			}
		}

		/// <summary>
		/// Plays the track's song as the single music instance and marks it as the one playing.
		/// </summary>
		void PlayTrack(TrackButton playing)
		{
			PlayMusic(playing.song.name);

			for(int index = 0; index < gui.disco.buttonsTrack.Length; ++index)
			{
				TrackButton track = gui.disco.buttonsTrack[index];
				SetActive(track.groupPlaying, track == playing);
				SetActive(track.groupPlay, track != playing);
				SetActive(track.groupGlow, track == playing);
			}

			gui.disco.songTitleText.text = playing.songTitle;
			gui.disco.currentSongAnimator.SetTrigger("Play");
		}

		void OnPlaylistToggleClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			playlistOpen = !playlistOpen;
			SynchPlaylist();
		}

		void SynchPlaylist()
		{
			gui.disco.playlistAnimator.SetTrigger(playlistOpen ? "Open" : "Close");
			gui.disco.playlistToggleText.text = playlistOpen ? "HIDE PLAYLIST" : "SHOW PLAYLIST";
		}

		void OnExitClicked()
		{
			AudioModule.AudioProvider.Play("ButtonClick");

			base.ChangeState(returnToState);
		}

		/// <summary>
		/// The track's groups are optional.
		/// </summary>
		static void SetActive(GameObject group, bool active)
		{
			if(group != null)
			{
				group.SetActive(active);
			}
		}
	}
}
