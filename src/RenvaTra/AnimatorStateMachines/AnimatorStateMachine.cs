/*
 * Drives a Unity Animator by tag rather than by state name: each entry in states maps tags to a
 * state hash and a layer, and each Animator layer gets an AnimatorStateMachineLayer that fires a
 * trigger and waits for the tagged state to be reached and then left or fully played. During
 * validation the component builds one layer object per Animator layer and registers itself with
 * its nearest ancestor machine. SetState, ChangeState, ForceCancelAll and ForceCompleteAll then
 * apply to this machine and to every registered descendant. The component's Update ticks the
 * layers each frame, and a wait that outlasts its ten-second timer logs a warning and completes
 * anyway.
 */
using System;
using System.Collections.Generic;
using RenvaTra.ChainReactions;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using UnityEngine;

namespace RenvaTra.AnimatorStateMachines
{
  public class AnimatorStateMachine : PVMonoBehaviour
  {
    public Animator animator;

    private List<AnimatorStateMachineLayer> smLayers = new List<AnimatorStateMachineLayer>();

    public List<string> animatorTags = new List<string>();

    public AnimatorState[] states = new AnimatorState[0];

    public List<AnimatorStateMachine> asmChildren = new List<AnimatorStateMachine>();

    /// <summary>
    /// True while any layer still has a pending transition wait; each read builds a new list
    /// through ActiveLayers.
    /// </summary>
    public bool busy
    {
      get { return ActiveLayers().Count > 0; }
    }

    /// <summary>
    /// Do a state check on the base layer. Useful for bodyblocking to a specific state.
    /// </summary>
    /// <param name="pStateName"></param>
    /// <returns></returns>
    public bool IsInState(string pStateName)
    {
      int hash = Animator.StringToHash(pStateName);
      // Compares short name hashes on layer 0 only, so pStateName must be the bare state name, not
      // a layer-qualified path.
      int currentStateHash = animator.GetCurrentAnimatorStateInfo(0).shortNameHash;
      return hash.Equals(currentStateHash);
    }

    protected override void OnValidation(OperationResultHandler resultHandler)
    {
      animator = GetElement<Animator>();
      animator.logWarnings = false;
      // Layer objects are only ever added, never removed; Count is read before each Add, so list
      // index equals Animator layer index.
      while (smLayers.Count < animator.layerCount)
      {
        smLayers.Add(new AnimatorStateMachineLayer
        {
          sm = this,
          layer = smLayers.Count,
        });
      }

      //check null references
      asmChildren.RemoveAll(p => p == null);

      //add it in
      Transform walker = transform.parent;
      AnimatorStateMachine par = null;

      // Stops at the first ancestor that has the component, so a machine registers only with its
      // nearest enclosing machine.
      while (par == null && walker != null)
      {
        par = walker.GetComponent<AnimatorStateMachine>();
        walker = walker.parent;
      }

      if (par != null)
      {
        // Validation can run repeatedly, and this check keeps the parent from listing the same
        // child twice.
        if (!par.asmChildren.Contains(this))
        {
          par.asmChildren.Add(this);
        }
      }
    }

    public List<AnimatorStateMachineLayer> ActiveLayers()
    {
      return smLayers.FindAll(p => p.busy);
    }

    public void ClearAll()
    {
      for (int i = 0; i < smLayers.Count; i++)
      {
        smLayers[i].Cancel();
      }
    }

    /// <summary>
    /// An index outside the built layers is logged with the object's full hierarchy path rather
    /// than thrown.
    /// </summary>
    public void Clear(int pLayer)
    {
      if (smLayers.Count > pLayer)
      {
        smLayers[pLayer].Cancel();
      }
      else
      {
        Debug.LogError("REPORTING " + transform.FullName());
      }
    }

    /// <summary>
    /// Returns a state whose tags include pTag, or null when none does; HasStateTag and
    /// InternalChangeState rely on that null.
    /// </summary>
    public AnimatorState GetState(string pTag)
    {
      return states.Find(p => p.tags.Contains(pTag));
    }

    public bool HasStateTag(string tag)
    {
      return GetState(tag) != null;
    }

    /// <summary>
    /// Jumps straight to the tagged state: the layer's pending wait is cancelled, a zero-length
    /// CrossFade switches state, and Update(0) applies the switch this frame without advancing
    /// time.
    /// </summary>
    private static void InternalSetState(AnimatorStateMachine pMachine, string tag)
    {
      AnimatorState st = pMachine.states.Find(p => p.tags.Contains(tag));
      if (st != null)
      {
        pMachine.Clear(st.layer);
        pMachine.animator.CrossFade(st.hash, 0, st.layer);
        pMachine.animator.Update(0);
      }
    }

