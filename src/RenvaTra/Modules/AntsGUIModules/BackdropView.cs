using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using RenvaTra.Modules.AntsGameModules;
namespace RenvaTra.Modules.AntsGUIModules
{
    /// <summary>
    /// Background shown behind other screens. The shown ant is placed under antRoot.
    /// </summary>
    public class BackdropView : View
    {
        public Transform antRoot { get; private set; }
        /// <summary>
        /// Set from outside. Validation does not assign it.
        /// </summary>
        public AntVisual currentAnt { get; set; }

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            base.OnValidation(pResultHandler);
            antRoot = GetElement<Transform>("*/Hero/Translate");
        }
    }
}
