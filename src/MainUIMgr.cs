using UnityEngine;
using System.Collections;
using AssemblyCSharp;
using SimpleJSON;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using GoogleMobileAds.Api;

/// <summary>
/// Lobby popups: the text_message row each one shows (Popup.IDX).
/// </summary>
public enum ePopup
{
	notEnoughGold = 3,
	notEnoughM = 4,
	unlock = 25,
}

public enum ePOPUP
{
	GoldLack = 3,
	MissionItemLack = 4,
	LabLevelupLack = 5,
}

public enum POPUP_TYPE
{
	POPUP_AIRPLANE = 26,
}

public enum eCommonPopup
{
	Connecting_Fail = 23,
}

/// <summary>
/// The lobby's manager (MainUIScene): loads the fighters and sounds for the carousel, shows one
/// screen at a time, makes the popups and pays the rewarded ads.
/// </summary>
public class MainUIMgr : MonoBehaviour
{
	public enum STATE
	{
		Main,
		Store,
		Lab,
		Quest,
		Option,
		Ranking,
		RankingNation,
		RankingNationMy,
		Package,
	}

	/// <summary>
	/// Gold a watched rewarded ad pays.
	/// </summary>
	public const int AD_REWARD_GOLD = 100;

	public static bool isTutorial;
	public static BannerView bannerView;
	private static STATE state = STATE.Main;

	public GameObject _Popup;
	public GameObject _WaitPopup;
	public Transform Anchor;

	/// <summary>
	/// The screens, in the order of STATE.
	/// </summary>
	public GameObject[] screens;

	[System.NonSerialized]
	public Stack waitPopup = new Stack();

	public static void SetState(STATE s)
	{
		state = s;
	}

	void Awake()
	{
		TagMgr.MainUIMgr = this;
	}

	IEnumerator Start()
	{
		// The carousel shows nothing until the fighters are loaded, as GameMgr loads them.
		if (TagMgr.AirplaneMgr == null)
			yield return StartCoroutine(SingletonGO2<AirplaneMgr>.LoadManager());
		if (TagMgr.SoundMgr == null)
			yield return StartCoroutine(SingletonGO2<SoundMgr>.LoadManager());

		Constant.Instance.CheckDailyQuest();
		TagMgr.SoundMgr.PlaySoundBGMLoby();
		if (TagMgr.MainPivot != null)
			TagMgr.MainPivot.ReSet();
		Show(state);
		// The day's notice, once a day.
		if (NoticeMgr.Instance != null)
			NoticeMgr.Instance.Show();
	}

	void Show(STATE s)
	{
		state = s;
		for (int i = 0; i < screens.Length; i++)
			screens[i].SetActive(i == (int)s);
	}

	public void CreatePopup(int popupidx)
	{
		CreatePopup(popupidx, new object[0]);
	}

	public void CreatePopup(int popupidx, params object[] args)
	{
		GameObject obj = Instantiate(_Popup);
		obj.transform.parent = Anchor;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;

		obj.GetComponent<Popup>().SetPopup(popupidx, args);
	}

	public void CreatePopup(ePOPUP popup, params object[] args)
	{
		CreatePopup((int)popup, args);
	}

	public void CreateWaitPopup()
	{
		GameObject obj = Instantiate(_WaitPopup);
		obj.transform.parent = Anchor;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
		waitPopup.Push(obj);
	}

	/// <summary>
	/// A rewarded ad ended: a watched one pays its gold once, a skipped one nothing.
	/// </summary>
	public void ADResult(bool success)
	{
		if (WaitPopup.state != WaitPopup.STATE.AddFreeGold)
			return;
		WaitPopup.state = WaitPopup.STATE.None;
		if (waitPopup.Count > 0)
			Destroy((GameObject)waitPopup.Pop());
		if (!success)
			return;

		Constant.Instance.UpdateUser(Constant.Instance.userBP, Constant.Instance.userM, Constant.Instance.userGold + AD_REWARD_GOLD);
		TableMgr.SaveForEncrypt(true);
		CreatePopup(28);
	}

	void ShowAD()
	{
		WaitPopup.state = WaitPopup.STATE.AddFreeGold;
		CreateWaitPopup();
	}

	public void Main_GoADColony()
	{
		ShowAD();
		ADColonyMgr.Instance.ShowAD();
	}

	public void Main_GoUnityAD()
	{
		ShowAD();
		UnityADMgr.Instance.ShowAD();
		// Past its limit UnityADMgr shows nothing, and no reply comes.
		if (!UnityEngine.Advertisements.Advertisement.isShowing)
			ADResult(false);
	}

	public void Main_GoVungle()
	{
		ShowAD();
		VungleMgr.Instance.ShowVungle();
	}

	public void Main_GoStore()
	{
		Show(STATE.Store);
		TagMgr.StoreCtl.Reset();
	}

	public void Main_GoLab()
	{
		Show(STATE.Lab);
	}

	public void Main_GoQuest()
	{
		Show(STATE.Quest);
		Quest.Instance.Visible(true);
	}

	public void Quest_GoMain()
	{
		Quest.Instance.Visible(false);
		Show(STATE.Main);
	}

	public void Main_GoOption()
	{
		Show(STATE.Option);
	}

	public void Main_GoRanking()
	{
		StartCoroutine(ShowRanking(STATE.Ranking));
	}

	public void Main_GoRankingNation()
	{
		StartCoroutine(ShowRanking(STATE.RankingNation));
	}

	public void Main_GoRankingNationMy()
	{
		StartCoroutine(ShowRanking(STATE.RankingNationMy));
	}

