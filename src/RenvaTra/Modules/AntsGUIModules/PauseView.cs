/*
 * Finds the pause screen's title text and its three buttons during validation, after the base view
 * has validated, and keeps them in properties that only validation sets.
 */
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using UnityEngine.UI;

namespace RenvaTra.Modules.AntsGUIModules
{
    /// <summary>
    /// Pause screen: the level's title and the buttons to leave, restart or resume.
    /// </summary>
    public class PauseView : View
    {
        /// <summary>
        /// Each of these stays null until OnValidation has run, so read them only after validation.
        /// </summary>
        public Text textLevelTitle { get; private set; }
        public Button buttonLevelSelect { get; private set; }
        public Button buttonRestart { get; private set; }
        public Button buttonResume { get; private set; }

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            base.OnValidation(pResultHandler);

            textLevelTitle = GetElement<Text>("*/TextLevelTitle");
            buttonLevelSelect = GetElement<Button>("*/ButtonLevelSelect");
            buttonRestart = GetElement<Button>("*/ButtonRestart");
            buttonResume = GetElement<Button>("*/ButtonResume");
        }
    }
}
