/*
 * Reloads the active scene by its own name, or loads another scene by name.
 */
using UnityEngine.SceneManagement;

public static class LoadScene
{
    public static void LoadCurrentScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public static void Named(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
