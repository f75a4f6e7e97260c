/*
 * Restore-purchases prompt View holding yes and no buttons, found by child name once the View base
 * validation has run; nothing here wires them.
 */
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using UnityEngine.UI;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class AskRestorePurchasesView : View
    {
        public Button buttonYes { get; private set; }
        public Button buttonNo { get; private set; }

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            base.OnValidation(pResultHandler);

            buttonYes = GetElement<Button>("*/ButtonYes");
            buttonNo = GetElement<Button>("*/ButtonNo");
        }
    }
}