    public void SetState(string tag)
    {
      RecursiveAnimatorAction(x => InternalSetState(x, tag));
    }

    private static void InternalChangeState(AnimatorStateMachine pMachine, string pTag, Action pOnComplete)
    {
      AnimatorState st = pMachine.GetState(pTag);

      if (st != null)
      {
        // st.layer must be below smLayers.Count, which holds once validation has built a layer
        // object for each Animator layer.
        AnimatorStateMachineLayer layer = pMachine.smLayers[st.layer];
        layer.StartTransition(pTag, st.layer, pOnComplete);
      }
      else
      {
        // A machine without the tag reports completion at once, so ChangeState's counter still
        // balances for it.
        if (pOnComplete != null) pOnComplete();
      }

      pMachine.animator.Update(0);
    }

    /// <summary>
    /// Counts one expected callback per visited machine and fires pOnComplete when all have
    /// reported. canComplete stays false during the traversal so callbacks that happen
    /// synchronously cannot fire pOnComplete before every machine is counted.
    /// </summary>
    public void ChangeState(string tag, Action pOnComplete = null)
    {
      bool canComplete = false;
      int counter = 0;

      Action tryComplete = () =>
      {
        counter--;

        if (counter <= 0 && canComplete)
        {
          if (pOnComplete != null)
          {
            pOnComplete();
          }
        }
      };

      RecursiveAnimatorAction(x =>
      {
        counter++;
        InternalChangeState(x, tag, tryComplete);
      });

      // Example: parent and one child are both already in the state, so each call completes
      // synchronously and the counter goes 1, 0, 1, 0. The final tryComplete takes it to -1 and
      // fires pOnComplete. If one machine is still pending, the counter stays at 1 and its later
      // callback fires pOnComplete.
      if (counter <= 0)
      {
        canComplete = true;
        if (tryComplete != null)
          tryComplete();
      }
      else
      {
        canComplete = true;
      }
    }

    public void ForceCancelAll()
    {
      RecursiveAnimatorAction(x =>
      {
        InternalCancelAllLayers(x);
      });
    }

    public void ForceCompleteAll()
    {
      RecursiveAnimatorAction(x =>
      {
        InternalCompleteAllLayers(x);
      });
    }

    /// <summary>
    /// Clear out all layers.
    /// </summary>
    /// <param name="pMachine"></param>
    private static void InternalCancelAllLayers(AnimatorStateMachine pMachine)
    {
      foreach (AnimatorStateMachineLayer l in pMachine.smLayers)
      {
        if (l.busy)
        {
          l.Cancel();
        }
      }
    }

    /// <summary>
    /// The callback and target tag are copied before Cancel because Cancel empties targetTag. The
    /// layer is then snapped to the target state and the callback runs, so a ChangeState caller
    /// still gets its completion.
    /// </summary>
    private static void InternalCompleteAllLayers(AnimatorStateMachine pMachine)
    {
      foreach (AnimatorStateMachineLayer l in pMachine.smLayers)
      {
        if (l.busy)
        {
          var onComplete = l.onComplete;
          var targetTag = l.targetTag;
          l.Cancel();
          InternalSetState(pMachine, targetTag);
          
          if(onComplete != null)
          {
            onComplete();
          }
        }
      }
    }

    /// <summary>
    /// A reused stack that empties at the end of each traversal; 128 is only its starting capacity.
    /// </summary>
    private Stack<AnimatorStateMachine> recursionStack = new Stack<AnimatorStateMachine>(128);

    /// <summary>
    /// Uses a stack to iterate down child state machines.
    /// </summary>
    /// <param name="pAction"></param>
    private void RecursiveAnimatorAction(Action<AnimatorStateMachine> pAction)
    {
      recursionStack.Push(this);

      while(recursionStack.Count > 0)
      {
        AnimatorStateMachine machine = recursionStack.Pop();
        pAction(machine);

        for(int i = 0; i < machine.asmChildren.Count; i++)
        {
          recursionStack.Push(machine.asmChildren[i]);
        }
      }
    }

    void Update()
    {
      for (int i = 0; i < smLayers.Count; i++)
      {
        AnimatorStateMachineLayer layer = smLayers[i];
        layer.Update();
      }
    }

