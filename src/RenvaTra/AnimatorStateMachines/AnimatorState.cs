/*
 * Serializable record that ties a state's tags to its Animator hash and to the layer the state
 * lives on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.AnimatorStateMachines
{
  [Serializable]
  public class AnimatorState
  {
    public string name;
    public List<string> tags;
    public int hash;
    public int layer;
  }
}
