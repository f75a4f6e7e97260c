/*
 * Shows one of two child groups, "On" or "Off", from a boolean: Toggle(true) activates On and
 * deactivates Off, and Toggle(false) does the reverse. Inside this namespace the name takes
 * precedence over UnityEngine.UI.ToggleGroup.
 */
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using UnityEngine;
namespace RenvaTra.Modules.AntsGUIModules
{
    public class ToggleGroup : PVMonoBehaviour
    {
        GameObject groupOn;
        GameObject groupOff;
        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            Transform child;

            if ((child = GetElement<Transform>("*/On")) != null)
            {
                groupOn = child.gameObject;
            }

            if ((child = GetElement<Transform>("*/Off")) != null)
            {
                groupOff = child.gameObject;
            }
        }

        public void Toggle(bool state)
        {
            groupOn.SetActive(state);
            groupOff.SetActive(!state);
        }
    }
}
