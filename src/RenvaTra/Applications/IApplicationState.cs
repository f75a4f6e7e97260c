/*
 * Extends IState with a preloaded flag and an enumerable preload routine.
 */
using System.Collections;
using RenvaTra.InCommon.StateMachines;

namespace RenvaTra.Applications
{
    public interface IApplicationState : IState {

        bool hasBeenPreloaded { get; set; }
        IEnumerable PreloadRoutine ();
    }
}
