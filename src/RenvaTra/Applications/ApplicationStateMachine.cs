/*
 * Switches between ApplicationStates. ChangeState ends the current state and lets OnVerify
 * substitute the target. It then steps the old state's unload routine and the new state's preload
 * routine synchronously in a single chain. If either yields DO_PRELOAD_STATE, a loading state from
 * CreateLoadState takes the rest of the chain and the target; otherwise the target begins
 * immediately. Every state entered receives ChangeState so it can request the next switch.
 */
using System;
using System.Diagnostics;
using RenvaTra.ChainReactions;
using RenvaTra.Modules;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace RenvaTra.Applications
{
    /// <summary>
    /// ApplicationStateMachine represents a step by step pipeline, of which each state represents their own state of mind
    ///    
    /// </summary>
    public class ApplicationStateMachine
    {
        public ApplicationState currentState;
        /// <summary>
        /// By default the requested state is used unchanged.
        /// </summary>
        public VerifyFunction OnVerify = state => state;
        public delegate ApplicationState VerifyFunction(ApplicationState state);
        public Func<ApplicationLoadState> CreateLoadState = () => new ApplicationLoadState();

        public virtual void Update()
        {
            if (currentState != null)
            {
                currentState.Update();
            }
        }
        public virtual void FixedUpdate()
        {
            if (currentState != null)
            {
                currentState.FixedUpdate();
            }
        }
        
        public void ChangeState(ApplicationState nextState)
        {
            if (CreateLoadState == null)
            {
                throw new Exception("CreateLoadState is null");
            }

            if (currentState != null)
            {
                currentState.End();
            }

            // OnVerify runs after the old state has ended and must return a non-null state,
            // because NeedsPreloading reads its hasBeenPreloaded.
            nextState = OnVerify(nextState);

            var ch = new ChainReaction();

            // ch is passed on partly run, so the loading state resumes from where the synchronous
            // stepping stopped.
            if (NeedsPreloading(currentState, nextState, ch))
            {
                var loadState = CreateLoadState();
                loadState.ChangeState = ChangeState;
                nextState.ChangeState = ChangeState;
                loadState.BeginLoad(ch, nextState);
                currentState = loadState;
                currentState.Begin();
            }
            else
            {
                currentState = nextState;
                currentState.ChangeState = ChangeState;
                currentState.Begin();
            }
        }

        /// <summary>
        /// Runs the chain within this call and stops the moment DO_PRELOAD_STATE is seen, leaving
        /// the remaining steps in ch.
        /// </summary>
        bool NeedsPreloading(ApplicationState prevState, ApplicationState newState, ChainReaction ch)
        {
            bool needsPreloading = false;

            Action<object> catchResult = x =>
            {
                if(x is LoadOperationMessage && (LoadOperationMessage)x == LoadOperationMessage.DO_PRELOAD_STATE)
                {
                    needsPreloading = true;
                }
            };
            
            if (prevState != null)
            {
                ch.Add(new EnumeratorChainReactionEvent(prevState.UnloadRoutine().GetEnumerator(), catchResult));
            }

            if (!newState.hasBeenPreloaded)
            {
                ch.Add(new EnumeratorChainReactionEvent(newState.PreloadRoutine().GetEnumerator(), catchResult));
            }

            // After a million updates without finishing, the post-decrement leaves limit at -1 and
            // the check below throws.
            int limit = 1000000;
            while (!needsPreloading && ch.Count > 0 && limit-- > 0)
            {
                ch.Update();
            }

            if (limit <= 0)
            {
                throw new Exception("Infinite Load Error");
            }

            return needsPreloading;
        }
    }
}
