/*
 * Caches three leaderboards (all, nation and country) as JSON, plus the player's own entry in
 * each. Every update is saved to PlayerPrefs, so the constructor can restore the data on the next
 * run. Each board has a request gate: SetWaiting marks a request in flight, SetReqTime clears that
 * flag and sets the next allowed time to the next day, and CanReq is true only when nothing is
 * pending and that time has been reached. The Show methods write the cached data into the ranking
 * UI controllers reached through TagMgr.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine;
using AssemblyCSharp;

public class RankManager : Singleton<RankManager>
{
    #region RankData

    /// <summary>
    /// Earliest TimeStemp value at which each board may be requested again. Each starts at 0 and is
    /// restored from PlayerPrefs only when that board's JSON is cached.
    /// </summary>
    private int canReqTimeAllRank = 0;
    private int canReqTimeNationRank = 0;
    private int canReqTimeContryRank = 0;

    /// <summary>
    /// Kept only in memory and never saved, so a request still pending at shutdown is not
    /// remembered on restart.
    /// </summary>
    private bool isWaitingReqAllRank = false;
    private bool isWaitingReqNationRank = false;
    private bool isWaitingReqContryRank = false;
    
    /// <summary>
    /// Parsed board data. It stays null until a board is restored or received, and the Show methods
    /// check for that before reading.
    /// </summary>
    public JSONObject AllRank;
    public JSONObject NationRank;
    public JSONObject ContryRank;

    public class RankData
    {
        public string Rank;
        public string Value;
        public string UserName;
    }

    /// <summary>
    /// Rank and Value hold ready-to-display strings, and UserName is filled only for the nation
    /// entry.
    /// </summary>
    public RankData MyRank = new RankData();
    public RankData NationMyRank = new RankData();
    public RankData ContryMyRank = new RankData();

    #endregion

    public RankManager()
    {
        // The timer and own-rank values load only when the board key exists, so a saved timer
        // without a saved board stays at 0.
        if (PlayerPrefs.HasKey("AllRank"))
        {
            AllRank = new JSONObject(PlayerPrefs.GetString("AllRank"));
            canReqTimeAllRank = PlayerPrefs.GetInt("canReqTimeAllRank");

            MyRank.Rank = PlayerPrefs.GetString("MyRank");
            MyRank.Value = PlayerPrefs.GetString("MyRankScore");
        }

        if (PlayerPrefs.HasKey("NationRank"))
        {
            NationRank = new JSONObject(PlayerPrefs.GetString("NationRank"));
            canReqTimeNationRank = PlayerPrefs.GetInt("canReqTimeNationRank");

            NationMyRank.Rank = PlayerPrefs.GetString("NationMyRank");
            NationMyRank.Value = PlayerPrefs.GetString("NationMyRankScore");
            NationMyRank.UserName = PlayerPrefs.GetString("NationMyRankUserName");
        }

        if (PlayerPrefs.HasKey("ContryRank"))
        {
            ContryRank = new JSONObject(PlayerPrefs.GetString("ContryRank"));
            canReqTimeContryRank = PlayerPrefs.GetInt("canReqTimeContryRank");

            ContryMyRank.Rank = PlayerPrefs.GetString("ContryMyRank");
            ContryMyRank.Value = PlayerPrefs.GetString("ContryMyRankScore");
        }
    }

    /// <summary>
    /// Each board setter replaces the parsed board and saves the raw string at once, so the
    /// constructor can reload it on the next run.
    /// </summary>
    public void SetAllRank(string data)
    {
        AllRank = new JSONObject(data);

        PlayerPrefs.SetString("AllRank", data);
        PlayerPrefs.Save();
    }

    public void SetNationRank(string data)
    {
        NationRank = new JSONObject(data);

        PlayerPrefs.SetString("NationRank", data);
        PlayerPrefs.Save();
    }

    public void SetContryRank(string data)
    {
        ContryRank = new JSONObject(data);

        PlayerPrefs.SetString("ContryRank", data);
        PlayerPrefs.Save();
    }


    public void SetMyRank(Game.Score data)
    {
        MyRank.Rank = data.GetRank();
        // Formatted with n0, so a score of 1234567.8 becomes 1,234,568 in a comma-grouping
        // culture, and that display string is what gets saved.
        MyRank.Value = data.GetValue().ToString("n0");

        PlayerPrefs.SetString("MyRank", MyRank.Rank);
        PlayerPrefs.SetString("MyRankScore", MyRank.Value);
        PlayerPrefs.Save();
    }

    public void SetNationMyRank(Game.Score data)
    {
        NationMyRank.Rank = data.GetRank();
        NationMyRank.Value = data.GetValue().ToString("n0");
        NationMyRank.UserName = data.GetUserName();

        PlayerPrefs.SetString("NationMyRank", NationMyRank.Rank);
        PlayerPrefs.SetString("NationMyRankScore", NationMyRank.Value);
        PlayerPrefs.SetString("NationMyRankUserName", NationMyRank.UserName);
        PlayerPrefs.Save();
    }

    public void SetContryMyRank(Game.Score data)
    {
        ContryMyRank.Rank = data.GetRank();
        ContryMyRank.Value = data.GetValue().ToString("n0");

        PlayerPrefs.SetString("ContryMyRank", ContryMyRank.Rank);
        PlayerPrefs.SetString("ContryMyRankScore", ContryMyRank.Value);
        PlayerPrefs.Save();
    }

    #region CanUSER
    public bool CanReqAllRank
    {
        get
        {
            if (isWaitingReqAllRank) return false;
            // Blocked while a request is pending or before the stored time; a timestamp equal to
            // the stored time is allowed.
            if (canReqTimeAllRank > TimeStemp.GetTimeStemp()) return false;
            return true;
        }
    }

    public bool CanReqNationRank
    {
        get
        {
            if (isWaitingReqNationRank) return false;
            if (canReqTimeNationRank > TimeStemp.GetTimeStemp()) return false;
            return true;
        }
    }

    public bool CanReqContryRank
    {
        get
        {
            if (isWaitingReqContryRank) return false;
            if (canReqTimeContryRank > TimeStemp.GetTimeStemp()) return false;
            return true;
        }
    }

    /// <summary>
    /// Called before sending a request so that the matching CanReq property rejects duplicates
    /// until SetReqTime runs.
    /// </summary>
    public void SetWaitingAllRank()
    {
        isWaitingReqAllRank = true;
    }

    public void SetWaitingNationRank()
    {
        isWaitingReqNationRank = true;
    }

    public void SetWaitingContryRank()
    {
        isWaitingReqContryRank = true;
    }

    public void SetReqTimeAllRank()
    {
        // Clears the pending flag and moves the next allowed request to the next day, saving it so
        // the limit holds across restarts.
        canReqTimeAllRank = TimeStemp.GetNextDay();
        isWaitingReqAllRank = false;

        PlayerPrefs.SetInt("canReqTimeAllRank", canReqTimeAllRank);
        PlayerPrefs.Save();
    }

    public void SetReqTimeNationRank()
    {
        canReqTimeNationRank = TimeStemp.GetNextDay();
        isWaitingReqNationRank = false;

        PlayerPrefs.SetInt("canReqTimeNationRank", canReqTimeNationRank);
        PlayerPrefs.Save();
    }

    public void SetReqTimeContryRank()
    {
        canReqTimeContryRank = TimeStemp.GetNextDay();
        isWaitingReqContryRank = false;

        PlayerPrefs.SetInt("canReqTimeContryRank", canReqTimeContryRank);
        PlayerPrefs.Save();
    }

    #endregion

    public void ShowAllRank()
    {
        if (AllRank != null)
        {
            // The board JSON holds a CNT count and index-suffixed fields, all as strings. With CNT
            // of 3, the loop reads nick0 to nick2, Lan0 to Lan2 and score0 to score2 and fills
            // rows showing ranks 1 to 3. CNT must not exceed the number of UI rows.
            int cnt = int.Parse(AllRank.GetField("CNT").str);
            for (int i = 0; i < cnt; i++)
            {
                string nick = AllRank.GetField("nick" + i).str;                
                string nation = AllRank.GetField("Lan" + i).str;                
                double score = double.Parse(AllRank.GetField("score" + i).str);

                TagMgr.RankingCtl.rankOnClick[i].SetText(i + 1, score, nick, nation);
            }
        }
    }

    public void ShowNationRank()
    {
        if (NationRank != null)
        {
            int cnt = int.Parse(NationRank.GetField("CNT").str);
            for (int i = 0; i < cnt; i++)
            {                
                string nation = NationRank.GetField("Lan" + i).str;                
                double score = double.Parse(NationRank.GetField("score" + i).str);

                // The first three entries fill the top-three widgets: a flag sprite named by the
                // nation value, plus name and score. Later entries use rankOnClick shifted down by
                // three, so entry 5 fills row 2 and shows rank 6.
                if (i == 0)
                {
                    TagMgr.RankingNationCtl.nation[i].spriteName = nation;
                    TagMgr.RankingNationCtl.name[i].text = nation;
                    TagMgr.RankingNationCtl.score[i].text = score.ToString("n0");
                }
                else if (i == 1)
                {
                    TagMgr.RankingNationCtl.nation[i].spriteName = nation;
                    TagMgr.RankingNationCtl.name[i].text = nation;
                    TagMgr.RankingNationCtl.score[i].text = score.ToString("n0");
                }
                else if (i == 2)
                {
                    TagMgr.RankingNationCtl.nation[i].spriteName = nation;
                    TagMgr.RankingNationCtl.name[i].text = nation;
                    TagMgr.RankingNationCtl.score[i].text = score.ToString("n0");
                }
                else
                {                    
                    TagMgr.RankingNationCtl.rankOnClick[i -3].SetText(nation, score, i + 1);
                }
            }
        }
    }

    public void ShowContryRank()
    {
        if (ContryRank != null)
        {
            int cnt = int.Parse(ContryRank.GetField("CNT").str);
            for (int i = 0; i < cnt; i++)
            {
                string nick = ContryRank.GetField("nick" + i).str;
                double score = double.Parse(ContryRank.GetField("score" + i).str);

                // Every country row shows the current user's language code, because this board
                // stores no nation per entry.
                TagMgr.RankingNationMyCtl.rankOnClick[i].SetText(i + 1, score, nick, Constant.Instance.userLan);
            }
        }
    }

    public void ShowMyRank()
    {
        if (MyRank != null)
        {
            TagMgr.RankingCtl.myRank.text = MyRank.Rank;
            TagMgr.RankingCtl.myScore.text = MyRank.Value;
            // The all-board panel shows the locally stored nickname, not a name taken from the
            // score data.
            TagMgr.RankingCtl.myNickName.text = Constant.Instance.userNick;
        }
    }

    public void ShowNationMyRank()
    {
        if (NationMyRank != null)
        {
            // Each nation label is null-checked on its own, so a missing label is skipped while
            // the others are still filled.
            if (TagMgr.RankingNationCtl.myRank != null)
            {
                TagMgr.RankingNationCtl.myRank.text = NationMyRank.Rank;
            }

            if (TagMgr.RankingNationCtl.myScore != null)
            {
                TagMgr.RankingNationCtl.myScore.text = NationMyRank.Value;
            }

            if (TagMgr.RankingNationCtl.myNickName != null)
            {
                TagMgr.RankingNationCtl.myNickName.text = NationMyRank.UserName;
            }
        }
    }

    public void ShowContryMyRank()
    {
        if (ContryMyRank != null)
        {
            TagMgr.RankingNationMyCtl.myRank.text = ContryMyRank.Rank;
            TagMgr.RankingNationMyCtl.myScore.text = ContryMyRank.Value;
            // As on the all-board panel, the nickname comes from local settings rather than from
            // the saved rank.
            TagMgr.RankingNationMyCtl.myNickName.text = Constant.Instance.userNick;
        }
    }
}
