/*
 * Wraps Vungle in a singleton that survives scene loads. Start marks plays as incentivized, passes
 * each finished ad's completed-view flag to the main UI's ADResult, and initializes the SDK.
 * ShowVungle plays an ad with those options, and app pause and resume are passed on to the SDK.
 */
using System.Collections.Generic;
using UnityEngine;


public class VungleMgr : MonoBehaviour
{
    private static VungleMgr _Instance;
    public static VungleMgr Instance
    {
        get
        {
            return _Instance;
        }
    }

    private Dictionary<string, object> _Options = new Dictionary<string, object>();

    // Use this for initialization
    void Awake()
    {
        _Instance = gameObject.GetComponent<VungleMgr>();
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
        // Every ShowVungle call reuses this same options dictionary, so the incentivized flag
        // applies to each play.
        _Options["incentivized"] = true;

        Vungle.onAdFinishedEvent += (args) =>
        {
            TagMgr.MainUIMgr.ADResult(args.IsCompletedView);
        };

        Vungle.init("VUNGLE_ANDROID_APP_ID", "iosAppId", string.Empty);
    }

    /// <summary>
    /// Pausing the app pauses the SDK and returning resumes it, keeping ad playback in step with
    /// the app.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Vungle.onPause();
        }
        else
        {
            Vungle.onResume();
        }
    }

    public void ShowVungle()
    {
        Vungle.playAdWithOptions(_Options);
    }
}
