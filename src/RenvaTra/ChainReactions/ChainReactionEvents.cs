using System;

namespace RenvaTra.ChainReactions
{
    /// <summary>
    /// The base of the chain's events: nothing to do on begin, update or end.
    /// </summary>
    public abstract class ChainReactionEvent : IChainReactionEvent
    {
        public ITimeProvider timeProvider { get; set; }

        public virtual void Begin()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void End()
        {
        }

        public abstract bool CheckComplete();
    }

    /// <summary>
    /// Runs an action once, on its first update.
    /// </summary>
    public class ActionChainReactionEvent : ChainReactionEvent
    {
        readonly Action action;
        bool done;

        public ActionChainReactionEvent(Action pAction)
        {
            action = pAction;
        }

        public override void Update()
        {
            if (!done)
            {
                done = true;
                if (action != null)
                {
                    action();
                }
            }
        }

        public override bool CheckComplete()
        {
            return done;
        }
    }

    /// <summary>
    /// Completes on the first update at which its condition holds.
    /// </summary>
    public class WaitUntilChainReactionEvent : ChainReactionEvent
    {
        readonly Func<bool> condition;
        bool done;

        public WaitUntilChainReactionEvent(Func<bool> pCondition)
        {
            condition = pCondition;
        }

        public override void Update()
        {
            done = condition();
        }

        public override bool CheckComplete()
        {
            return done;
        }
    }
}
