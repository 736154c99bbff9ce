/*
 * Gives game code one static place to reach shared objects. Ten properties look up a singleton
 * instance on each read. The remaining fields hold whatever reference was last assigned to them
 * and are null until then. Six tag tests each compare a tag string against one fixed name.
 */
using UnityEngine;

/// <summary>
/// Where the game's objects find one another: the slots that objects set on themselves, the
/// managers (SingletonGO2 / SingletonGO instances) and the tag tests.
/// </summary>
public static class TagMgr
{
    /// <summary>
    /// Each property reads SingletonGO2&lt;T&gt;.Instance on every access instead of storing it, so
    /// callers always get what that getter returns at the moment of the call.
    /// </summary>
    public static NPCMgr NPCMgr { get { return SingletonGO2<NPCMgr>.Instance; } }
    public static EffectMgr EffectMgr { get { return SingletonGO2<EffectMgr>.Instance; } }
    public static EtcMgr EtcMgr { get { return SingletonGO2<EtcMgr>.Instance; } }
    public static BulletMgr BulletMgr { get { return SingletonGO2<BulletMgr>.Instance; } }
    public static AirplaneMgr AirplaneMgr { get { return SingletonGO2<AirplaneMgr>.Instance; } }
    public static DropItemMgr DropItemMgr { get { return SingletonGO2<DropItemMgr>.Instance; } }
    public static SpotMgr SpotMgr { get { return SingletonGO2<SpotMgr>.Instance; } }
    public static SoundMgr SoundMgr { get { return SingletonGO2<SoundMgr>.Instance; } }
    public static TerrainMgr TerrainMgr { get { return SingletonGO2<TerrainMgr>.Instance; } }
    /// <summary>
    /// Unlike the nine properties above, the sky box is reached through SingletonGO rather than
    /// SingletonGO2.
    /// </summary>
    public static SkyBoxMgr SkyBoxMgr { get { return SingletonGO<SkyBoxMgr>.Instance; } }

    /// <summary>
    /// These are plain fields with no checks: reading one before anything has assigned it gives
    /// null, and a later assignment silently replaces the earlier one.
    /// </summary>
    public static LogoUIMgr LogoUIMgr;
    public static LoadingMgr LoadingMgr;
    public static PushNotificationAndroid pushAndroid;
    public static MyGoogleIABEventListener MyGoogleIABEventListener;

    public static MainUIMgr MainUIMgr;
    public static MainPivot MainPivot;
    public static Item_Popup Item_Popup;
    public static Lab lab;
    public static Store Store;
    public static StoreCtl StoreCtl;
    public static StorePivot StorePivot;
    public static RankingCtl RankingCtl;
    public static RankingNationCtl RankingNationCtl;
    public static RankingNationMyCtl RankingNationMyCtl;

    public static GameMgr GameMgr;
    public static GameUIMgr GameUIMgr;
    public static PhotonMgr PhotonMgr;
    public static AirplaneCtl AirplaneCtl;
    public static CameraCtl CameraCtl;
    public static SpotCtl SpotCtl;
    public static TerrainCtl TerrainCtl;
    public static Map Map;
    public static MissionClear MissionClear;
    public static MissionTimer MissionTimer;
    public static TouchScreen TouchScreen;
    public static Pause Pause;
    public static Landing Landing;
    public static AimbarCtl AimbarCtl;
    public static AirPlaneHP AirPlaneHP;
    public static BtnBoosterUp BtnBoosterUp;
    public static BtnGun BtnGun;
    public static BtnAutoCannon BtnAutoCannon;
    public static BtnMissile BtnMissile;
    public static BtnBomb BtnBomb;
    public static BtnDummy BtnDummy;

    /// <summary>
    /// Each test is an exact, case-sensitive comparison with ==, so a null tag or one differing
    /// only in case gives false; for example, isBullet("bulletctl") is false.
    /// </summary>
    public static bool isBullet(string tag) { return tag == "BulletCtl"; }

    public static bool isAirplane(string tag) { return tag == "AirplaneCtl"; }

    public static bool isNPC(string tag) { return tag == "NPCCtl"; }

    public static bool isFence(string tag) { return tag == "Fence"; }

    public static bool isGround(string tag) { return tag == "Ground"; }

    public static bool isTerrain(string tag) { return tag == "Terrain"; }
}
