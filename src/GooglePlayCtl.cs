/*
 * Connects the game to Google Play Games through Unity's Social API for sign-in, a world-ranking
 * leaderboard and achievements. Start signs in silently when the PlayerPrefs key "authenticated"
 * holds 1, which is written only after a sign-in started from one of the three button handlers
 * succeeds. Each handler first calls Constant.Instance.CheckConnect and then reads isConnect: when
 * offline it only opens the connection-failure popup, when signed out it only starts sign-in, and
 * otherwise it acts. The static isOnOff flag, shared by all handlers, decides whether the
 * leaderboard and achievement buttons are shown. The static CheckGoogleAchievement does nothing
 * while signed out; otherwise it reports the current userBP score and every achievement threshold
 * the Constant and NPCMgr counters have reached.
 */
using UnityEngine;
using AssemblyCSharp;

public class GooglePlayCtl : MonoBehaviour {
	/// <summary>
	/// GooglePlayBtn flips this flag when signed in; the leaderboard and achievement sign-in
	/// callbacks set it to true but do not call SetActive, so the buttons only change on the next
	/// GooglePlayBtn press.
	/// </summary>
	public static bool isOnOff = false;
	public GameObject googlePlayBtn;
	/// <summary>
	/// GooglePlayBtn shows or hides this and googleAchievementBtn together, following isOnOff.
	/// </summary>
	public GameObject googleLeaderboardBtn;
	public GameObject googleAchievementBtn;

	/// <summary>
	/// Achievement IDs passed to Social.ReportProgress in CheckGoogleAchievement; each must match
	/// an achievement ID registered for the game on Google Play Games.
	/// </summary>
	public const string achievement_star_points_50000 = "YOUR_ACHIEVEMENT_ID_STAR_POINTS_50000";
	public const string achievement_star_points_5000 = "YOUR_ACHIEVEMENT_ID_STAR_POINTS_5000";
	public const string achievement_planes_destroy__commonness = "YOUR_ACHIEVEMENT_ID_PLANES_DESTROY_COMMONNESS";
	public const string achievement_star_points_100000 = "YOUR_ACHIEVEMENT_ID_STAR_POINTS_100000";
	public const string achievement_planes_destroy__fresher = "YOUR_ACHIEVEMENT_ID_PLANES_DESTROY_FRESHER";

	private static string achievement_episode_1_clear = "YOUR_ACHIEVEMENT_ID_EPISODE_1_CLEAR";
	private static string achievement_episode_2_clear = "YOUR_ACHIEVEMENT_ID_EPISODE_2_CLEAR";
	private static string achievement_episode_3_clear = "YOUR_ACHIEVEMENT_ID_EPISODE_3_CLEAR";
	/// <summary>
	/// The kill-count achievements come in six tiers per counter (fresher, commonness, practiced,
	/// expert, artisan, master), reached at 50, 300, 500, 1000, 5000 and 10000.
	/// </summary>
	private static string achievement_infantry_bonus__fresher = "YOUR_ACHIEVEMENT_ID_INFANTRY_BONUS_FRESHER";
	private static string achievement_infantry_bonus__commonness = "YOUR_ACHIEVEMENT_ID_INFANTRY_BONUS_COMMONNESS";
	private static string achievement_infantry_bonus__practiced = "YOUR_ACHIEVEMENT_ID_INFANTRY_BONUS_PRACTICED";
	private static string achievement_infantry_bonus__expert = "YOUR_ACHIEVEMENT_ID_INFANTRY_BONUS_EXPERT";
	private static string achievement_infantry_bonus__artisan = "YOUR_ACHIEVEMENT_ID_INFANTRY_BONUS_ARTISAN";
	private static string achievement_infantry_bonus__master = "YOUR_ACHIEVEMENT_ID_INFANTRY_BONUS_MASTER";
	private static string achievement_planes_destroy__practiced = "YOUR_ACHIEVEMENT_ID_PLANES_DESTROY_PRACTICED";
	private static string achievement_planes_destroy__expert = "YOUR_ACHIEVEMENT_ID_PLANES_DESTROY_EXPERT";
	private static string achievement_planes_destroy__artisan = "YOUR_ACHIEVEMENT_ID_PLANES_DESTROY_ARTISAN";
	private static string achievement_planes_destroy__master = "YOUR_ACHIEVEMENT_ID_PLANES_DESTROY_MASTER";
	private static string achievement_tank_destroy__fresher = "YOUR_ACHIEVEMENT_ID_TANK_DESTROY_FRESHER";
	private static string achievement_tank_destroy__commonness = "YOUR_ACHIEVEMENT_ID_TANK_DESTROY_COMMONNESS";
	private static string achievement_tank_destroy__practiced = "YOUR_ACHIEVEMENT_ID_TANK_DESTROY_PRACTICED";
	private static string achievement_tank_destroy__expert = "YOUR_ACHIEVEMENT_ID_TANK_DESTROY_EXPERT";
	private static string achievement_tank_destroy__artisan = "YOUR_ACHIEVEMENT_ID_TANK_DESTROY_ARTISAN";
	private static string achievement_tank_destroy__master = "YOUR_ACHIEVEMENT_ID_TANK_DESTROY_MASTER";
	private static string achievement_building_destroy__fresher = "YOUR_ACHIEVEMENT_ID_BUILDING_DESTROY_FRESHER";
	private static string achievement_building_destroy__commonness = "YOUR_ACHIEVEMENT_ID_BUILDING_DESTROY_COMMONNESS";
	private static string achievement_building_destroy__practiced = "YOUR_ACHIEVEMENT_ID_BUILDING_DESTROY_PRACTICED";
	private static string achievement_building_destroy__expert = "YOUR_ACHIEVEMENT_ID_BUILDING_DESTROY_EXPERT";
	private static string achievement_building_destroy__artisan = "YOUR_ACHIEVEMENT_ID_BUILDING_DESTROY_ARTISAN";
	private static string achievement_building_destroy__master = "YOUR_ACHIEVEMENT_ID_BUILDING_DESTROY_MASTER";

