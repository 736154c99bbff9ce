using System.Linq;
using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// The result screen of a mission: shows the outcome and what the sortie earned, pays it (less the
/// ammunition spent), records the mission and saves.
/// </summary>
public class Landing : MonoBehaviour
{
	/// <summary>Missions to an episode; clearing the last one clears the episode.</summary>
	public const int EPISODE_MISSION_CNT = 5;

	public static bool isComplete;

	public UILabel result;
	public UILabel gold;
	public UILabel mmoney;
	public UILabel bp;
	public UILabel cost;

	public void SetLanding()
	{
		if (PhotonMgr.isDogFight)
		{
			// A dogfight ends on the clock: the higher score wins.
			int mine = PhotonNetwork.player.GetScore();
			result.text = TableMgr.Text_UIGetText(PhotonNetwork.playerList.All(p => p.GetScore() <= mine) ? 188 : 189);
			bp.text = mine.ToString("n0");
			return;
		}

		Constant c = Constant.Instance;
		int missionIdx = EpisodeCtl.CurrentMissionIdx();
		int earnGold = TagMgr.DropItemMgr.gold;
		int earnM = TagMgr.DropItemMgr.Mmoney;
		int earnBP = TagMgr.DropItemMgr.BP + TagMgr.NPCMgr.DScore;
		int spent = TagMgr.AirplaneCtl.GetCost();

		result.text = TableMgr.Text_UIGetText(isComplete ? 186 : 187);
		gold.text = earnGold.ToString("n0");
		mmoney.text = earnM.ToString("n0");
		bp.text = earnBP.ToString("n0");
		cost.text = spent.ToString("n0");

		c.UpdateUser(c.userBP + earnBP, c.userM + earnM, Mathf.Max(0, c.userGold + earnGold - spent));

		TableMgr.LastSelMission = missionIdx;
		TableMgr.LastMissionSuccess = isComplete;
		int episode = missionIdx / EPISODE_MISSION_CNT;
		if (isComplete && missionIdx % EPISODE_MISSION_CNT == EPISODE_MISSION_CNT - 1 && episode <= (int)Constant.CODE_SAVEDATA.SAVEDATA_EPISODE_3)
		{
			int[] saveData = c.userGroup == 2 ? c.saveData2 : c.saveData1;
			saveData[(int)Constant.CODE_SAVEDATA.SAVEDATA_EPISODE_1 + episode] = 1;
		}

		// A cleared mission counts for quest 7, a flown one for daily quest slot 2.
		if (isComplete)
			c.UpdateQuestNow(7, 1);
		c.UpdateDailyQuestNow(2, 1);

		GooglePlayCtl.CheckGoogleAchievement();

		c.UpdateCloud();
		TableMgr.SaveForEncrypt(true);
	}
}
