/*
 * Tests startup paths: a new device, a returning user, an offline start, and the notice popups.
 * Each test reaches the lobby through TestGame. Cloud records are inspected by looking for the
 * user name in the stored user collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AssemblyCSharp;
using com.shephertz.app42.paas.sdk.csharp;
using UnityEngine;
using Xunit;

public class StartupTests
{
    /// <summary>
    /// Keeps only the documents that contain the quoted user name, so Assert.Single means exactly
    /// one record for this user.
    /// </summary>
    static string[] StoredDocuments()
    {
        Constant c = Constant.Instance;
        return App42Cloud.Documents(c.dbName, c.USER_COLLECTION).Where(d => d.Contains("\"" + c.userName + "\"")).ToArray();
    }

    [Fact]
    public void NewDeviceIsCreatedAndReachesTheLobby()
    {
        TestGame.Start(TestGame.NewSaveDir());
        TestGame.ToLobby();

        Assert.Equal("MainUIScene", Application.loadedLevelName);
        // A new device is expected to report CreateDB as 1, while the offline start expects 0.
        Assert.Equal(1, Constant.Instance.CreateDB);
        Assert.Single(StoredDocuments());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void KnownUserKeepsItsDataOnTheNextStart()
    {
        string dir = TestGame.NewSaveDir();
        TestGame.Start(dir);
        TestGame.ToLobby();
        // Gold is set to 4321 before the restart, so the second start can be checked for reading
        // it back.
        Constant.Instance.UpdateUser(10, 20, 4321);
        TableMgr.SaveForEncrypt(true);

        TestGame.Start(dir);
        // The logo manager is taken before ToLobby, so its private callBackAuthenticate field can
        // still be read by reflection afterwards.
        LogoUIMgr logo = (LogoUIMgr)GameHost.Get("LogoUIMgr");
        TestGame.ToLobby();

        Assert.Equal("MainUIScene", Application.loadedLevelName);
        var authenticate = (UserResponseAuthenticate)typeof(LogoUIMgr).GetField("callBackAuthenticate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(logo);
        Assert.Equal(Constant.STATUS_SUCCESS, authenticate.getAttErrorCode());
        Assert.Equal(4321, Constant.Instance.userGold);
        Assert.Single(StoredDocuments());
        // The cloud record itself must hold the updated gold, not only the in-memory value.
        Assert.Contains("\"userGold\":4321", StoredDocuments()[0]);
    }

    [Fact]
    public void OfflineGoesStraightToTheLobby()
    {
        TestGame.Start(TestGame.NewSaveDir());
        // Reachability is switched off after Start but before the logo flow, so the flow sees no
        // network.
        EngineHost.Reachability = NetworkReachability.NotReachable;
        TestGame.ToLobby();

        Assert.Equal("MainUIScene", Application.loadedLevelName);
        Assert.Equal(0, Constant.Instance.CreateDB);
        Assert.Empty(StoredDocuments());
    }

    [Fact]
    public void EachNoticeShowsItsOwnImageAndTheNoticesShowAgainOnRequest()
    {
        string dir = TestGame.NewSaveDir();
        TestGame.Start(dir);
        TestGame.ToLobby();
        string png = "file://" + Path.Combine(AppContext.BaseDirectory, "hostfiles", "notice.png");
        string list = Path.Combine(dir, "two.json");
        // Two notices: the first has an image path to a file that doesn't exist in the save
        // folder, and the second uses the bundled png.
        File.WriteAllText(list, "{\"Notice\":[{\"Name\":\"Lost\",\"ImageUrl\":\"file://" + dir + "/none.png\",\"BannerUrl\":\"" + png + "\",\"LinkUrl\":\"\"}," +
            "{\"Name\":\"Found\",\"ImageUrl\":\"" + png + "\",\"BannerUrl\":\"" + png + "\",\"LinkUrl\":\"\"}]}");
        NoticeMgr notice = NoticeMgr.Instance;
        notice._Url = "file://" + list;
        notice.GetNoticeList();

        // Ten frames give the notice list time to load before the popup opens.
        TestGame.Run("frames 10", "call MainUIMgr.Main_GoNotice", "frames 1");
        // The first notice's image fails, so it has no texture. Closing it moves to the second,
        // which does, and closing again hides the popup.
        Assert.Null(notice._Texture.mainTexture);
        TestGame.Run("call NoticeMgr.Click_Close", "frames 1");
        Assert.NotNull(notice._Texture.mainTexture);
        TestGame.Run("call NoticeMgr.Click_Close", "frames 1");
        Assert.False(notice._Visible[0].activeSelf);
        TestGame.Run("call MainUIMgr.Main_GoNotice", "frames 1");
        Assert.True(notice._Visible[0].activeSelf);
    }
}