	/// <summary>
	/// Receives Constant.Instance.userBP both when the leaderboard button opens the board and on
	/// every CheckGoogleAchievement call.
	/// </summary>
	public const string leaderboard_world_ranking = "YOUR_LEADERBOARD_ID_WORLD_RANKING";

	private void Awake ()
	{
	}

	private void Start ()
	{
		// GetInt returns 0 for a missing key, so a fresh install never tries the silent sign-in;
		// the shown code never resets the key to 0.
		int authenticated = PlayerPrefs.GetInt("authenticated");

		// The authenticated check stops a second sign-in when the component starts while already
		// signed in; the callback ignores the result, so a failed attempt leaves the key at 1 and
		// is retried on the next Start.
		if (authenticated == 1 && Social.localUser.authenticated == false) {
			Social.localUser.Authenticate(success =>
			{
			});
		}
	}

	//'""Basic Google PlayGames Service Control_____

	//'""구글 플레이
	public void GooglePlayBtn()
	{
		// Works as a sign-in button first: while signed out a press only starts authentication,
		// and once signed in each press toggles the leaderboard and achievement buttons.
		Constant.Instance.CheckConnect();
		if (Constant.Instance.isConnect)
		{
			if (Social.localUser.authenticated == false)
			{
				// This overload also passes an error message, which is ignored; on success the key
				// is saved at once so the next Start can sign in silently, but the buttons stay
				// hidden until the next press.
				Social.localUser.Authenticate((bool success, string errorMessage) =>
				{
					if (success)
					{
						PlayerPrefs.SetInt("authenticated", 1);
						PlayerPrefs.Save();
					}
				});
			}
			else
			{
				// Example: with isOnOff false, the first press while signed in shows both buttons,
				// and the second press hides them again.
				isOnOff = !isOnOff;

				googleLeaderboardBtn.SetActive (isOnOff);
				googleAchievementBtn.SetActive (isOnOff);
			}
		}
		else // 인터넷 끊김
		{
			// Offline: no sign-in is attempted, only the failure popup is created.
			TagMgr.MainUIMgr.CreatePopup((int)eCommonPopup.Connecting_Fail);
		}
	}

