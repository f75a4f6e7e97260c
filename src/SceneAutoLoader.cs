using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAutoLoader : MonoBehaviour {
    [SerializeField]
    string loadSceneName = "Main";

    private void Awake()
    {
        // Outside the editor, or when a Main already exists, this loader removes itself.
        if (!Application.isEditor || FindObjectOfType<RenvaTra.Ants.Main>() != null)
        {
            // Destroys the whole GameObject, not just this component.
            Destroy(gameObject);
        }
        else
        {
            // In the editor without a Main, the scene that holds it is loaded.
            SceneManager.LoadSceneAsync(loadSceneName);
        }
    }
}
