/*
 * Holds the in-game header controls (a HoldButton background plus pause, audio and restart
 * buttons) and the TickingText that counts pickups, all found by child name.
 */
using RenvaTra.InCommon;
using UnityEngine.UI;
using RenvaTra.ProgrammableValidation;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class GameHeaderView : View
    {
        public HoldButton holdButtonBackground { get; private set; }
        public Button buttonPause { get; private set; }
        public Button buttonAudio { get; private set; }
        /// <summary>
        /// ToggleGroup here resolves to this namespace's own class, not UnityEngine.UI.ToggleGroup,
        /// and it is read from the same ButtonAudio object as the audio button.
        /// </summary>
        public ToggleGroup toggleAudio { get; private set; }
        public TickingText tickingTextPickups { get; private set; }
        public Button buttonRestart { get; private set; }

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            base.OnValidation(pResultHandler);
            holdButtonBackground = GetElement<HoldButton>("*/HoldButtonBackground");
            buttonPause = GetElement<Button>("*/ButtonPause");
            buttonAudio = GetElement<Button>("*/ButtonAudio");
            toggleAudio = GetElement<ToggleGroup>("*/ButtonAudio");
            tickingTextPickups = GetElement<TickingText>("*/TickingTextPickups");
            buttonRestart = GetElement<Button>("*/ButtonRestart");
        }
    }
}
