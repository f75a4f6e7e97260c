using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

namespace RenvaTra.Applications
{
  /// <summary>
  /// The root object of a scene, named like the scene. Validating it validates everything below it,
  /// inactive included, then the root itself.
  /// </summary>
  public class SceneRoot : PVMonoBehaviour, IDisposableObject
  {
    public bool isDisposed { get; private set; }

    protected sealed override void OnValidation(OperationResultHandler resultHandler)
    {
      foreach (IProgrammableValidatable validatable in GetComponentsInChildren<IProgrammableValidatable>(true))
      {
        if (validatable != (IProgrammableValidatable)this)
        {
          validatable.Validate(resultHandler);
        }
      }

      OnValidateSceneRoot(resultHandler);
    }

    protected virtual void OnValidateSceneRoot(OperationResultHandler resultHandler)
    {
    }

    protected virtual void OnDisposeSceneRoot()
    {
    }

    public void Dispose()
    {
      if (isDisposed)
      {
        return;
      }

      isDisposed = true;
      OnDisposeSceneRoot();
    }
  }
}
