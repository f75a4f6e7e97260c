using InControl;

namespace RenvaTra.Modules.AntsGameModules
{
    /// <summary>
    /// The player's input: one action, bound to the space key.
    /// </summary>
    public class PlayerActions : PlayerActionSet
    {
        public PlayerAction Action;

        public PlayerActions()
        {
            Action = CreatePlayerAction("Action");
            Action.AddDefaultBinding(Key.Space);
        }
    }
}
