using System;
using UnityEngine;
using SimpleJSON;
using com.shephertz.app42.paas.sdk.csharp;

namespace AssemblyCSharp
{
	/// <summary>
	/// The backend's settings and the signed-in user's data: wallet, fighters, items, research,
	/// quests and save flags. GetUserStr / SetUserStr carry it as the user's JSON document.
	/// </summary>
	public class Constant : Singleton<Constant>
	{
		public const int STATUS_SUCCESS = 1;
		public const int STATUS_WATEING = -1;

		public enum CODE_SAVEDATA { SAVEDATA_EPISODE_1, SAVEDATA_EPISODE_2, SAVEDATA_EPISODE_3 }

		public const int SAVEDATA_CNT = 200;
		public const int DAILY_QUEST_SLOT_CNT = 5;

		public string apiKey = "APP42_API_KEY";
		public string secretKey = "APP42_SECRET_KEY";
		public string dbName = "GAME_DB";
		public string USER_COLLECTION = "user";
		public string userNameKey = "userName";
		public string APP_VERSION = "1.0";
		public string APP_VERSION_KEY = "version";
		public string password = "password";
		public string emailId = "@device.local";
		/// <summary>
		/// The score boards: the world by user, the nations, and each nation's players (+ userLan).
		/// </summary>
		public string rankWorld = "world";
		public string rankNation = "nation";
		public string rankContry = "country_";

		public string userName = "";
		public string userNick = "";
		public string userLan = "";
		public string sessionId;
		public bool IsAccountLocked;
		public string attributeName = "";

		public bool isConnect;
		public bool isNewVersion;
		public bool isUserDataUpdate;
		public int CreateDB;

		public int userBP, userM, userGold;
		/// <summary>
		/// Gold bought with real money, held on the server until the next start.
		/// </summary>
		public int userGlodCS;
		public int userFreeAD;

		/// <summary>
		/// One char per fighter row: 'X' not owned.
		/// </summary>
		public string userAirplaneIdx;
		/// <summary>
		/// One char per fighter row: 'X' while its auto-cannon is locked.
		/// </summary>
		public string userAirplaneUnlock;
		public int userGroup;
		public int[] userItems;

		public int[] saveData1, saveData2;
		public int[] questNow, questLV;
		public int[] dailyQuestNum, dailyQuestNow;
		public bool[] dailyQuestClear;
		/// <summary>
		/// The day the daily quests were drawn for (TimeStemp.GetNextDay of that day).
		/// </summary>
		public int dailyQuestDay;

		/// <summary>
		/// Per fighter: the research steps of each type, two 4-bit counts a byte.
		/// </summary>
		byte[][] upInfo;
		/// <summary>
		/// Per fighter: how many research steps it may hold in all.
		/// </summary>
		byte[] maxResearch;

		public Constant()
		{
			UserInit();
		}

		public void CheckConnect()
		{
			isConnect = Application.internetReachability != NetworkReachability.NotReachable;
		}

		public const int START_GOLD = 10000;
		public const int START_M = 100;

		/// <summary>
		/// A new user's data: the first two fighters of group 1, a starting purse, nothing researched.
		/// </summary>
		public void UserInit()
		{
			int fighters = TableMgr.fighter.Count;
			if (string.IsNullOrEmpty(userNick))
				userNick = userName.Length > 6 ? userName.Substring(0, 6) : userName;
			userBP = userGlodCS = userFreeAD = 0;
			userGold = START_GOLD;
			userM = START_M;
			userGroup = 1;
			userAirplaneIdx = "OO" + new string('X', fighters - 2);
			userAirplaneUnlock = new string('X', fighters);
			userItems = new int[TableMgr.item_info.Count];
			saveData1 = new int[SAVEDATA_CNT];
			saveData2 = new int[SAVEDATA_CNT];
			questNow = new int[TableMgr.quest_Info.Count];
			questLV = new int[TableMgr.quest_Info.Count];
			dailyQuestNum = new int[DAILY_QUEST_SLOT_CNT];
			dailyQuestNow = new int[DAILY_QUEST_SLOT_CNT];
			dailyQuestClear = new bool[DAILY_QUEST_SLOT_CNT];
			upInfo = new byte[fighters][];
			maxResearch = new byte[fighters];
			for (int i = 0; i < fighters; i++)
			{
				upInfo[i] = new byte[(TableMgr.RESEARCH_TYPE_CNT + 1) / 2];
				maxResearch[i] = (byte)TableMgr.fighter[i].MaxResearch;
			}
		}

