using UnityEngine;

public class SceneAutoLoader : MonoBehaviour {
    [SerializeField]
    string loadSceneName = "Main";

    private void Awake()
    {
        if (!Application.isEditor || FindObjectOfType<RenvaTra.Ants.Main>() != null)
        {
            Destroy(gameObject);
        }
    }
}
