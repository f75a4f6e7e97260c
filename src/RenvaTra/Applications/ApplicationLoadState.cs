using RenvaTra.ChainReactions;

namespace RenvaTra.Applications
{
    /// <summary>
    /// Runs the rest of the next state's unload and preload routines over the frames, then marks it
    /// preloaded and changes to it.
    /// </summary>
    public class ApplicationLoadState : ApplicationState, IApplicationLoadState
    {
        ChainReaction chainReaction;
        IApplicationState nextState;

        public void BeginLoad(ChainReaction pChainReaction, IApplicationState pNextState)
        {
            chainReaction = pChainReaction;
            nextState = pNextState;
        }

        public override void Update()
        {
            chainReaction.Update();

            if (chainReaction.Count == 0)
            {
                nextState.hasBeenPreloaded = true;
                base.ChangeState((ApplicationState)nextState);
            }
        }
    }
}