		public void UpdateUser(int bp, int m, int gold)
		{
			userBP = bp;
			userM = m;
			userGold = gold;
		}

		public void UdateUserAir(int idx, bool own)
		{
			char[] chars = userAirplaneIdx.ToCharArray();
			chars[idx] = own ? 'O' : 'X';
			userAirplaneIdx = new string(chars);
		}

		public void UpdateUserAirUnlock(int idx)
		{
			char[] chars = userAirplaneUnlock.ToCharArray();
			chars[idx] = 'O';
			userAirplaneUnlock = new string(chars);
		}

		public bool IsUnlocked(int idx)
		{
			return userAirplaneUnlock[idx] != 'X';
		}

		public void UpdateItem(int item, int cnt)
		{
			userItems[item] = cnt;
		}

		public void UserSetItem(int item, int cnt)
		{
			UpdateItem(item, cnt);
		}

		/// <summary>
		/// What the user holds of an item_info row: M, gold or the item; 0 for no row (-1).
		/// </summary>
		public int GetUserItemCnt(int item)
		{
			if (item < 0)
				return 0;
			switch (TableMgr.item_info[item].ItemType)
			{
				case (int)eUNLOCK.M: return userM;
				case (int)eUNLOCK.GOLD: return userGold;
				default: return userItems[item];
			}
		}

		public int GetUpInfo(int fighter, int type)
		{
			byte b = upInfo[fighter][type / 2];
			return type % 2 == 0 ? Nibble.GetLow(b) : Nibble.GetHigh(b);
		}

		/// <summary>
		/// One research step of a type; refused at 15 steps of the type or at the fighter's cap.
		/// </summary>
		public bool UpdateUpInfo(int fighter, int priceType, int upType)
		{
			int cnt = GetUpInfo(fighter, upType);
			if (cnt >= TableMgr.MAX_RESEARCH_STEP || isMaxResearch(fighter))
				return false;
			if (upType % 2 == 0)
				Nibble.SetLow(cnt + 1, ref upInfo[fighter][upType / 2]);
			else
				Nibble.SetHigh(cnt + 1, ref upInfo[fighter][upType / 2]);
			return true;
		}

		public void ResetUpInfo(int fighter)
		{
			upInfo[fighter] = new byte[upInfo[fighter].Length];
		}

		/// <summary>
		/// The research steps a fighter holds in all.
		/// </summary>
		public int GetResearchCnt(int fighter)
		{
			int cnt = 0;
			for (int type = 0; type < TableMgr.RESEARCH_TYPE_CNT; type++)
				cnt += GetUpInfo(fighter, type);
			return cnt;
		}

		public int GetMaxResearchCnt(int fighter)
		{
			return maxResearch[fighter];
		}

		public void SetMaxResearchCnt(int fighter, byte cnt)
		{
			maxResearch[fighter] = cnt;
		}

		public bool isMaxResearch(int fighter)
		{
			return GetResearchCnt(fighter) >= GetMaxResearchCnt(fighter);
		}

		public void UpdateQuestNow(int quest, short add)
		{
			questNow[quest] += add;
		}

		public void UpdateQuestLV(int quest)
		{
			questLV[quest]++;
		}

		public void UpdateDailyQuestNow(int slot, short add)
		{
			dailyQuestNow[slot] += add;
		}

		/// <summary>
		/// On a new day, draws each slot's quest from its list and starts it from zero.
		/// </summary>
		public void CheckDailyQuest()
		{
			if (dailyQuestDay == TimeStemp.GetNextDay())
				return;

			dailyQuestDay = TimeStemp.GetNextDay();
			for (int slot = 0; slot < DAILY_QUEST_SLOT_CNT; slot++)
			{
				dailyQuestNum[slot] = UnityEngine.Random.Range(0, TableMgr.dailyQuest_InfoList[slot].Count);
				dailyQuestNow[slot] = 0;
				dailyQuestClear[slot] = false;
			}
			TableMgr.SaveForEncrypt(true);
		}

		/// <summary>
		/// When online, sends the user's document to the server's update function.
		/// </summary>
		public void UpdateCloud()
		{
			CheckConnect();
			if (!isConnect)
				return;

			JSONClass data = new JSONClass();
			data.Add("ver", APP_VERSION);
			data.Add("dbName", dbName);
			data.Add("collection", USER_COLLECTION);
			data.Add("user", GetUserStr());
			new ServiceAPI(apiKey, secretKey).BuildCustomCodeService()
				.RunJavaCode("UpdateDocumentByKeyValue", data, new CustomCodeResponseUpdateDocumentByKeyValue());
		}

