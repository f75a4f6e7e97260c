/*
 * Base for loaders that are themselves enumerable, so a load can run as a step inside another
 * routine. Enumeration completes at once through onComplete if TryGetDependency finds an existing
 * result. Otherwise it yields DO_PRELOAD_STATE to announce that real loading is needed, yields the
 * subclass's Load routine, and then checks again. That second check reports either completion or a
 * "Load Failed" error.
 */
using System;
using System.Collections;
using RenvaTra.InCommon;

namespace RenvaTra.Applications
{
  public abstract class LoadOperation<T> : IEnumerable where T:class
  {
    public OperationResultHandler onSuccess { get; set; }

    public OperationResultHandler onError { get; set; }

    protected abstract IEnumerable Load();

    /// <summary>
    /// Subclasses can only set the callback; only Complete reads it.
    /// </summary>
    protected Action<T> onComplete { private get; set; }
        
    /// <summary>
    /// Attempts to retrieve an existing dependency, otherwise it yields until one is made.
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetEnumerator()
    {
      T result;
      if (TryGetDependency(out result))
      {
        Complete(result);
        yield break;
      }
      // ApplicationStateMachine.NeedsPreloading watches for this value to switch to a loading
      // state.
      yield return LoadOperationMessage.DO_PRELOAD_STATE;

      yield return Load();
      
      if (TryGetDependency(out result))
      {
        Complete(result);
      }
      else
      {
        Error("Load Failed " + ToString());
      }
    }

    public override string ToString()
    {
      return "LoadOperation " + GetType().Name;
    }

    /// <summary>
    /// message is a composite format string filled from messageParams, so literal braces in it must
    /// be doubled.
    /// </summary>
    protected void Success(string message, params string[] messageParams)
    {
      if (onSuccess != null)
      {
        onSuccess(new OperationResultMessage
        {
          message = string.Format(message, messageParams),
          success = true,
          source = this
        });
      }
    }

    protected void Error(string message, params string[] messageParams)
    {
      if (onError != null) onError(new OperationResultMessage() { message = string.Format(message, messageParams), success = false, source = this });
    }

    private void Complete(T pResult)
    {
      if (onComplete != null) onComplete(pResult);
    }

    /// <summary>
    /// Attempts to retrieve an existing dependency
    /// </summary>
    /// <returns></returns>
    public abstract bool TryGetDependency(out T dependency);
  }
}
