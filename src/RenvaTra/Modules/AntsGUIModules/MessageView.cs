/*
 * Holds a message dialog's text and OK button, plus the Message enum naming two failure kinds: a
 * failed purchase and a failed restore of purchases.
 */
using UnityEngine.UI;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using RenvaTra.Modules.AntsGameModules;
namespace RenvaTra.Modules.AntsGUIModules
{
    public class MessageView : View
    {
        public enum Message
        {
            PurchaseFailed,
            RestorePurchasesFailed
        }

        public Text textMessage { get; private set; }
        public Button buttonOK { get; private set; }

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            base.OnValidation(pResultHandler);

            textMessage = GetElement<Text>("*/TextMessage");
            buttonOK = GetElement<Button>("*/ButtonOK");
        }
    }
}
