using UnityEngine.UI;
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
namespace RenvaTra.Modules.AntsGUIModules
{
    public class DiscoView : View
    {
        public Button buttonExit { get; private set; }
        public Button buttonPlaylistToggle { get; private set; }
        public Animator playlistAnimator { get; private set; }
        public Animator currentSongAnimator { get; private set; }

        /// <summary>
        /// Serialized rather than looked up, and validation asserts that it is assigned.
        /// </summary>
        public TrackButton defaultTrack;

        public TrackButton[] buttonsTrack { get; private set; }
        public Text playlistToggleText { get; private set; }
        public Text songTitleText { get; private set; }

        public Text textStarsCollected { get; private set; }
        public Text textStarsTotal { get; private set; }

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            base.OnValidation(pResultHandler);

            this.AssertNotNull(defaultTrack, "Default Track");

            buttonExit = GetElement<Button>("*/ButtonExit");
            buttonPlaylistToggle = GetElement<Button>("*/ButtonPlaylistToggle");
            currentSongAnimator = GetElement<Animator>("*/CurrentSong");
            playlistAnimator = GetElement<Animator>("*/Playlist");
            // The true argument also collects track buttons on inactive objects, so the array
            // covers the whole list whether it is shown or not.
            buttonsTrack = GetElement<Transform>("*/Tracks").GetComponentsInChildren<TrackButton>(true);
            playlistToggleText = GetElement<Text>("*/PlaylistToggleText");
            songTitleText = GetElement<Text>("*/SongTitle");

            textStarsCollected = GetElement<Text>("*/TextStarsCollected");
            textStarsTotal = GetElement<Text>("*/TextStarsTotal");
        }
    }
}
