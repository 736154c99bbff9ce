// Stand-in for the Android side of the push-notification plug-in (the device's own answers): the
// country, account and mobile country code are read from this machine; the store link opens
// through Application.OpenURL.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        /// <summary>The device's country, two letters: the machine's region, else the one its LANG
        /// names ("en_US.UTF-8"), else "US".</summary>
        public static string Country
        {
            get
            {
                string region = RegionInfo.CurrentRegion.TwoLetterISORegionName;
                if (region != "IV") return region;
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                int at = lang.IndexOf('_');
                return at >= 0 && lang.Length >= at + 3 ? lang.Substring(at + 1, 2).ToUpperInvariant() : "US";
            }
        }

        /// <summary>The device owner's account name.</summary>
        public static string Account { get { return Environment.UserName; } }

        /// <summary>No SIM card here: an empty mobile country code.</summary>
        public static string MobileCountryCode { get { return ""; } }

        public static string StoreUrl = "market://details?id=com.game.aircombat";
    }
}
