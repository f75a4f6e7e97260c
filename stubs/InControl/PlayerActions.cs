// Stand-in for the InControl input plug-in: action sets whose actions read their bound keys.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// Keyboard keys, valued as the engine's KeyCode.
    /// </summary>
    public enum Key
    {
        None = 0,
        Space = 32,
    }

    /// <summary>
    /// A set of actions, which a subclass creates.
    /// </summary>
    public abstract class PlayerActionSet
    {
        protected PlayerAction CreatePlayerAction(string name)
        {
            return new PlayerAction();
        }
    }

    /// <summary>
    /// Pressed while one of its bound keys is held; WasPressed in the frame a press starts.
    /// </summary>
    public class PlayerAction
    {
        readonly List<KeyCode> keys = new List<KeyCode>();

        public bool IsPressed { get { return keys.Exists(Input.GetKey); } }
        public bool WasPressed { get { return keys.Exists(Input.GetKeyDown); } }

        public void AddDefaultBinding(Key key) { keys.Add((KeyCode)key); }
    }
}
