using RenvaTra.AnimatorStateMachines;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

namespace RenvaTra.Modules.AntsGUIModules
{
    /// <summary>
    /// A screen that GUIRoot plays in and out through the animator state machine on its own object.
    /// </summary>
    public class View : PVMonoBehaviour
    {
        public AnimatorStateMachine animatorStateMachine { get; private set; }

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            animatorStateMachine = GetElement<AnimatorStateMachine>();
        }
    }
}
