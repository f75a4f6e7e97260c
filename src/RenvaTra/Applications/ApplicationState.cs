using System;
using System.Collections;

namespace RenvaTra.Applications
{
    /// <summary>
    /// One state of an ApplicationStateMachine. The machine sets ChangeState; a state moves on by
    /// calling base.ChangeState(next).
    /// </summary>
    public class ApplicationState : IApplicationState
    {
        public Action<ApplicationState> ChangeState { get; set; }

        public bool hasBeenPreloaded { get; set; }

        public virtual IEnumerable PreloadRoutine()
        {
            yield break;
        }

        public virtual IEnumerable UnloadRoutine()
        {
            yield break;
        }

        public virtual void Begin()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void FixedUpdate()
        {
        }

        public virtual void End()
        {
        }
    }
}
