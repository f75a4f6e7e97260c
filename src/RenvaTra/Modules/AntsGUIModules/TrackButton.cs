/*
 * Playlist entry for one song. It binds its Button, its title text and its lock, play, playing and
 * glow groups, and carries the serialized song, its title and the Ant it needs.
 */
using RenvaTra.ProgrammableValidation;
using UnityEngine.UI;
using UnityEngine;
using RenvaTra.Modules.AudioModules;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.InCommon;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class TrackButton : PVMonoBehaviour
    {
        public Button button { get; private set; }

        public GameObject groupLock { get; private set; }
        public GameObject groupPlay { get; private set; }
        public GameObject groupPlaying { get; private set; }
        public GameObject groupGlow { get; private set; }

        public Text songTitleText { get; private set; }

        public string songTitle;

        public AudioItem song;
        public Ant antNeeded;

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            button = GetElement<Button>();
            songTitleText = GetElement<Text>("*/SongTitle");
            // Validation writes the serialized title into the label, so edits to songTitle show
            // the next time validation runs.
            songTitleText.text = songTitle;
            Transform child;
            // Each group stays null when its child is not found; a track without a lock icon
            // leaves groupLock unset.
            if ((child = GetElement<Transform>("*/LockIcon")) != null)
            {
                groupLock = child.gameObject;
            }
            if ((child = GetElement<Transform>("*/Play")) != null)
            {
                groupPlay = child.gameObject;
            }
            if ((child = GetElement<Transform>("*/Playing")) != null)
            {
                groupPlaying = child.gameObject;
            }
            if ((child = GetElement<Transform>("*/Glow")) != null)
            {
                groupGlow = child.gameObject;
            }
        }
    }
}
