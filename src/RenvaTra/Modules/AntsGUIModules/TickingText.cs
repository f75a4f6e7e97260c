/*
 * Animated integer label that counts its Text from one value to another over a serialized
 * duration. Tick and TickTo queue the count on a private ChainReaction, which Update advances each
 * frame. The public routines instead let a caller run the count itself and hear each intermediate
 * value. value holds the number being shown.
 */
using RenvaTra.ChainReactions;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class TickingText : PVMonoBehaviour
    {
        /// <summary>
        /// Validation passes only with a positive duration. With zero or less the loop below never
        /// runs, and the count jumps straight to the target.
        /// </summary>
        [SerializeField]
        float duration;

        public int value { get; private set; }

        ChainReaction chainReaction = new ChainReaction();

        Text text;
        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            text = GetElement<Text>();
            if (duration > 0)
            {
                pResultHandler(new OperationResultMessage() { success = true, source = this, message = "duration: " + duration });
                return;
            }
            pResultHandler(new OperationResultMessage() { success = false, source = this, message = "duration must be longer than 0" });

        }

        void Update()
        {
            chainReaction.Update();
        }

        public void SetValue(int value)
        {
            this.value = value;
            text.text = value.ToString();
        }

        public void Tick(int from, int to, Func<bool> skip)
        {
            chainReaction.Clear();
            chainReaction.AddEnumerable(TickSequence(from, to, null, skip));
        }

        public void TickTo(int to)
        {
            chainReaction.Clear();
            chainReaction.AddEnumerable(TickSequence(value, to, null, () => false));
        }

        /// <summary>
        /// Wraps the routine in an IEnumerable so that AddEnumerable can take it.
        /// </summary>
        IEnumerable TickSequence(int from, int to, Action<int> onValueChanged, Func<bool> skip)
        {
            yield return TickRoutine(from, to, onValueChanged, skip);
        }


        public IEnumerator TickToRoutine(int target, Action<int> onValueChanged, Func<bool> skip)
        {
            return TickRoutine(value, target, onValueChanged, skip);
        }

        /// <summary>
        /// Relative form: with value 40 and change 10 it counts from 40 to 50.
        /// </summary>
        public IEnumerator TickRoutine(int change, Action<int> onValueChanged, Func<bool> skip)
        {
            return TickRoutine(value, value + change, onValueChanged, skip);
        }

        public IEnumerator TickRoutine(int from, int to, Action<int> onValueChanged, Func<bool> skip)
        {
            //value is the represented value. Ticking to that value with skip will avoid weird desync errors
            value = from;

            text.text = value.ToString();
            float timer = duration;

            while (timer > 0)
            {
                // A skip that returns true ends the loop early; the lines after the loop still set
                // the final value, so skipping lands on to.
                if (skip != null && skip() == true)
                {
                    break;
                }

                // Lerp runs from to toward from, so t = timer / duration falls from 1 to 0 as the
                // number moves from from toward to. With from 0, to 100, duration 1 and 0.25 s
                // left, t is 0.25 and 75 is shown.
                value = Mathf.RoundToInt(Mathf.Lerp(to, from, timer / duration));
                if (onValueChanged != null)
                {
                    onValueChanged(value);
                }
                text.text = value.ToString();
                timer -= Time.deltaTime;
                yield return null;
            }
            value = to;
            if (onValueChanged != null)
            {
               onValueChanged(value);
            }

            text.text = to.ToString();
        }
    }
}
