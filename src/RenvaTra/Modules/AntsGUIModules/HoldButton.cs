/*
 * A Button that reports press and release through onDown and onUp. While the pointer stays down,
 * dragging off the button counts as a release and dragging back on counts as a new press.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class HoldButton : Button, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        private enum State
        {
            Inactive,
            PressInside,
            PressOutside
        }

        public delegate void OnDown();
        public delegate void OnUp();

        public OnDown onDown;
        public OnUp onUp;

        /// <summary>
        /// Starts at Inactive, the enum's first value, until the first press.
        /// </summary>
        private State state;

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            state = State.PressInside;
            if (onDown != null)
            {
                onDown();
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            // Release fires onUp whatever the state. After dragging out and letting go, listeners
            // get onUp once from the exit and again here.
            state = State.Inactive;
            if (onUp != null)
            {
                onUp();
            }
        }
        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            // Entering counts only while a press is held outside; a plain hover in the Inactive
            // state changes nothing.
            if (state == State.PressOutside)
            {
                state = State.PressInside;
                if (onDown != null)
                {
                    onDown();
                }
            }
        }
        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            if (state == State.PressInside)
            {
                state = State.PressOutside;
                if (onUp != null)
                {
                    onUp();
                }
            }
        }
    }
}
