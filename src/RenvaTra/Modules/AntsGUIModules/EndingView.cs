using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using UnityEngine.UI;

namespace RenvaTra.Modules.AntsGUIModules
{
    /// <summary>
    /// Ending screen, which can be skipped.
    /// </summary>
    public class EndingView : View
    {
        public Button buttonSkip { get; private set; }
        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            base.OnValidation(pResultHandler);
            buttonSkip = GetElement<Button>("*/ButtonSkip");
        }
    }
}
