/*
 * Loads a Unity Resources asset asynchronously and caches it by path in a static dictionary shared
 * by every ResourceLoader with that path, whatever its T. TryGetDependency reads only that cache.
 * An asset is therefore present only after some loader's Load has finished for its path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RenvaTra.Applications;
using UnityEngine;

namespace RenvaTra.Applications
{
  public class ResourceLoader<T> : LoadOperation<T> where T : class
  {
    private string resourcePath;

    public ResourceLoader(string pResourcePath, Action<T> onResult, InCommon.OperationResultHandler onError, InCommon.OperationResultHandler onSuccess)
    {
      resourcePath = pResourcePath;
      onComplete = onResult;
      this.onError = onError;
      this.onSuccess = onSuccess;
    }

    static Dictionary<string, object> resourcePathDictionary = new Dictionary<string, object>();


    protected override IEnumerable Load()
    {
      ResourceRequest operation = Resources.LoadAsync(resourcePath);
      while (!operation.isDone)
      {
        yield return null;
      }

      // Stored even when the path yields no asset; TryGetDependency then returns false and the
      // base class reports "Load Failed".
      resourcePathDictionary[resourcePath] = operation.asset;
    }

    public override bool TryGetDependency(out T dependency)
    {
      dependency = null;

      if (resourcePathDictionary.ContainsKey(resourcePath))
      {
        if (resourcePathDictionary[resourcePath] == null)
        {
          return false;
        }

        // The same path requested with an incompatible T reports an error and counts as absent.
        if (!(resourcePathDictionary[resourcePath] is T))
        {
          Error("## AWKWARD " + resourcePathDictionary[resourcePath]);
          return false;
        }

        T tdep = (T) resourcePathDictionary[resourcePath];

        // A cached object that has been disposed is rejected but stays cached until a later Load
        // overwrites it.
        if (tdep is InCommon.IDisposableObject && (tdep as InCommon.IDisposableObject).isDisposed)
        {
          Error("Could not load resource since existing dependency is disposed.");
          return false;
        }
        dependency = tdep;
        return true;
      }

      return false;
    }

    public override string ToString()
    {
      return string.Format("[ResourceLoader {0}]", resourcePath);
    }
  }
}
