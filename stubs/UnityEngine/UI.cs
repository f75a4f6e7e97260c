// Stand-in for the Unity engine's UI: buttons, texts, images and the pointer events that reach them.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A pressable control: onClick runs its listeners; the pointer handlers are there to override.
    /// </summary>
    public class Button : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// The listeners of a click, run in the order they were added.
        /// </summary>
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) { listeners.Add(call); }
            public void RemoveAllListeners() { listeners.Clear(); }
            public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
        public bool interactable = true;

        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";

        protected virtual void Awake() { }
    }

    public class Image : MonoBehaviour { }
}