	//'""구글 리더보드
	public void GoogleLeaderboardBtn ()
	{
		Constant.Instance.CheckConnect();
		if (Constant.Instance.isConnect)
		{
			if (Social.localUser.authenticated == false)
			{
				// While signed out, a press only signs in and returns, so the leaderboard opens on
				// the following press.
				Social.localUser.Authenticate((bool success) => {
					if (success) {
						PlayerPrefs.SetInt("authenticated", 1);
						PlayerPrefs.Save();
						isOnOff = true;
					}
				});
				return;
			}
			if (Social.localUser.authenticated == true)
			{
				// The score is submitted first and the leaderboard is opened in the callback,
				// which runs whether or not the report succeeded; the cast throws
				// InvalidCastException if Social.Active is not a PlayGamesPlatform.
				Social.ReportScore(Constant.Instance.userBP, leaderboard_world_ranking, (bool success) => {
						((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI (leaderboard_world_ranking);
					});
			}
			else
			{
				Debug.Log ("GoogleLeaderboardBtn Not!");
			}
		}
		else // 인터넷 끊김
		{
			TagMgr.MainUIMgr.CreatePopup((int)eCommonPopup.Connecting_Fail);
		}
	}

	//'""구글 도전과제
	public void GoogleAchievementBtn ()
	{
		Constant.Instance.CheckConnect();
		if (Constant.Instance.isConnect)
		{
			if (Social.localUser.authenticated == false)
			{
				// Same sign-in-only path as the leaderboard button: this press ends after sign-in,
				// and the achievements open on the next press.
				Social.localUser.Authenticate((bool success) => {
					if (success) {
						PlayerPrefs.SetInt("authenticated", 1);
						PlayerPrefs.Save();
						isOnOff = true;
					}
				});
				return;
			}
			if (Social.localUser.authenticated == true)
			{
				// Opens the platform's built-in achievements screen; nothing is reported before it
				// opens.
				Social.ShowAchievementsUI();
			}
			else
			{
				Debug.Log ("GoogleAchievementBtn Not!");
			}
		}
		else // 인터넷 끊김
		{
			TagMgr.MainUIMgr.CreatePopup((int)eCommonPopup.Connecting_Fail);
		}
	}

	//'""Check Google Achievement
	public static void CheckGoogleAchievement ()
	{
		// While signed out the call returns with nothing sent and nothing queued. Otherwise every
		// reached threshold is reported again on each call, and the results are ignored.
		if (Social.localUser.authenticated == true)
		{
			Social.ReportScore(Constant.Instance.userBP, leaderboard_world_ranking, (bool success) => {
			});

			// An episode counts as cleared when either save slot, saveData1 or saveData2, holds 1
			// at that episode's index.
			if (Constant.Instance.saveData1[(int)Constant.CODE_SAVEDATA.SAVEDATA_EPISODE_1] == 1 || Constant.Instance.saveData2[(int)Constant.CODE_SAVEDATA.SAVEDATA_EPISODE_1] == 1)
				Social.ReportProgress(achievement_episode_1_clear, 100000f, (bool success) => {
				});
			
			if (Constant.Instance.saveData1[(int)Constant.CODE_SAVEDATA.SAVEDATA_EPISODE_2] == 1 || Constant.Instance.saveData2[(int)Constant.CODE_SAVEDATA.SAVEDATA_EPISODE_2] == 1)
				Social.ReportProgress(achievement_episode_2_clear, 100000f, (bool success) => {
				});
			
			if (Constant.Instance.saveData1[(int)Constant.CODE_SAVEDATA.SAVEDATA_EPISODE_3] == 1 || Constant.Instance.saveData2[(int)Constant.CODE_SAVEDATA.SAVEDATA_EPISODE_3] == 1)
				Social.ReportProgress(achievement_episode_3_clear, 100000f, (bool success) => {
				});
			
			// Each score threshold is tested on its own, and the progress value sent equals the
			// threshold. Example: a userBP of 60000 reports the 50000 and 5000 achievements but
			// not the 100000 one.
			if (Constant.Instance.userBP >= 100000)
				Social.ReportProgress(achievement_star_points_100000, 100000f, (bool success) => {
				});
			
			if (Constant.Instance.userBP >= 50000)
				Social.ReportProgress(achievement_star_points_50000, 50000f, (bool success) => {
				});

			if (Constant.Instance.userBP >= 5000)
				Social.ReportProgress(achievement_star_points_5000, 5000f, (bool success) => {
				});
			
			// The tiers are tested from highest to lowest but independently. Example: with
			// InfantryKilled = 600, the practiced, commonness and fresher achievements are
			// reported with 10000, 5000 and 2000, which differ from the counts tested.
			if (NPCMgr.InfantryKilled >= 10000)
				Social.ReportProgress(achievement_infantry_bonus__master, 100000.0f, (bool success) => {
				});

			if (NPCMgr.InfantryKilled >= 5000)
				Social.ReportProgress(achievement_infantry_bonus__artisan, 50000.0f, (bool success) => {
				});

			if (NPCMgr.InfantryKilled >= 1000)
				Social.ReportProgress(achievement_infantry_bonus__expert, 20000.0f, (bool success) => {
				});

			if (NPCMgr.InfantryKilled >= 500)
				Social.ReportProgress(achievement_infantry_bonus__practiced, 10000.0f, (bool success) => {
				});

			if (NPCMgr.InfantryKilled >= 300)
				Social.ReportProgress(achievement_infantry_bonus__commonness, 5000.0f, (bool success) => {
				});

			if (NPCMgr.InfantryKilled >= 50)
				Social.ReportProgress(achievement_infantry_bonus__fresher, 2000.0f, (bool success) => {
				});
			
			// Uses the same six thresholds and progress values as the infantry tiers, driven by
			// NPCMgr.AircraftsDestroyed.
			if (NPCMgr.AircraftsDestroyed >= 10000)
				Social.ReportProgress(achievement_planes_destroy__master, 100000.0f, (bool success) => {
				});

			if (NPCMgr.AircraftsDestroyed >= 5000)
				Social.ReportProgress(achievement_planes_destroy__artisan, 50000.0f, (bool success) => {
				});

			if (NPCMgr.AircraftsDestroyed >= 1000)
				Social.ReportProgress(achievement_planes_destroy__expert, 20000.0f, (bool success) => {
				});
			
			if (NPCMgr.AircraftsDestroyed >= 500)
				Social.ReportProgress(achievement_planes_destroy__practiced, 10000.0f, (bool success) => {
				});
			
			if (NPCMgr.AircraftsDestroyed >= 300)
				Social.ReportProgress(achievement_planes_destroy__commonness, 5000.0f, (bool success) => {
				});
			
			if (NPCMgr.AircraftsDestroyed >= 50)
				Social.ReportProgress(achievement_planes_destroy__fresher, 2000.0f, (bool success) => {
				});
			
			// Uses the same tier scheme, driven by NPCMgr.VehiclesDestroyed.
			if (NPCMgr.VehiclesDestroyed >= 10000)
				Social.ReportProgress(achievement_tank_destroy__master, 100000.0f, (bool success) => {
				});
			
			if (NPCMgr.VehiclesDestroyed >= 5000)
				Social.ReportProgress(achievement_tank_destroy__artisan, 50000.0f, (bool success) => {
				});
			
			if (NPCMgr.VehiclesDestroyed >= 1000)
				Social.ReportProgress(achievement_tank_destroy__expert, 20000.0f, (bool success) => {
				});
			
			if (NPCMgr.VehiclesDestroyed >= 500)
				Social.ReportProgress(achievement_tank_destroy__practiced, 10000.0f, (bool success) => {
				});
			
			if (NPCMgr.VehiclesDestroyed >= 300)
				Social.ReportProgress(achievement_tank_destroy__commonness, 5000.0f, (bool success) => {
				});
			
			if (NPCMgr.VehiclesDestroyed >= 50)
				Social.ReportProgress(achievement_tank_destroy__fresher, 2000.0f, (bool success) => {
				});
			
			// Uses the same tier scheme, driven by NPCMgr.BuildingsDestroyed.
			if (NPCMgr.BuildingsDestroyed >= 10000)
				Social.ReportProgress(achievement_building_destroy__master, 100000.0f, (bool success) => {
				});

			if (NPCMgr.BuildingsDestroyed >= 5000)
				Social.ReportProgress(achievement_building_destroy__artisan, 50000.0f, (bool success) => {
				});

			if (NPCMgr.BuildingsDestroyed >= 1000)
				Social.ReportProgress(achievement_building_destroy__expert, 20000.0f, (bool success) => {
				});

			if (NPCMgr.BuildingsDestroyed >= 500)
				Social.ReportProgress(achievement_building_destroy__practiced, 10000.0f, (bool success) => {
				});

			if (NPCMgr.BuildingsDestroyed >= 300)
				Social.ReportProgress(achievement_building_destroy__commonness, 5000.0f, (bool success) => {
				});

			if (NPCMgr.BuildingsDestroyed >= 50)
				Social.ReportProgress(achievement_building_destroy__fresher, 2000.0f, (bool success) => {
				});
		}
	}
}
