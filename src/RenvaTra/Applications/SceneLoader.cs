/*
 * Loads a Unity scene, single or additive, and finds its root component. Load waits for the async
 * operation and then six more frames. TryGetDependency then picks a non-disposed object of type T
 * whose GameObject name equals the scene name.
 */
using System;
using System.Collections;
using RenvaTra.Applications;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace RenvaTra.Applications
{
  public class SceneLoader<T> : LoadOperation<T> where T : SceneRoot
  {
    private string sceneName;
    private bool additive;

    public SceneLoader(string sceneName, bool additive, Action<T> onResult, InCommon.OperationResultHandler onError, InCommon.OperationResultHandler onSuccess)
    {
      this.sceneName = sceneName;
      this.additive = additive;
      onComplete = onResult;
      this.onError = onError;
      this.onSuccess = onSuccess;
    }

    protected override IEnumerable Load()
    {
      AsyncOperation loadOperation;
      if (additive)
      {
        loadOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
      }
      else
      {
        loadOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
      }

      while (!loadOperation.isDone)
      {
        yield return null;
      }

      //wait a few frames for everything to initialize
      yield return null;
      yield return null;
      yield return null;
      yield return null;
      yield return null;
      yield return null;
    }

    public override bool TryGetDependency(out T dependency)
    {
      dependency = null;
      T[] sceneRoots = Object.FindObjectsOfType(typeof (T)) as T[];

      foreach (T r in sceneRoots)
      {
        // Disposed roots are skipped with a warning and the search continues.
        if (r.isDisposed)
        {
          Debug.LogWarning(r.name + " is disposed but not destroyed ");
          continue;
        }
        // The root's GameObject must be named exactly like the scene, or the load is reported as
        // failed.
        if (r.name == sceneName)
        {
          dependency = r;
          return true;
        }
      }

      return false;
    }
    public override string ToString()
    {
      return string.Format("[ Scene: {0} SceneRoot: {1} ]", sceneName, typeof (T).Name);
    }
  }
}
