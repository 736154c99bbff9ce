using UnityEngine;

/// <summary>
/// Where the game's objects find one another: the slots that objects set on themselves, the
/// managers (SingletonGO2 / SingletonGO instances) and the tag tests.
/// </summary>
public static class TagMgr
{
    public static EffectMgr EffectMgr { get { return SingletonGO2<EffectMgr>.Instance; } }
    public static EtcMgr EtcMgr { get { return SingletonGO2<EtcMgr>.Instance; } }
    public static SpotMgr SpotMgr { get { return SingletonGO2<SpotMgr>.Instance; } }

    public static LoadingMgr LoadingMgr;
    public static PushNotificationAndroid pushAndroid;

    public static bool isBullet(string tag) { return tag == "BulletCtl"; }

    public static bool isAirplane(string tag) { return tag == "AirplaneCtl"; }

    public static bool isNPC(string tag) { return tag == "NPCCtl"; }

    public static bool isFence(string tag) { return tag == "Fence"; }

    public static bool isGround(string tag) { return tag == "Ground"; }

    public static bool isTerrain(string tag) { return tag == "Terrain"; }
}
