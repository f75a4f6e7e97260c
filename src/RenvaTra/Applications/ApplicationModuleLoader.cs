/*
 * Loads an ApplicationModule in two stages: a ResourceLoader fetches the module asset at path,
 * then the module's own LoadModule routine runs. The module counts as available only when it is
 * cached and isLoaded is true. Both methods create a fresh ResourceLoader, which shares cached
 * assets through its static dictionary.
 */
using System;
using System.Collections;
using RenvaTra.Modules;

namespace RenvaTra.Applications
{
  public class ApplicationModuleLoader<T> : LoadOperation<T> where T : ApplicationModule
  {
    private string path;

    public ApplicationModuleLoader(string pPath, Action<T> onResult, InCommon.OperationResultHandler onError, InCommon.OperationResultHandler onSuccess)
    {
      path = pPath;
      onComplete = onResult;
      this.onError = onError;
      this.onSuccess = onSuccess;
    }

    protected override IEnumerable Load()
    {
      T module = null;
      
      ResourceLoader<T> loader = new ResourceLoader<T>(path, x => module = x, onError, onSuccess);
      
      // A cached but not yet loaded module skips the resource fetch and goes straight to
      // LoadModule.
      if (loader.TryGetDependency(out module))
      {
        if (module.isLoaded)
        {
          yield break;
        }
      }
      else
      {
        // Not cached yet: the loader's callback sets module.
        yield return loader;
      }

      // When the asset was not cached, module is set by the loader's callback once that loader has
      // been enumerated.
      yield return module.LoadModule();
    }

    public override bool TryGetDependency(out T dependency)
    {
      T module = null;

      ResourceLoader<T> loader = new ResourceLoader<T>(path, x => module = x, onError, onSuccess);

      if (loader.TryGetDependency(out module))
      {
        if (module.isLoaded)
        {
          dependency = module;
          return true;
        }
      }

      dependency = null;
      return false;
    }
  }
}
