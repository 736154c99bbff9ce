// Stand-in for the Android side of the push-notification plug-in (the device's own answers): the
// country, account and mobile country code are read from this machine; the store link opens
// through Application.OpenURL.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        /// <summary>The device's country, two letters ("US").</summary>
        public static string Country
        {
            get
            {
                try
                {
                    return RegionInfo.CurrentRegion.TwoLetterISORegionName;
                }
                catch (ArgumentException)
                {
                    return "US";
                }
            }
        }

        /// <summary>The device owner's account name.</summary>
        public static string Account { get { return Environment.UserName; } }

        /// <summary>No SIM card here: an empty mobile country code.</summary>
        public static string MobileCountryCode { get { return ""; } }

        public static string StoreUrl = "market://details?id=com.game.aircombat";
    }
}
