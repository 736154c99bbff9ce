using System.Linq;
using System.Reflection;
using AssemblyCSharp;
using com.shephertz.app42.paas.sdk.csharp;
using UnityEngine;
using Xunit;

public class StartupTests
{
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
        Constant.Instance.UpdateUser(10, 20, 4321);
        TableMgr.SaveForEncrypt(true);

        TestGame.Start(dir);
        LogoUIMgr logo = (LogoUIMgr)GameHost.Get("LogoUIMgr");
        TestGame.ToLobby();

        Assert.Equal("MainUIScene", Application.loadedLevelName);
        var authenticate = (UserResponseAuthenticate)typeof(LogoUIMgr).GetField("callBackAuthenticate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(logo);
        Assert.Equal(Constant.STATUS_SUCCESS, authenticate.getAttErrorCode());
        Assert.Equal(4321, Constant.Instance.userGold);
        Assert.Single(StoredDocuments());
        Assert.Contains("\"userGold\":4321", StoredDocuments()[0]);
    }

    [Fact]
    public void OfflineGoesStraightToTheLobby()
    {
        TestGame.Start(TestGame.NewSaveDir());
        EngineHost.Reachability = NetworkReachability.NotReachable;
        TestGame.ToLobby();

        Assert.Equal("MainUIScene", Application.loadedLevelName);
        Assert.Equal(0, Constant.Instance.CreateDB);
        Assert.Empty(StoredDocuments());
    }
}
