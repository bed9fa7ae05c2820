using UnityEngine;

/// <summary>
/// Switches scenes: callers set LoadingSceneName ("UIGame" or "MainGame") and call
/// EnterLoadingScene.
/// </summary>
public static class Loading
{
    public static string LoadingSceneName;

    public static void EnterLoadingScene()
    {
        Application.LoadLevel(LoadingSceneName);
    }
}
