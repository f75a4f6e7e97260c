/*
 * Declares a Begin, Update and End event with a time source and completion check.
 */
namespace RenvaTra.ChainReactions
{
    public interface IChainReactionEvent
    {
        ITimeProvider timeProvider { get; set; }

        void Begin();
        void Update();
        void End();

        bool CheckComplete();
    }
}
