using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// The bridge to the device (registered at start on "pushObj"): the country becomes the user's
/// nation, the account the user's nickname, and the store page opens for a review or an update.
/// </summary>
public class PushNotificationAndroid : MonoBehaviour
{
    public string mobileCountryCode;

    public void CallAndroidAPIGetCountry()
    {
        Constant.Instance.userLan = AndroidDevice.Country;
    }

    public void CallAndroidAPIGetAccount()
    {
        if (string.IsNullOrEmpty(Constant.Instance.userNick))
            Constant.Instance.userNick = AndroidDevice.Account;
    }

    public void CallAndroidAPIGetMobileCountryCode()
    {
        mobileCountryCode = AndroidDevice.MobileCountryCode;
    }

    public void CallAndroidAPICallPlayGoogleURL()
    {
        Application.OpenURL(AndroidDevice.StoreUrl);
    }
}
