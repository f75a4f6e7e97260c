/*
 * Fills its properties when validated: the base class first fetches the animator state machine,
 * then the score text, the three star objects and the three buttons are looked up under the view
 * by path.
 */
using RenvaTra.InCommon;
using UnityEngine;
using UnityEngine.UI;

namespace RenvaTra.Modules.AntsGUIModules
{
    /// <summary>
    /// Result screen after a level: the run's score and stars, continue after a win, retry or level
    /// select after a loss.
    /// </summary>
    public class ResultView : View
    {
        /// <summary>
        /// Each property is set only in OnValidation and read by other code afterwards.
        /// </summary>
        public Text textScore { get; private set; }
        public GameObject star1 { get; private set; }
        public GameObject star2 { get; private set; }
        public GameObject star3 { get; private set; }

        public Button buttonContinue { get; private set; }
        public Button buttonRetry { get; private set; }
        public Button buttonLevelSelect { get; private set; }

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            // Calling the base first keeps animatorStateMachine set; skipping it leaves that
            // property null.
            base.OnValidation(pResultHandler);

            textScore = GetElement<Text>("*/TextScore");
            // Stars are looked up as Transforms and kept as their GameObjects.
            star1 = GetElement<Transform>("*/Star1").gameObject;
            star2 = GetElement<Transform>("*/Star2").gameObject;
            star3 = GetElement<Transform>("*/Star3").gameObject;

            buttonContinue = GetElement<Button>("*/ButtonContinue");
            buttonRetry = GetElement<Button>("*/ButtonRetry");
            buttonLevelSelect = GetElement<Button>("*/ButtonLevelSelect");
        }
    }
}
