/*
 * Tests the ranking screen against the App42 scoreboard and the board cached in PlayerPrefs.
 * Scores are written straight to the service, and the numbers the screen shows are checked against
 * a fresh query. The cache test restarts in one save folder to see when the board is fetched
 * again.
 */
using System.Linq;
using AssemblyCSharp;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine;
using Xunit;

public class RankTests
{
    /// <summary>
    /// Callback that keeps the success response; on an exception, response stays null.
    /// </summary>
    class Reply : App42CallBack
    {
        public object response;
        public void OnSuccess(object r) { response = r; }
        public void OnException(System.Exception e) { }
    }

    /// <summary>
    /// Writes a score for the given user name, with a StorageResponseInsert callback on a new
    /// ServiceAPI.
    /// </summary>
    static void SaveScore(string board, string user, double score)
    {
        new ServiceAPI("", "").BuildScoreBoardService().SaveUserScore(board, user, score, new StorageResponseInsert());
    }

    [Fact]
    public void TheOwnLineShowsTheRankTheBoardComputed()
    {
        TestGame.Start(TestGame.NewSaveDir());
        TestGame.ToLobby();
        Constant c = Constant.Instance;
        c.UpdateUser(5000, c.userM, c.userGold);
        // The rival's 6000 beats the user's 5000, so at least one score ranks higher.
        SaveScore(c.rankWorld, "ace-" + c.userName, 6000);

        TestGame.Run("call MainUIMgr.Main_GoRanking", "frames 2");
        Reply board = new Reply();
        new ServiceAPI("", "").BuildScoreBoardService().GetTopNRankers(c.rankWorld, 100000, board);
        // The expected rank is the count of scores strictly above 5000, plus one. If one score is
        // higher, the label should read "2".
        int higher = ((Game)board.response).GetScoreList().Count(s => s.GetValue() > 5000);
        Assert.Equal((higher + 1).ToString(), TagMgr.RankingCtl.myRank.text);
        Assert.True(higher >= 1);
        Assert.Equal(5000.ToString("n0"), TagMgr.RankingCtl.myScore.text);
        Assert.Equal(c.userNick, TagMgr.RankingCtl.myNickName.text);
    }

    [Fact]
    public void ABoardIsServedFromTheCacheUntilTheNextDay()
    {
        string dir = TestGame.NewSaveDir();
        TestGame.Start(dir);
        TestGame.ToLobby();
        TestGame.Run("call MainUIMgr.Main_GoRanking", "frames 2");
        string first = PlayerPrefs.GetString("AllRank");
        Assert.False(Singleton<RankManager>.Instance.CanReqAllRank);

        // A huge score is saved after the board was cached. Because the restart reuses the folder,
        // the cached board should still show, without that user at the top.
        SaveScore(Constant.Instance.rankWorld, "late-" + Constant.Instance.userName, 1e9);
        TestGame.Start(dir);
        TestGame.ToLobby();
        TestGame.Run("call MainUIMgr.Main_GoRanking", "frames 2");
        Assert.Equal(first, PlayerPrefs.GetString("AllRank"));
        Assert.NotEqual("late-" + Constant.Instance.userName, TagMgr.RankingCtl.rankOnClick[0].nick.text);

        // With the current timestamp written under canReqTimeAllRank, the next opening is expected
        // to fetch again and replace the stored AllRank.
        PlayerPrefs.SetInt("canReqTimeAllRank", TimeStemp.GetTimeStemp());
        TestGame.Start(dir);
        TestGame.ToLobby();
        TestGame.Run("call MainUIMgr.Main_GoRanking", "frames 2");
        Assert.NotEqual(first, PlayerPrefs.GetString("AllRank"));
    }
}
