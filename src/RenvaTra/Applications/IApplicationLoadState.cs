/*
 * Declares a load state that begins loading with a ChainReaction and a next state.
 */
namespace RenvaTra.Applications
{
    public interface IApplicationLoadState {
        void BeginLoad(ChainReactions.ChainReaction pChainReaction, IApplicationState pNextState);
    }
}
