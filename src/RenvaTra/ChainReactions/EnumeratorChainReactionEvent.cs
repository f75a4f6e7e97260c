using System;
using System.Collections;
using System.Collections.Generic;

namespace RenvaTra.ChainReactions
{
    /// <summary>
    /// Runs a routine one step an update. A yielded IEnumerable or IEnumerator is stepped into at once,
    /// and the outer routine resumes when it ends, as the engine's coroutines do. Every yielded value
    /// goes to the callback; null or any other value waits one update.
    /// </summary>
    public class EnumeratorChainReactionEvent : ChainReactionEvent
    {
        readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        readonly Action<object> onYield;
        bool complete;

        public EnumeratorChainReactionEvent(IEnumerator pEnumerator, Action<object> pOnYield)
        {
            routines.Push(pEnumerator);
            onYield = pOnYield;
        }

        public override void Update()
        {
            while (routines.Count > 0)
            {
                IEnumerator routine = routines.Peek();
                if (!routine.MoveNext())
                {
                    routines.Pop();
                    continue;
                }

                object value = routine.Current;
                if (onYield != null)
                {
                    onYield(value);
                }

                if (value is IEnumerable && !(value is string))
                {
                    routines.Push(((IEnumerable)value).GetEnumerator());
                }
                else if (value is IEnumerator)
                {
                    routines.Push((IEnumerator)value);
                }
                else
                {
                    return;
                }
            }

            complete = true;
        }

        public override bool CheckComplete()
        {
            return complete;
        }
    }
}
