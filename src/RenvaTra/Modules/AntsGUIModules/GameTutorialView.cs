using UnityEngine.UI;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

namespace RenvaTra.Modules.AntsGUIModules
{
    /// <summary>
    /// Tutorial overlay with one button for the player to interact.
    /// </summary>
    public class GameTutorialView : View
    {
        public Button buttonInteract { get; private set; }
        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            base.OnValidation(pResultHandler);
            buttonInteract = GetElement<Button>("*/ButtonInteract");
        }
    }
}
