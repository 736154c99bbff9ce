/*
 * Wraps the AdColony rewarded-video (V4VC) calls in a singleton that survives scene loads. Awake
 * publishes the instance. Start configures AdColony with the stored version, app id and zone id
 * and registers both callbacks. ShowAD offers a video for that zone, and the reward callback
 * passes its success flag to the main UI's ADResult.
 */
using UnityEngine;
public class ADColonyMgr : MonoBehaviour
{
    private static ADColonyMgr _Instance;
    public static ADColonyMgr Instance
    {
        get
        {
            return _Instance;
        }
    }

    private string _AppVersion;
    private string _AppId;
    private string _ZoneString;

    // Use this for initialization
    void Awake()
    {
        // Instance stays null until this Awake has run, so callers reaching Instance earlier get
        // null.
        _Instance = gameObject.GetComponent<ADColonyMgr>();
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
        _AppVersion = "1.0";
        _AppId = "ADCOLONY_APP_ID";
        _ZoneString = "ADCOLONY_ZONE_ID";


        AdColony.Configure(_AppVersion, _AppId, _ZoneString);
        AdColony.OnV4VCResult = OnV4VCResult;
        AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
    }

    private void OnAdAvailabilityChange(bool available, string zone_id)
    {
        // Do nothing!
    }

    private void OnV4VCResult(bool success, string name, int amount)
    {
        TagMgr.MainUIMgr.ADResult(success);
    }

    public void ShowAD()
    {
        // If no video is available the call does nothing, and ADResult is not called for this
        // request.
        if (AdColony.IsV4VCAvailable(_ZoneString))
        {
            AdColony.OfferV4VC(false, _ZoneString);
        }
    }
}
