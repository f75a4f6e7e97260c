/*
 * Holds the buy-ant dialog's title, description, track title, price and unavailable labels and its
 * yes and no buttons. Validation looks each one up by child name after the View base validation
 * has run. Nothing in this class fills the texts or wires the buttons.
 */
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using UnityEngine.UI;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class AskBuyAntView : View
    {
        public Text textTitle { get; private set; }
        public LocalizedText localizedTitle { get; private set; }

        public Text textDescription { get; private set; }
        public LocalizedText localizedDescription { get; private set; }

        public Text textTrackTitle { get; private set; }
        public LocalizedText localizedTrackTitle { get; private set; }

        public Text textPrice { get; private set; }
        public LocalizedText localizedUnavailable { get; private set; }

        public Button buttonYes { get; private set; }
        public Button buttonNo { get; private set; }

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            base.OnValidation(pResultHandler);

            // Title, description and track title each fetch both a Text and a LocalizedText from
            // the same child, so one object carries both components.
            textTitle = GetElement<Text>("*/TextTitle");
            localizedTitle = GetElement<LocalizedText>("*/TextTitle");

            textDescription = GetElement<Text>("*/TextDescription");
            localizedDescription = GetElement<LocalizedText>("*/TextDescription");

            textTrackTitle = GetElement<Text>("*/TrackTitle");
            localizedTrackTitle = GetElement<LocalizedText>("*/TrackTitle");

            // The price comes from "TextPrice" but the unavailable label comes from a separate
            // "TextUnavailable" child, so the two are distinct objects.
            textPrice = GetElement<Text>("*/TextPrice");
            localizedUnavailable = GetElement<LocalizedText>("*/TextUnavailable");

            buttonYes = GetElement<Button>("*/ButtonYes");
            buttonNo = GetElement<Button>("*/ButtonNo");
        }
    }
}
