using System;
using System.Collections;
using System.Collections.Generic;

namespace RenvaTra.ChainReactions
{
    /// <summary>
    /// A queue of events run one after another. Update begins the head event, updates it, and when it
    /// is complete ends it and goes on to the next within the same call, stopping at the first that is
    /// not complete.
    /// </summary>
    public class ChainReaction
    {
        readonly List<IChainReactionEvent> events = new List<IChainReactionEvent>();

        /// <summary>
        /// The head event once begun.
        /// </summary>
        IChainReactionEvent current;

        /// <summary>
        /// Changes with every Clear, so an Update that an event cleared stops at once.
        /// </summary>
        int generation;

        public ITimeProvider timeProvider { get; set; }

        public int Count
        {
            get { return events.Count; }
        }

        public void Add(IChainReactionEvent pEvent)
        {
            if (pEvent.timeProvider == null)
            {
                pEvent.timeProvider = timeProvider;
            }

            IChainReactionTimeEvent timeEvent = pEvent as IChainReactionTimeEvent;
            if (timeEvent != null)
            {
                timeEvent.chainReaction = this;
            }

            events.Add(pEvent);
        }

        /// <summary>
        /// Runs the action once; a null action does nothing.
        /// </summary>
        public void AddAction(Action pAction)
        {
            Add(new ActionChainReactionEvent(pAction));
        }

        /// <summary>
        /// Completes once the condition is true.
        /// </summary>
        public void WaitUntil(Func<bool> pCondition)
        {
            Add(new WaitUntilChainReactionEvent(pCondition));
        }

        public void AddEnumerable(IEnumerable pEnumerable)
        {
            Add(new EnumeratorChainReactionEvent(pEnumerable.GetEnumerator(), null));
        }

        /// <summary>
        /// Drops every event, the running one included, without ending them.
        /// </summary>
        public void Clear()
        {
            events.Clear();
            current = null;
            generation++;
        }

        public void Update()
        {
            int startGeneration = generation;

            while (events.Count > 0)
            {
                IChainReactionEvent head = events[0];

                if (current != head)
                {
                    current = head;
                    head.Begin();
                    if (generation != startGeneration)
                    {
                        return;
                    }
                }

                head.Update();
                if (generation != startGeneration || !head.CheckComplete())
                {
                    return;
                }

                head.End();
                if (generation != startGeneration)
                {
                    return;
                }

                events.RemoveAt(0);
                current = null;
            }
        }
    }
}