	/// <summary>
	/// Opens a ranking board: once a day the player's score (userBP) goes to the score boards and
	/// the board and the player's rank are asked for; otherwise the cached ones are shown.
	/// </summary>
	IEnumerator ShowRanking(STATE board)
	{
		Show(board);
		// The rows are made when the board's screen starts.
		yield return null;

		Constant c = Constant.Instance;
		RankManager rank = Singleton<RankManager>.Instance;
		ServiceAPI sp = new ServiceAPI(c.apiKey, c.secretKey);
		ScoreBoardService scores = sp.BuildScoreBoardService();
		bool ask = board == STATE.Ranking ? rank.CanReqAllRank : board == STATE.RankingNation ? rank.CanReqNationRank : rank.CanReqContryRank;
		c.CheckConnect();
		if (ask && c.isConnect)
		{
			App42CallBack none = new StorageResponseInsert();
			scores.SaveUserScore(c.rankWorld, c.userName, c.userBP, none);
			scores.SaveUserScore(c.rankNation, c.userLan, c.userBP, none);
			scores.SaveUserScore(c.rankContry + c.userLan, c.userName, c.userBP, none);

			string function = board == STATE.Ranking ? "AllRank" : board == STATE.RankingNation ? "NationRank" : "ContryRank";
			JSONClass data = new JSONClass();
			data.Add("dbName", c.dbName);
			data.Add("collection", c.USER_COLLECTION);
			data.Add("Lan", c.userLan);
			switch (board)
			{
				case STATE.Ranking:
					rank.SetWaitingAllRank();
					sp.BuildCustomCodeService().RunJavaCode(function, data, new CustomCodeResponseRank(function));
					scores.GetUserRanking(c.rankWorld, c.userName, new ScoreBoardResponseMyRank());
					break;
				case STATE.RankingNation:
					rank.SetWaitingNationRank();
					sp.BuildCustomCodeService().RunJavaCode(function, data, new CustomCodeResponseRank(function));
					scores.GetTopNRankers(c.rankNation, TagMgr.RankingNationCtl.rowCnt, new ScoreBoardResponseNationRank());
					scores.GetUserRanking(c.rankNation, c.userLan, new ScoreBoardResponseNationMyRank());
					break;
				default:
					rank.SetWaitingContryRank();
					sp.BuildCustomCodeService().RunJavaCode(function, data, new CustomCodeResponseRank(function));
					scores.GetUserRanking(c.rankContry + c.userLan, c.userName, new ScoreBoardResponseContryMyRank());
					break;
			}
		}
		else if (board == STATE.Ranking)
		{
			rank.ShowAllRank();
			rank.ShowMyRank();
		}
		else if (board == STATE.RankingNation)
		{
			rank.ShowNationRank();
			rank.ShowNationMyRank();
		}
		else
		{
			rank.ShowContryRank();
			rank.ShowContryMyRank();
		}
	}

	public void Main_GoPackage()
	{
		Show(STATE.Package);
		Package.Instance.SetPage(0);
		Package.Instance.Visible(true);
	}

	/// <summary>
	/// Buys the store's selected fighter: with gold, or with M when it has no gold price.
	/// </summary>
	public void Store_Buy()
	{
		TableMgr.Shop_Fighter shop = TableMgr.shop_fighter[StoreCtl.selectidx];
		Constant c = Constant.Instance;
		bool byGold = shop.Price_Gold > 0;
		if (c.userAirplaneIdx[shop.FighterIndex] != 'X')
			return;
		if (byGold ? c.userGold < shop.Price_Gold : c.userM < shop.Price_M)
		{
			CreatePopup((int)(byGold ? ePopup.notEnoughGold : ePopup.notEnoughM));
			return;
		}

		CreateWaitPopup();
		WaitPopup.state = WaitPopup.STATE.Airplane;
		c.UdateUserAir(shop.FighterIndex, true);
		c.UpdateUser(c.userBP, byGold ? c.userM : c.userM - shop.Price_M, byGold ? c.userGold - shop.Price_Gold : c.userGold);
		c.UpdateCloud();
		TableMgr.SaveForEncrypt(true);
		Destroy((GameObject)waitPopup.Pop());
		WaitPopup.state = WaitPopup.STATE.None;
		CreatePopup(20);
		TagMgr.MainPivot.ReSet();
	}

	public void Main_GoNotice()
	{
		NoticeMgr.Instance.Show(true);
	}

	/// <summary>
	/// Back to the lobby from any screen.
	/// </summary>
	public void GoMain()
	{
		Show(STATE.Main);
	}

	/// <summary>
	/// The maker's other games.
	/// </summary>
	public void Main_GoCallHome()
	{
		Application.OpenURL(AndroidDevice.StoreUrl);
	}

	public void Share()
	{
		Application.OpenURL(AndroidDevice.StoreUrl);
	}

	/// <summary>
	/// Starts the mission of the selected slot through the loading scene.
	/// </summary>
	public void Main_GoMission(int slot)
	{
		MissionInfoCtl.mSelectIdx = slot;
		TableMgr.LastSelMission = EpisodeCtl.CurrentMissionIdx();
		LoadingMgr.sceneName = LoadingMgr.SCENE_GAME;
		UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingUIScene");
	}

	/// <summary>
	/// The mission slot of the dogfight's arena.
	/// </summary>
	public const int DOGFIGHT_SLOT = 5;

	public void Main_GoDogFight()
	{
		MissionInfoCtl.mSelectIdx = DOGFIGHT_SLOT;
		TagMgr.PhotonMgr.StartLoading();
	}
}
