using UnityEngine;
using UnityEngine.UI;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using RenvaTra.Modules.AntsGameModules;
using RenvaTra.Modules.AudioModules;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class MainMenuView : View
    {
        /// <summary>
        /// A plain settable flag; nothing in this class reads it.
        /// </summary>
        public bool playUnlockParticles { get; set; }

        /// <summary>
        /// Resolves to this namespace's ToggleGroup and shares the ButtonAudio object with
        /// buttonAudio, so one object carries both the on/off art and the click target.
        /// </summary>
        public ToggleGroup toggleAudio { get; private set; }
        public Button buttonAudio { get; private set; }
        public Button buttonDynamicWeb { get; private set; }
        public Button buttonLevelSelect { get; private set; }
        public Button buttonPlaylist { get; private set; }
        public Button buttonRestorePurchases { get; private set; }
        /// <summary>
        /// Includes buy-ant buttons on inactive objects, since the true argument is passed below.
        /// </summary>
        public AntButton[] buttonsBuyAnt { get; private set; }

        public Transform rootAnt { get; private set; }

        /// <summary>
        /// Serialized reference; validation asserts that it is set.
        /// </summary>
        public Texture2D dynamicContentTexture;
        public Image imageDynamicContent { get; private set; }
        public Image imagePredefinedContent { get; private set; }

        public ParticleSystem particleUnlockAnt { get; private set; }

        public Button buttonQuickPlay { get; private set; }
        public Text textQuickPlay { get; private set; }

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            base.OnValidation(pResultHandler);

            toggleAudio = GetElement<ToggleGroup>("*/ButtonAudio");
            buttonAudio = GetElement<Button>("*/ButtonAudio");
            buttonDynamicWeb = GetElement<Button>("*/ButtonDynamicWeb");
            buttonLevelSelect = GetElement<Button>("*/ButtonLevelSelect");
            buttonPlaylist = GetElement<Button>("*/ButtonPlaylist");
            buttonRestorePurchases = GetElement<Button>("*/ButtonRestorePurchases");
            buttonsBuyAnt = GetElement<Transform>("*/RootAnts").GetComponentsInChildren<AntButton>(true);

            rootAnt = GetElement<Transform>("*/RootAnt");
            // Both images sit under the same "Size" child of the dynamic web button.
            imageDynamicContent = GetElement<Image>("*/ButtonDynamicWeb/Size/Dynamic");
            imagePredefinedContent = GetElement<Image>("*/ButtonDynamicWeb/Size/Predefined");
            this.AssertNotNull(dynamicContentTexture, "dynamicContentTexture");

            particleUnlockAnt = GetElement<ParticleSystem>("*/UnlockedParticle");

            buttonQuickPlay = GetElement<Button>("*/ButtonQuickPlay");
            textQuickPlay = GetElement<Text>("*/ButtonQuickPlay/Temp/Text");
        }
    }
}
