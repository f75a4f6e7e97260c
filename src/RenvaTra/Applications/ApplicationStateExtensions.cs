using System;
using RenvaTra.Modules;
using UnityEngine;

namespace RenvaTra.Applications
{
  /// <summary>
  /// The loaders a state yields from its routines; their errors are logged.
  /// </summary>
  public static class ApplicationStateExtensions
  {
    public static SceneLoader<T> LoadOrGetScene<T>(this ApplicationState state, string sceneName, bool additive, Action<T> onResult) where T : SceneRoot
    {
      return new SceneLoader<T>(sceneName, additive, onResult, LogError, null);
    }

    /// <summary>
    /// The module is the asset under Resources at its type's name.
    /// </summary>
    public static ApplicationModuleLoader<T> LoadOrGetModule<T>(this ApplicationState state, Action<T> onResult) where T : ApplicationModule
    {
      return new ApplicationModuleLoader<T>(typeof(T).Name, onResult, LogError, null);
    }

    static void LogError(InCommon.OperationResultMessage message)
    {
      Debug.LogError(message.message);
    }
  }
}