		public string GetUserStr()
		{
			JSONClass o = new JSONClass();
			o.Add(userNameKey, userName);
			o.Add("userNick", userNick);
			o.Add("userLan", userLan);
			o.Add("userGroup", new JSONData(userGroup));
			o.Add("userBP", new JSONData(userBP));
			o.Add("userM", new JSONData(userM));
			o.Add("userGold", new JSONData(userGold));
			o.Add("userGlodCS", new JSONData(userGlodCS));
			o.Add("userFreeAD", new JSONData(userFreeAD));
			o.Add("CreateDB", new JSONData(CreateDB));
			o.Add("userAirplaneIdx", userAirplaneIdx);
			o.Add("userAirplaneUnlock", userAirplaneUnlock);
			o.Add("userItems", Array(userItems));
			o.Add("saveData1", Array(saveData1));
			o.Add("saveData2", Array(saveData2));
			o.Add("questNow", Array(questNow));
			o.Add("questLV", Array(questLV));
			o.Add("dailyQuestNum", Array(dailyQuestNum));
			o.Add("dailyQuestNow", Array(dailyQuestNow));
			o.Add("dailyQuestDay", new JSONData(dailyQuestDay));
			o.Add("dailyQuestClear", Array(System.Array.ConvertAll(dailyQuestClear, c => c ? 1 : 0)));
			o.Add("maxResearch", Array(System.Array.ConvertAll(maxResearch, b => (int)b)));
			JSONArray research = new JSONArray();
			foreach (byte[] f in upInfo)
				research.Add(Array(System.Array.ConvertAll(f, b => (int)b)));
			o.Add("upInfo", research);
			return o.ToString();
		}

		/// <summary>
		/// Takes a user document, or the server's reply that carries it ("status" and the
		/// fields); fields it does not hold keep their values.
		/// </summary>
		public void SetUserStr(string json)
		{
			JSONNode o = JSON.Parse(json);
			userNick = Str(o, "userNick", userNick);
			userLan = Str(o, "userLan", userLan);
			userGroup = Int(o, "userGroup", userGroup);
			userBP = Int(o, "userBP", userBP);
			userM = Int(o, "userM", userM);
			userGold = Int(o, "userGold", userGold);
			userGlodCS = Int(o, "userGlodCS", userGlodCS);
			userFreeAD = Int(o, "userFreeAD", userFreeAD);
			CreateDB = Int(o, "CreateDB", CreateDB);
			userAirplaneIdx = Str(o, "userAirplaneIdx", userAirplaneIdx);
			userAirplaneUnlock = Str(o, "userAirplaneUnlock", userAirplaneUnlock);
			userItems = Ints(o["userItems"], userItems);
			saveData1 = Ints(o["saveData1"], saveData1);
			saveData2 = Ints(o["saveData2"], saveData2);
			questNow = Ints(o["questNow"], questNow);
			questLV = Ints(o["questLV"], questLV);
			dailyQuestNum = Ints(o["dailyQuestNum"], dailyQuestNum);
			dailyQuestNow = Ints(o["dailyQuestNow"], dailyQuestNow);
			dailyQuestDay = Int(o, "dailyQuestDay", dailyQuestDay);
			if (o["dailyQuestClear"] != null)
				dailyQuestClear = System.Array.ConvertAll(Ints(o["dailyQuestClear"], null), c => c != 0);
			if (o["maxResearch"] != null)
				maxResearch = System.Array.ConvertAll(Ints(o["maxResearch"], null), i => (byte)i);
			JSONNode research = o["upInfo"];
			if (research != null)
			{
				upInfo = new byte[research.Count][];
				for (int i = 0; i < research.Count; i++)
					upInfo[i] = System.Array.ConvertAll(Ints(research[i], null), b => (byte)b);
			}
		}

		static JSONArray Array(int[] values)
		{
			JSONArray a = new JSONArray();
			foreach (int v in values)
				a.Add(new JSONData(v));
			return a;
		}

		static string Str(JSONNode o, string key, string fallback)
		{
			return o[key] == null ? fallback : o[key].Value;
		}

		static int Int(JSONNode o, string key, int fallback)
		{
			return o[key] == null ? fallback : o[key].AsInt;
		}

		static int[] Ints(JSONNode a, int[] fallback)
		{
			if (a == null)
				return fallback;
			int[] values = new int[a.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = a[i].AsInt;
			return values;
		}
	}
}
