/*
 * Checks lobby behavior across runs of the game: the fighter carousel in MainPivot, options kept
 * in the save directory, rewarded ads and popup text. Each test starts TestGame on a save
 * directory and enters the lobby; the option test starts twice on the same directory to read back
 * what the first run wrote.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void BrowsingVisitsOnlyTheOwnedFightersOfTheGroup()
    {
        string dir = TestGame.NewSaveDir();
        TestGame.Start(dir);
        TestGame.ToLobby();
        // Fighters 2 and 8 become owned and ReSet rebuilds the carousel so it includes them.
        Constant.Instance.UdateUserAir(2, true);
        Constant.Instance.UdateUserAir(8, true);
        TestGame.Run("call MainPivot.ReSet", "frames 2");

        TestGame.Run("call MainPivot.SetRight", "call MainPivot.SetRight", "call MainPivot.SetRight");
        // Three steps right must stop on fighter 2, so fighter 8, though owned, is not reached;
        // one step left must then land on fighter 1.
        Assert.Equal(2, MainPivot.selectIdx);
        TestGame.Run("call MainPivot.SetLeft", "frames 3");
        Assert.Equal(1, MainPivot.selectIdx);
        Assert.Equal(TableMgr.fighter[1].Model, ((plane_popup)GameHost.Get("plane_popup")).name.text);
    }

    [Fact]
    public void AnOptionSetInOneRunIsReadInTheNext()
    {
        string dir = TestGame.NewSaveDir();
        TestGame.Start(dir);
        TestGame.ToLobby();
        int bgm = TableMgr.bgm;
        TestGame.Run("call MainUIMgr.Main_GoOption", "frames 1", "call Option.BGM", "call Option.Back");
        // The in-memory value is put back, so after the restart a toggled bgm can come only from
        // the save: 0 saved as 1 must read as 1.
        TableMgr.bgm = bgm;

        TestGame.Start(dir);
        TestGame.ToLobby();
        Assert.Equal(bgm == 0 ? 1 : 0, TableMgr.bgm);
    }

    [Fact]
    public void AWatchedAdPaysOnceAndASkippedOneNothing()
    {
        TestGame.Start(TestGame.NewSaveDir());
        TestGame.ToLobby();
        int gold = Constant.Instance.userGold;

        TestGame.Run("call MainUIMgr.Main_GoUnityAD", "frames 3");
        Assert.Equal(gold + MainUIMgr.AD_REWARD_GOLD, Constant.Instance.userGold);
        // Calling ADResult a second time directly must not pay the reward again.
        TagMgr.MainUIMgr.ADResult(true);
        Assert.Equal(gold + MainUIMgr.AD_REWARD_GOLD, Constant.Instance.userGold);

        Advertisement.nextResult = ShowResult.Skipped;
        TestGame.Run("call MainUIMgr.Main_GoUnityAD", "frames 3");
        // The stub's next result goes back to Finished so later ads in this test are watched.
        Advertisement.nextResult = ShowResult.Finished;
        Assert.Equal(gold + MainUIMgr.AD_REWARD_GOLD, Constant.Instance.userGold);

        // A run shows three ads at most; the lobby waits for no fourth.
        TestGame.Run("call MainUIMgr.Main_GoUnityAD", "frames 3", "call MainUIMgr.Main_GoUnityAD", "frames 3");
        // Four ads are asked for in all: the first and third pay, the second was skipped, and the
        // fourth is not shown, so the total is two rewards.
        Assert.Equal(gold + 2 * MainUIMgr.AD_REWARD_GOLD, Constant.Instance.userGold);
        Assert.Empty(TagMgr.MainUIMgr.waitPopup);
        Assert.Equal(WaitPopup.STATE.None, WaitPopup.state);
    }

    [Fact]
    public void TheCarouselKeepsItsCursorOnItsFightersAndAPopupShowsItsTextAsWritten()
    {
        TestGame.Start(TestGame.NewSaveDir());
        TestGame.ToLobby();
        TestGame.Run("call MainPivot.SetRight", "frames 1");
        Constant.Instance.UdateUserAir(MainPivot.selectIdx, false);
        TestGame.Run("call MainPivot.ReSet", "frames 2");
        // Once the selected fighter is no longer owned, ReSet must bring the cursor back to 0.
        Assert.Equal(0, TagMgr.MainPivot.pivotCur);

        Constant.Instance.userGroup = 2;
        TestGame.Run("call MainPivot.ReSet", "frames 2");
        TagMgr.MainPivot.SetRight();
        TagMgr.MainPivot.SetLeft();
        // In group 2, moving right and then left must log no error that names MainPivot.
        Assert.DoesNotContain(EngineHost.Errors, e => e.Contains("MainPivot"));

        TagMgr.MainUIMgr.CreatePopup(25);
        Assert.Equal(TableMgr.Text_MessageGetText(25), ((Popup)GameHost.Get("Popup")).text.text);
    }
}
