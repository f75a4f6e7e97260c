/*
 * Remove-ads prompt View holding a price text and yes and no buttons, looked up by child name
 * after base validation; nothing here fills the price or wires the buttons.
 */
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using UnityEngine.UI;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class AskRemoveAdsView : View
    {
        public Text textPrice { get; private set; }

        public Button buttonYes { get; private set; }
        public Button buttonNo { get; private set; }

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            base.OnValidation(pResultHandler);

            textPrice = GetElement<Text>("*/TextPrice");
            buttonYes = GetElement<Button>("*/ButtonYes");
            buttonNo = GetElement<Button>("*/ButtonNo");
        }
    }
}
