/*
 * Ad reward button with a countdown. UpdateTimer takes the remaining seconds. At zero or more it
 * shows the Active group, a disabled button and mm:ss text. Once the count is negative it shows
 * the Inactive group and an enabled button.
 */
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using UnityEngine;
using UnityEngine.UI;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class TimerButton : PVMonoBehaviour
    {
        public Button button { get; private set; }
        GameObject groupActive;
        GameObject groupInactive;
        public Text textRemainingTime;

        /// <summary>
        /// Last seconds value written to the text; it starts at -1 so that the first non-negative
        /// call redraws.
        /// </summary>
        int previousSeconds = -1;

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            button = GetElement<Button>();
            textRemainingTime = GetElement<Text>("*/Active/TextRemainingTime");

            Transform child;

            if ((child = GetElement<Transform>("*/Active")) != null)
            {
                groupActive = child.gameObject;
            }

            if ((child = GetElement<Transform>("*/Inactive")) != null)
            {
                groupInactive = child.gameObject;
            }
        }

        public void UpdateTimer(int remainingSeconds)
        {
            // The groups are switched before the early returns, so they follow every call even
            // when the text is unchanged.
            groupActive.SetActive(remainingSeconds >= 0);
            groupInactive.SetActive(remainingSeconds < 0);

            if (remainingSeconds < 0)
            {
                button.interactable = true;
                return;
            }
            else if (remainingSeconds == previousSeconds)
            {
                return;
            }

            button.interactable = false;

            // For example, 125 gives min 2 and sec 5, shown as "02:05".
            int min = remainingSeconds / 60;
            int sec = remainingSeconds - min * 60;

            // "d2" pads to at least two digits without capping, so 6000 seconds reads "100:00".
            textRemainingTime.text = string.Format("{0}:{1}", min.ToString("d2"), sec.ToString("d2"));

            previousSeconds = remainingSeconds;
        }
    }
}
