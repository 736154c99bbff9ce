using System;
using System.IO;
using System.Reflection;
using AssemblyCSharp;

/// <summary>Starts the game as the host does, in a save folder of the test's own.</summary>
static class TestGame
{
    public static string NewSaveDir() { return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")); }

    /// <summary>A new start of the program: fresh user data in memory, the lobby on its main
    /// screen, no network session, the saves of the folder.</summary>
    public static void Start(string saveDir)
    {
        Constant.Instance.Clear();
        MainUIMgr.SetState(MainUIMgr.STATE.Main);
        MainPivot.selectIdx = 0;
        WaitPopup.state = WaitPopup.STATE.None;
        PhotonNetwork.Disconnect();
        PhotonMgr.isDogFight = false;
        PhotonNetwork.offlineMode = false;
        PhotonNetwork.player = new PhotonPlayer(true, 1);
        typeof(UnityADMgr).GetField("cnt", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        GameHost.Start(saveDir);
        Singleton<RankManager>.Instance.Clear();
    }

    public static void Run(params string[] commands)
    {
        foreach (string c in commands) GameHost.Execute(c);
    }

    /// <summary>A new start, through the lobby into a mission and its sortie.</summary>
    public static void Sortie(int slot)
    {
        Start(NewSaveDir());
        ToLobby();
        ToSortie(slot);
    }

    /// <summary>From the lobby into a mission, through its countdown to the sortie.</summary>
    public static void ToSortie(int slot)
    {
        Run("call MainUIMgr.Main_GoMission " + slot, "seconds 3", "call TouchScreen.TouchScreen_CountStart", "seconds 2");
    }

    /// <summary>From the logo through the terms to the lobby.</summary>
    public static void ToLobby()
    {
        Run("frames 5", "call LogoUIMgr.AgreedNext", "seconds 5");
    }
}
