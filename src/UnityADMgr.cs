/*
 * Shows Unity Ads rewarded videos from a singleton that survives scene loads. Start initializes
 * the SDK and attaches HandleShowResult to the shared ShowOptions. ShowAD plays the rewardedVideo
 * placement when an ad is ready.
 */
using UnityEngine.Advertisements;
using UnityEngine;

public class UnityADMgr : MonoBehaviour
{

    private static UnityADMgr _Instance;
    public static UnityADMgr Instance
    {
        get
        {
            return _Instance;
        }
    }

    ShowOptions Options = new ShowOptions();

    // Use this for initialization
    void Awake()
    {
        _Instance = gameObject.GetComponent<UnityADMgr>();
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
        string gameId = "UNITY_ADS_GAME_ID";
        Advertisement.Initialize(gameId);
        Options.resultCallback = HandleShowResult;
    }

    private void HandleShowResult(ShowResult result)
    {
        // Only a finished view reports success; skipped and failed views both report false to the
        // main UI.
        switch (result)
        {
            case ShowResult.Finished:
                TagMgr.MainUIMgr.ADResult(true);
                break;
            case ShowResult.Skipped:
                TagMgr.MainUIMgr.ADResult(false);
                break;
            case ShowResult.Failed:
                TagMgr.MainUIMgr.ADResult(false);
                break;
        }
    }

    /// <summary>
    /// Static, so the limit of three shown ads counts for the whole process and is never reset
    /// here. A fourth call does nothing and produces no ADResult.
    /// </summary>
    static int cnt = 0;
    public void ShowAD()
    {
        if (Advertisement.isReady() && cnt < 3)
        {
            cnt++;
            Advertisement.Show("rewardedVideo", Options);
        }
    }
}
