/*
 * A state's three entry points: begin, update and end.
 */
namespace RenvaTra.InCommon.StateMachines
{
    public interface IState
    {
        void Begin();
        void Update();
        void End();
    }
}
