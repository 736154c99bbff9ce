using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen's manager (LoadingUIScene): loads sceneName and stays over it until the game
/// manager removes it; the lobby needs no loading screen afterwards, so it goes when the lobby is in.
/// </summary>
public class LoadingMgr : MonoBehaviour
{
    public const string SCENE_MENU = "MainUIScene";
    public const string SCENE_GAME = "GameScene";
    public const string SCENE_A_TUTORIAL = "GameScene_A_Tutorial";
    public const string SCENE_C_TUTORIAL = "GameScene_C_Tutorial";
    public const string SCENE_MULTIPLAY = "GameScene_Multiplay";

    public static string sceneName = string.Empty;

    void Awake()
    {
        TagMgr.LoadingMgr = this;
        DontDestroyOnLoad(gameObject);
    }

    IEnumerator Start()
    {
        // An empty name means the caller loads the scene itself.
        if (string.IsNullOrEmpty(sceneName))
            yield break;

        string loading = sceneName;
        AsyncOperation async = SceneManager.LoadSceneAsync(loading);
        yield return async;

        if (loading == SCENE_MENU)
        {
            TagMgr.LoadingMgr = null;
            Destroy(gameObject);
        }
    }
}
