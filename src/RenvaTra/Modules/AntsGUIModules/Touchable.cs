/*
 * A Text subclass whose Awake only calls the base Text Awake.
 */
using UnityEngine.UI;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class Touchable : Text
    {
        protected override void Awake()
        {
            base.Awake();
        }
    }
}