    /// <summary>
    /// Linear scan returning the first state with the hash, or null, which StateHasTag and
    /// IsComplete treat as "no tag".
    /// </summary>
    public AnimatorState GetStateFromHash(int pHash)
    {
      for (int i = 0; i < states.Length; i++)
      {
        if (states[i].hash == pHash)
          return states[i];
      }

      return null;
    }
  }

  /// <summary>
  /// Tracks at most one pending tag transition on a single Animator layer: a wait on IsComplete
  /// followed by the completion callback, with a timeout.
  /// </summary>
  public class AnimatorStateMachineLayer
  {
    public int layer;

    public AnimatorStateMachine sm;

    public string targetTag;

    public Action onComplete;

    /// <summary>
    /// Holds the wait step and then the callback action; busy is true exactly while it has entries.
    /// </summary>
    private ChainReaction chainReaction = new ChainReaction();

    /// <summary>
    /// Set once the tagged state has been seen, so leaving that state afterwards can count as done.
    /// </summary>
    private bool hasBeenInTargetState = false;

    /// <summary>
    /// Seconds left before the wait is abandoned, counted down with Time.deltaTime.
    /// </summary>
    private float timer;

    public void Cancel()
    {
      targetTag = string.Empty;
      chainReaction.Clear();
    }

    /// <summary>
    /// Update(0) first refreshes the state info without advancing time. When the current or next
    /// state already has the tag and no transition is running, the callback runs at once. Any other
    /// case restarts the wait, for example when the current state is tagged but is blending out.
    /// </summary>
    public void StartTransition(string pTag, int pLayer, Action pOnComplete)
    {
      sm.animator.Update(0);
      bool isCurrStateThis = StateHasTag(sm.animator.GetCurrentAnimatorStateInfo(pLayer), pTag);
      bool isNextStateThis = StateHasTag(sm.animator.GetNextAnimatorStateInfo(pLayer), pTag);
      bool inTransition = sm.animator.IsInTransition(pLayer);

      if(isCurrStateThis || isNextStateThis)
      {
        if(!inTransition)
        {
          //don't do a lot of shit. We would've reached our target anyway.
          if(pOnComplete != null)
          {
            pOnComplete();
          }
          return;
        }
      }

      hasBeenInTargetState = false;
      Cancel();
      targetTag = pTag;
      onComplete = pOnComplete;
      layer = pLayer;
      timer = 10.0f;

      // The Animator must have a trigger parameter named exactly like the tag.
      sm.animator.SetTrigger(targetTag);
      chainReaction.WaitUntil(IsComplete);
      chainReaction.AddAction(onComplete);
      sm.animator.Update(0);
    }

    bool StateHasTag(AnimatorStateInfo animatorStateInfo, string tag)
    {
      var state = sm.GetStateFromHash(animatorStateInfo.shortNameHash);
        
      if (state == null) return false;
        
      if (state.tags.Contains(tag))
        return true;
        
      return false;
    }

    public void Update()
    {
      if (chainReaction.Count > 0)
      {
        if((timer -= Time.deltaTime) <= 0.0f)
        {
          // On timeout the callback runs before Cancel, so a stuck transition still releases
          // whoever waits in ChangeState.
          Debug.LogWarning(string.Format("ASM -> {0} timed out! [{1}]", targetTag, sm.transform.FullName()), sm.gameObject);
          if (onComplete != null)
            onComplete();
          Cancel();
          return;
        }
        else
        {
          chainReaction.Update();
        }
      }
    }

    /// <summary>
    /// Returns true if this animator state machine has transitioned to the target state from a different state.
    /// </summary>
    /// <returns></returns>
    public bool IsComplete()
    {
      AnimatorState st = sm.GetStateFromHash(sm.animator.GetCurrentAnimatorStateInfo(layer).shortNameHash);

      bool hasTargetTag = st == null ? false : st.tags.Contains(targetTag);
      bool hasWaitedEnough = st == null ? false : sm.animator.GetCurrentAnimatorStateInfo(layer).normalizedTime > 1.0f;

      if (hasTargetTag)
      {
        hasBeenInTargetState = true;
      }

      if (hasBeenInTargetState)
      {
        if (!hasTargetTag)
        {
          return true;
        }

        if (hasTargetTag)
        {
          if (hasWaitedEnough)
            return true;
        }
      }

      return false;
    }

    public bool busy
    {
      get {
        return chainReaction.Count > 0;
      }
    }
  }
}
