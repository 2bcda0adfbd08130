// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loading.
namespace UnityEngine.SceneManagement;

/// <summary>Scene loading.</summary>
public static class SceneManager
{
    /// <summary>Replaces the loaded scene at the end of the frame.</summary>
    public static void LoadScene(string sceneName) => EngineLoop.pendingScene = sceneName;
}
