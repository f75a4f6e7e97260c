using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using RenvaTra.Modules.AntsSessionModules;
using UnityEngine;
using UnityEngine.UI;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class LevelSelectView : View
    {
        /// <summary>
        /// The ad buttons are TimerButtons, whose countdown sets whether they can be pressed.
        /// </summary>
        public TimerButton buttonAdLife { get; private set; }
        public TimerButton buttonAdMagnet { get; private set; }
        public Button buttonBack { get; private set; }
        public Button buttonDisco { get; private set; }
        public LevelButton[] buttonsLevel { get; private set; }
        public Text textStarsCollected { get; private set; }
        public Text textStarsTotal { get; private set; }

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            base.OnValidation(pResultHandler);

            buttonAdLife = GetElement<TimerButton>("*/ButtonAdLife");
            buttonAdMagnet = GetElement<TimerButton>("*/ButtonAdMagnet");
            buttonBack = GetElement<Button>("*/ButtonBack");
            buttonDisco = GetElement<Button>("*/ButtonDisco");
            // Passing true also gathers level buttons on inactive objects, so hidden levels still
            // get an entry; indices follow the order GetComponentsInChildren returns.
            buttonsLevel = GetElement<Transform>("*/RootLevels").GetComponentsInChildren<LevelButton>(true);
            textStarsCollected = GetElement<Text>("*/TextStarsCollected");
            textStarsTotal = GetElement<Text>("*/TextStarsTotal");
        }
    }
}
