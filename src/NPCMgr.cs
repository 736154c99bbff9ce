/*
 * Tracks the NPC lists and the current mission's objectives (move, kill, score and protect), and
 * decides when the mission ends. SetCheckResult reads one mission table row, parses its bracketed,
 * colon-separated strings into the fixed ten-slot int arrays through ConvertString, then hands
 * drop items to random NPCs and refreshes NPC icons. During play, CheckKill, CheckProtect and
 * AddDScore advance the matching *Cur counters, and CheckResult compares them with the targets to
 * send the game to landing. Init fills the slot arrays with -1 and zeroes the counters, and it
 * must run before SetCheckResult so that slots the mission leaves unset still read -1.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class NPCMgr : ResourceManager<NPCMgr>
{
	/// <summary>
	/// One counter per entry in Objects; it stays null until Load sizes it, is raised by AddCnt and
	/// is zeroed by Init.
	/// </summary>
	[NonSerialized]
	public int[] cnt;

	/// <summary>
	/// SetDropItem draws from npc0 when the airplane reports isGroup(1) and from npc1 otherwise;
	/// npc2 is added to the pool in both cases.
	/// </summary>
	public List<NPCCtl> npc0;
	public List<NPCCtl> npc1;
	public List<NPCCtl> npc2;

	/// <summary>
	/// Set back to 0 by SetDropItem at mission setup, then raised by AddDScore alongside the score
	/// objective.
	/// </summary>
	[NonSerialized]
	public int DScore;


    /*Debrefing Mission Summary Vars*/
    [NonSerialized]
	public static long InfantryKilled = new long();
	[NonSerialized]
	public static long AircraftsDestroyed = new long();
	[NonSerialized]
	public static long VehiclesDestroyed = new long();
	[NonSerialized]
	public static long BuildingsDestroyed = new long();

    /*Debrefing Mission Summary Vars*/


/*========================================================*/
	[NonSerialized]
	public bool Move_OnOff;
	[NonSerialized]
	public int Move_TotalPoint;
	/// <summary>
	/// CheckResult treats the move objective as met once Move_SucConditionCur reaches this value.
	/// </summary>
	[NonSerialized]
	public int Move_SucCondition;
	[NonSerialized]
	public int Move_SucConditionCur;

	[NonSerialized]
	public bool Kill_OnOff;
	/// <summary>
	/// Ten slots of NPC table indexes, paired slot by slot with Kill_TgGroup1HP; after Init an
	/// unused slot holds -1, which no NPC tableIndex is expected to match.
	/// </summary>
	[NonSerialized]
    public int[] Kill_TgGroup1 = new int[10];
    [NonSerialized]
    public int[] Kill_TgGroup1HP = new int[10];
    [NonSerialized]
    public int Kill_TotalTarget1;
    /// <summary>
    /// The number of qualifying kills group 1 needs; CheckKill raises Kill_SucCondition1Cur toward
    /// it.
    /// </summary>
    [NonSerialized]
    public int Kill_SucCondition1;
    [NonSerialized]
    public int Kill_SucCondition1Cur;

    [NonSerialized]
    public int[] Kill_TgGroup2 = new int[10];
    [NonSerialized]
    public int[] Kill_TgGroup2HP = new int[10];
    [NonSerialized]
    public int Kill_TotalTarget2;
    [NonSerialized]
    public int Kill_SucCondition2;
    [NonSerialized]
    public int Kill_SucCondition2Cur;

    [NonSerialized]
    public int[] Kill_TgGroup3 = new int[10];
    [NonSerialized]
    public int[] Kill_TgGroup3HP = new int[10];
    [NonSerialized]
    public int Kill_TotalTarget3;
    [NonSerialized]
    public int Kill_SucCondition3;
    [NonSerialized]
    public int Kill_SucCondition3Cur;

    [NonSerialized]
    public bool Score_OnOff;
    /// <summary>
    /// CheckResult treats the score objective as met once Score_SucConditionCur, fed by AddDScore,
    /// reaches this value.
    /// </summary>
    [NonSerialized]
    public int Score_SucCondition;
    [NonSerialized]
    public int Score_SucConditionCur;

    [NonSerialized]
    public bool Protect_OnOff;

    /// <summary>
    /// Same slot layout as the kill groups, but CheckProtect counts a target either when it reaches
    /// MOVE_OK or when its HP falls to the threshold.
    /// </summary>
    [NonSerialized]
    public int[] Protect_TgGroup1 = new int[10];
    [NonSerialized]
    public int[] Protect_TgGroup1HP = new int[10];
    [NonSerialized]
    public int Protect_TotalTarget1;
    [NonSerialized]
    public int Protect_SucCondition1;
    [NonSerialized]
    public int Protect_SucCondition1Cur;

    [NonSerialized]
    public int[] Protect_TgGroup2 = new int[10];
    [NonSerialized]
    public int[] Protect_TgGroup2HP = new int[10];
    [NonSerialized]
    public int Protect_TotalTarget2;
    [NonSerialized]
    public int Protect_SucCondition2;
    [NonSerialized]
    public int Protect_SucCondition2Cur;

    [NonSerialized]
    public int[] Protect_TgGroup3 = new int[10];
    [NonSerialized]
    public int[] Protect_TgGroup3HP = new int[10];
    [NonSerialized]
    public int Protect_TotalTarget3;
    [NonSerialized]
    public int Protect_SucCondition3;
    [NonSerialized]
    public int Protect_SucCondition3Cur;


    /*아이템 드랍박스*/
    [NonSerialized]
    public int[] DropItem_ItemIndex = new int[10];
    /// <summary>
    /// The three DropItem arrays are parallel: slot j gives the item index, how many NPCs receive
    /// it, and the NPC table index an NPC must have to qualify.
    /// </summary>
    [NonSerialized]
    public int[] DropItem_Count = new int[10];
    [NonSerialized]
    public int[] DropItem_NPC = new int[10];


	/// <summary>
	/// Waits for the base Load to finish, so Objects is filled before cnt is sized from it; the
	/// lists start empty and are filled from outside this class.
	/// </summary>
	protected override IEnumerator Load(bool loadAll = true)
	{
		yield return StartCoroutine (base.Load (true));

		cnt = new int[Objects.Length];
		npc0 = new List<NPCCtl> ();
		npc1 = new List<NPCCtl> ();
        npc2 = new List<NPCCtl>();
		
		InitItemDropBox ();
	}

	/// <summary>
	/// For each drop-box row, every rate slot is first set to -1, so any slot the string does not
	/// reach keeps -1.
	/// </summary>
	public void InitItemDropBox()
	{
		//ItemDropBox Table 데이터
		for (int i = 0; i < TableMgr.itemDropBox.Count; i++) 
		{
			// 아이템 드랍 비율 변화시키기
			InitIntArry(ref TableMgr.itemDropBox[i].ItemDropRate_Index);
			ConvertString (ref TableMgr.itemDropBox[i].ItemDropRate_Index, ref TableMgr.itemDropBox[i]._ItemDropRate_Index);
		}
	}

	/// <summary>
	/// For each drop slot, every pooled NPC whose tableIndex matches is collected, then up to
	/// DropItem_Count[j] of them are picked at random without repeats. Example: slot 0 with NPC 7
	/// and count 2, and three NPCs of index 7 in the pool, gives the item to two different ones; if
	/// only one matches, the loop stops after one.
	/// </summary>
	public void SetDropItem()
	{
		int i;
		// npcPool is a copy of npc0 or npc1, so the npc2 units added below stay out of those lists.
		List<NPCCtl> npcPool = npc0;
		List<NPCCtl> npc_eat_item_target = new List<NPCCtl>();

		DScore = 0;

		// Copying the chosen list keeps the npc2 entries added below out of npc0 and npc1
		// themselves.
		if (TagMgr.AirplaneCtl.isGroup (1)) 
		{
			npcPool = new List<NPCCtl>(npc0);
            if (Debug.isDebugBuild)
            {
                Debug.Log("_npg " + npcPool.Count);
            }
		}
		else 
		{
			npcPool = new List<NPCCtl>(npc1);
            if (Debug.isDebugBuild)
            {
                Debug.Log("_npg " + npcPool.Count);
            }
		}

		for (i = 0; i < npc2.Count; i++) 
		{
			npcPool.Add(npc2[i]);
		}

        if (Debug.isDebugBuild)
        {
            Debug.Log("DropItem_NPC.Length: " + DropItem_NPC.Length);
        }
		for (int j = 0; j < DropItem_NPC.Length; j++) 
		{
            if (Debug.isDebugBuild)
            {
                Debug.Log("DropItem_NPC[j]: " + DropItem_NPC[j]);
            }
			// A negative NPC index, such as the -1 Init leaves, skips the whole slot.
			if(DropItem_NPC[j] >= 0)
			{
				for (i = 0; i < npcPool.Count; i++) 
				{
					if(npcPool[i].tableIndex == DropItem_NPC[j])
					{
						npc_eat_item_target.Add(npcPool[i]);
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log("+++++++++_npc[i]: " + npcPool[i]);
                        }
					}
				}

                if (Debug.isDebugBuild)
                {
                    Debug.Log("DropItem_Count[j]: " + DropItem_Count[j]);
                }
			
				for(int cnt=0; cnt<DropItem_Count[j]; cnt++)
				{
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("npcidx.Count: " + npc_eat_item_target.Count);
                    }
                    // Stops before Random.Range when nothing matches, since reading index 0 of an
                    // empty list would throw.
                    if(npc_eat_item_target.Count <= 0)
                    {
                        break;
                    }
					// The int overload of Random.Range leaves out its upper bound, so idx always
					// lands in 0..Count-1.
					int idx = UnityEngine.Random.Range(0, npc_eat_item_target.Count );

					if (Debug.isDebugBuild)
					{
						Debug.Log(npc_eat_item_target.Count-1);
						Debug.Log (idx);
                        Debug.Log(" ItemDropBox 테이블 : " + DropItem_ItemIndex[j]);
                        Debug.Log(" 아이템 넣어줄 NPC: " + npc_eat_item_target[idx].tableIndex);
                        Debug.Log(" 아이템 넣어줄 NPC IDX: " + idx);
					}

                    // A negative item index skips the call but still uses up one pass of the count
                    // loop, and the picked NPC stays in the list.
                    if(0 > DropItem_ItemIndex[j])
                    {
                        continue;
                    }
					npc_eat_item_target[idx].SetItemDropRate(DropItem_ItemIndex[j]);

                    // Removing the chosen NPC means no NPC gets the same slot's item twice; an NPC
                    // can still be chosen again for a later slot, because the list is cleared and
                    // rebuilt for each slot.
                    npc_eat_item_target.RemoveAt(idx);
					if(npc_eat_item_target.Count <= 0)
					{
						break;
					}
				}
                npc_eat_item_target.Clear();
			}
		}
	}

	/// <summary>
	/// One score feeds both the score objective's progress and the DScore total.
	/// </summary>
	public void AddDScore(int score)
	{
		Score_SucConditionCur += score;
		DScore += score;
	}

	/// <summary>
	/// Holds the digits of the number being read; it is reset after each ':' or ']' so the next
	/// number starts fresh.
	/// </summary>
	private string digits=string.Empty;
	/// <summary>
	/// Parses text like "[12:-1:3]" in place: characters pile up in digits, and each ':' or ']'
	/// writes int.Parse of them to the next slot, giving iarr[0]=12, iarr[1]=-1 and iarr[2]=3 with
	/// the other slots unchanged. A '-' is kept as a digit, so negative values parse. Exactly "[]"
	/// leaves the array untouched; more numbers than slots throw IndexOutOfRangeException, and
	/// non-numeric text makes int.Parse throw.
	/// </summary>
	private void ConvertString(ref int[] iarr,ref string s)
	{
		if ("[]" != s) 
		{
			char[] chars = 
				s.ToCharArray ();
			int j = 0;
			for (int i = 0; i < chars.Length; i++) 
			{
				if (chars [i] == '[')
					continue;
				else if (chars [i] == ':') 
				{
					iarr [j] = int.Parse (digits);
					j++;
					digits = string.Empty;
				} 
				else if (chars [i] == ']') 
				{
					iarr [j] = int.Parse (digits);
					j++;
					digits = string.Empty;
				} 
				else 
				{
					digits += chars [i];
				}
			}				
		}
	}

	/// <summary>
	/// A ghp of 100 means the target must be destroyed (hp at or below 0); any other ghp counts the
	/// target once hp is at or below Global.GetPercentToValue of its table HP and ghp.
	/// </summary>
	private bool CheckKillCnt(int ghp,NPCCtl npcCtl)
	{
		bool bRet = false;
		// GhostHP = 100이면 HP 조건에 상관 없이 파괴된 경우
		if (ghp == 100) 
		{
			if(npcCtl.hp <= 0)
			{
				bRet = true;
			}
		}
		else
		{
			if(npcCtl.hp <= Global.GetPercentToValue (TableMgr.npc[npcCtl.tableIndex].HP, ghp)) 
			{
				bRet = true;
			}
		}
		return bRet;
	}
	/// <summary>
	/// For each slot i the groups are tried in order 1, 2, 3 with else-if, so once group 1 holds
	/// the NPC's index in that slot, groups 2 and 3 are not looked at for that slot. The first slot
	/// that passes its HP test raises one counter, marks isCheckKill and stops, so one call adds at
	/// most 1.
	/// </summary>
	public bool CheckKill(NPCCtl npcCtl)
	{
		bool bRet = false;

        if (Debug.isDebugBuild)
        {
            Debug.Log("+++++++++CheckKill: " + npcCtl.name);
        }
		for(int i=0; i<Kill_TgGroup1.Length; i++)
		{
			if(Kill_TgGroup1[i] == npcCtl.tableIndex)
			{
				if(CheckKillCnt(Kill_TgGroup1HP[i], npcCtl))
				{
					bRet = true;
					Kill_SucCondition1Cur++;
					npcCtl.isCheckKill = true;

                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Kill_SucCondition1Cur: " + Kill_SucCondition1Cur);
                        Debug.Log("Kill_SucCondition1: " + Kill_SucCondition1);
                    }
					break;
				}
			}
			else if(Kill_TgGroup2[i] == npcCtl.tableIndex)
			{
				if(CheckKillCnt(Kill_TgGroup2HP[i], npcCtl))
				{
					bRet = true;
					Kill_SucCondition2Cur++;
					npcCtl.isCheckKill = true;

                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Kill_SucCondition2Cur: " + Kill_SucCondition2Cur);
                        Debug.Log("Kill_SucCondition2: " + Kill_SucCondition2);
                    }
					break;
				}
			}
			else if(Kill_TgGroup3[i] == npcCtl.tableIndex)
			{
				if(CheckKillCnt(Kill_TgGroup3HP[i], npcCtl))
				{
					bRet = true;
					Kill_SucCondition3Cur++;
					npcCtl.isCheckKill = true;

                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Kill_SucCondition3Cur: " + Kill_SucCondition3Cur);
                        Debug.Log("Kill_SucCondition3: " + Kill_SucCondition3);
                    }
					break;
				}
			}
		}

		return bRet;
	}


	/// <summary>
	/// Ignores ghp; the target counts only when the NPC is in the MOVE_OK state.
	/// </summary>
	private bool CheckProtectCnt(int ghp,NPCCtl npcCtl)
	{
		bool bRet = false;

		if(npcCtl.IsState(NPCCtl.STATE.MOVE_OK))
		{
			bRet = true;
		}

		return bRet;
	}

	/// <summary>
	/// Same HP rule as CheckKillCnt: 100 needs hp at or below 0, other values compare against the
	/// table-HP percentage.
	/// </summary>
	private bool CheckProtectDie(int ghp,NPCCtl npcCtl)
	{
		bool bRet = false;
		// GhostHP = 100이면 HP 조건에 상관 없이 파괴된 경우
		if (ghp == 100) 
		{
			if (npcCtl.hp <= 0) 
			{
				bRet = true;
			}
		}
		else 
		{
			if (npcCtl.hp <= Global.GetPercentToValue (TableMgr.npc [npcCtl.tableIndex].HP, ghp)) 
			{
				bRet = true;
			}
		}
		return bRet;
	}
	/// <summary>
	/// Works like CheckKill, except that a matching slot counts when the NPC either reaches MOVE_OK
	/// or falls to its HP threshold; both cases raise the same group counter.
	/// </summary>
	public bool CheckProtect(NPCCtl npcCtl)
	{
		bool bRet = false;

        if (Debug.isDebugBuild)
        {
            Debug.Log("-------------------CheckProtect: " + npcCtl.name);
        }

		for(int i=0; i<Protect_TgGroup1.Length; i++)
		{
			if(Protect_TgGroup1[i] == npcCtl.tableIndex)
			{
				if(CheckProtectCnt(Protect_TgGroup1HP[i], npcCtl))
				{
					Protect_SucCondition1Cur++;
					npcCtl.isCheckProtect = true;
					bRet = true;

                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Protect_SucCondition1Cur: " + Protect_SucCondition1Cur);
                        Debug.Log("Protect_SucCondition1: " + Protect_SucCondition1);
                    }
					break;
				}
				// Tried only when MOVE_OK did not already count, so one call never adds 2.
				if(CheckProtectDie(Protect_TgGroup1HP[i], npcCtl))
				{					
					Protect_SucCondition1Cur++;
					npcCtl.isCheckProtect = true;
					bRet = true;

                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Protect_SucCondition1Cur: " + Protect_SucCondition1Cur);
                    }

					break;
				}
			}
			else if(Protect_TgGroup2[i] == npcCtl.tableIndex)
			{
				if(CheckProtectCnt(Protect_TgGroup2HP[i], npcCtl))
				{
					Protect_SucCondition2Cur++;
					npcCtl.isCheckProtect = true;
					bRet = true;

                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Protect_SucCondition2Cur: " + Protect_SucCondition2Cur);
                        Debug.Log("Protect_SucCondition2: " + Protect_SucCondition2);
                    }
					break;
				}
				if(CheckProtectDie(Protect_TgGroup2HP[i], npcCtl))
				{
					Protect_SucCondition2Cur++;
					npcCtl.isCheckProtect = true;
					bRet = true;

                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Protect_SucCondition2Cur: " + Protect_SucCondition2Cur);
                    }
					break;
				}
			}
			else if(Protect_TgGroup3[i] == npcCtl.tableIndex)
			{
				if(CheckProtectCnt(Protect_TgGroup3HP[i], npcCtl))
				{
					Protect_SucCondition3Cur++;
					npcCtl.isCheckProtect = true;
					bRet = true;

                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Protect_SucCondition3Cur: " + Protect_SucCondition3Cur);
                        Debug.Log("Protect_SucCondition3: " + Protect_SucCondition3);
                    }
					break;
				}
				if(CheckProtectDie(Protect_TgGroup3HP[i], npcCtl))
				{
					Protect_SucCondition3Cur++;
					npcCtl.isCheckProtect = true;
					bRet = true;

                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Protect_SucCondition3Cur: " + Protect_SucCondition3Cur);
                    }
					break;
				}
			}
		}
		return bRet;
	}



	/// <summary>
	/// Loads mission idx into the objective fields. Landing.isComplete starts true here, and only
	/// the protect branch of CheckResult sets it to false.
	/// </summary>
	public void SetCheckResult(int idx)
	{
        if (Debug.isDebugBuild)
        {
            Debug.Log("MISSION IDX : " + idx);
        }

		Landing.isComplete = true;

		if(TableMgr.mission[idx].Move_OnOff.Equals((short)1))
		{
			Move_OnOff = true;
			Move_TotalPoint = TableMgr.mission[idx].Move_TotalPoint;
			Move_SucCondition = TableMgr.mission[idx].Move_SucCondition;
			Move_SucConditionCur = 0;

            if (Debug.isDebugBuild)
            {
                Debug.Log("이동 미션 있다.");
            }
		}
		
		if(TableMgr.mission[idx].Kill_OnOff.Equals((short)1))
		{
			ConvertString (ref Kill_TgGroup1, ref TableMgr.mission[idx].Kill_TgGroup1);
			ConvertString (ref Kill_TgGroup1HP, ref TableMgr.mission[idx].Kill_TgGroup1HP);
			// An objective switches on only when its first slot parsed to something other than -1;
			// a "[]" string leaves Init's -1 in place, so that group stays off.
			if (Kill_TgGroup1 [0] != -1) 
			{
				Kill_OnOff = true;
			}
			Kill_SucCondition1 = TableMgr.mission[idx].Kill_SucCondition1;

			ConvertString (ref Kill_TgGroup2, ref TableMgr.mission[idx].Kill_TgGroup2);
			ConvertString (ref Kill_TgGroup2HP, ref TableMgr.mission[idx].Kill_TgGroup2HP);
			if (Kill_TgGroup2 [0] != -1) 
			{
				Kill_OnOff = true;
			}
			Kill_SucCondition2 = TableMgr.mission[idx].Kill_SucCondition2;

			ConvertString (ref Kill_TgGroup3, ref TableMgr.mission[idx].Kill_TgGroup3);
			ConvertString (ref Kill_TgGroup3HP, ref TableMgr.mission[idx].Kill_TgGroup3HP);
			if (Kill_TgGroup3 [0] != -1) 
			{
				Kill_OnOff = true;
			}
			Kill_SucCondition3 = TableMgr.mission[idx].Kill_SucCondition3;

            if (Debug.isDebugBuild)
            {
                Debug.Log("킬 미션 있다.");
            }
		}

		if(TableMgr.mission[idx].Score_OnOff.Equals((short)1))
		{
			Score_OnOff = true;
			Score_SucCondition = TableMgr.mission[idx].Score_SucCondition;
			// The score counter is zeroed only here and only for missions with a score objective;
			// Init does not touch it.
			Score_SucConditionCur = 0;
            if (Debug.isDebugBuild)
            {
			Debug.Log("점수 미션 있다.");
            }
		}

		if(TableMgr.mission[idx].Protect_OnOff.Equals((short)1))
		{
			ConvertString (ref Protect_TgGroup1, ref TableMgr.mission[idx].Protect_TgGroup1);
			ConvertString (ref Protect_TgGroup1HP, ref TableMgr.mission[idx].Protect_TgGroup1HP);
			if (Protect_TgGroup1 [0] != -1) 
			{
				Protect_OnOff = true;
			}
			Protect_SucCondition1 = TableMgr.mission[idx].Protect_SucCondition1;
			Protect_TotalTarget1 = TableMgr.mission[idx].Protect_TotalTarget1;

			ConvertString (ref Protect_TgGroup2, ref TableMgr.mission[idx].Protect_TgGroup2);
			ConvertString (ref Protect_TgGroup2HP, ref TableMgr.mission[idx].Protect_TgGroup2HP);
			if (Protect_TgGroup2 [0] != -1) 
			{
				Protect_OnOff = true;
			}
			Protect_SucCondition2 = TableMgr.mission[idx].Protect_SucCondition2;
			Protect_TotalTarget2 = TableMgr.mission[idx].Protect_TotalTarget2;

			ConvertString (ref Protect_TgGroup3, ref TableMgr.mission[idx].Protect_TgGroup3);
			ConvertString (ref Protect_TgGroup3HP, ref TableMgr.mission[idx].Protect_TgGroup3HP);
			if (Protect_TgGroup3 [0] != -1) 
			{
				Protect_OnOff = true;
			}
			Protect_SucCondition3 = TableMgr.mission[idx].Protect_SucCondition3;
			Protect_TotalTarget3 = TableMgr.mission[idx].Protect_TotalTarget3;
           

            if (Debug.isDebugBuild)
            {
                Debug.Log("보호 미션 있다.");

                for(int i=0; i<Protect_TgGroup1.Length; i++)
                {
                    Debug.Log("Protect_TgGroup1: " + Protect_TgGroup1[i]);
                    Debug.Log("Protect_TgGroup1HP: " + Protect_TgGroup1HP[i]);
                }

                for (int i = 0; i < Protect_TgGroup1.Length; i++)
                {
                    Debug.Log("Protect_TgGroup2: " + Protect_TgGroup2[i]);
                    Debug.Log("Protect_TgGroup2HP: " + Protect_TgGroup2HP[i]);
                }

                for (int i = 0; i < Protect_TgGroup1.Length; i++)
                {
                    Debug.Log("Protect_TgGroup3: " + Protect_TgGroup3[i]);
                    Debug.Log("Protect_TgGroup3HP: " + Protect_TgGroup3HP[i]);
                }
            }
		}

		// The drop arrays are parsed whatever the objective flags say, because SetDropItem reads
		// them next.
		ConvertString (ref DropItem_ItemIndex, ref TableMgr.mission[idx].DropItem_ItemIndex);
		ConvertString (ref DropItem_Count, ref TableMgr.mission[idx].DropItem_Count);
		ConvertString (ref DropItem_NPC, ref TableMgr.mission[idx].DropItem_NPC);

        if (Debug.isDebugBuild)
        {
            for (int i = 0; i < DropItem_ItemIndex.Length; i++)
            {
                Debug.Log("DropItem_ItemIndex: " + DropItem_ItemIndex[i]);
                Debug.Log("DropItem_Count: " + DropItem_Count[i]);
                Debug.Log("DropItem_NPC: " + DropItem_NPC[i]);
            }
        }
		
		// SetDropItem needs the drop arrays parsed above and the NPC lists already filled; SetMark
		// then has each NPC in all three lists run CheckIcon.
		SetDropItem();
		SetMark();
	}

	public void SetMark()
	{
		for (int i = 0; i < npc0.Count; i++) 
		{
			npc0[i].CheckIcon();
		}
		for (int i = 0; i < npc1.Count; i++) 
		{
			npc1[i].CheckIcon();
		}
		for (int i = 0; i < npc2.Count; i++) 
		{
			npc2[i].CheckIcon();
		}
	}

	/// <summary>
	/// Returns at once while the result screen is up or the game is paused. An objective that is
	/// off counts as met, and one that is met turns its flag off, so later calls treat it as done.
	/// </summary>
	public void CheckResult()
	{
        if (TagMgr.GameUIMgr.isResult == true)
            return;

        if (TagMgr.GameMgr.isPause == true)
            return;

		bool bRet_Move = false;
		bool bRet_Kill = false;
		bool bRet_Score = false;
		bool bRet_Protect = false;

		if(Move_OnOff == true)
		{
			if(Move_SucCondition <= Move_SucConditionCur)
			{
				bRet_Move = true;
				Move_OnOff = false;
			}
		}
		else
		{
			 bRet_Move = true;
		}

		if(Kill_OnOff == true)
		{
			// Every kill group must reach its count; a group the mission leaves unset has
			// condition 0, which any counter of 0 or more already meets.
			if(Kill_SucCondition1 <= Kill_SucCondition1Cur && 
				Kill_SucCondition2 <= Kill_SucCondition2Cur && 
				Kill_SucCondition3 <= Kill_SucCondition3Cur)
			{
				bRet_Kill = true;
				Kill_OnOff = false;
			}
		}
		else
		{
			 bRet_Kill = true;
		}

		if(Score_OnOff == true)
		{	
			if(Score_SucCondition <= Score_SucConditionCur)
			{
				bRet_Score = true;
				Score_OnOff = false;
			}
		}
		else
		{
			 bRet_Score = true;
		}


		if(Protect_OnOff == true)
		{
			// Unlike kills, any single protect group with a positive condition that reaches its
			// count ends the mission at once with Landing.isComplete false, and MissionUpdate is
			// skipped. Example: Protect_SucCondition1 = 2 and Protect_SucCondition1Cur rising to 2
			// triggers landing.
			if (   (0 < Protect_SucCondition1 &&
				    Protect_SucCondition1 <= Protect_SucCondition1Cur) || 
			       (0 < Protect_SucCondition2 &&
				    Protect_SucCondition2 <= Protect_SucCondition2Cur) || 
			      	 (0 < Protect_SucCondition3 &&
				    Protect_SucCondition3 <= Protect_SucCondition3Cur)) 
			{
				bRet_Protect = true;

				Landing.isComplete = false;
				
				TagMgr.GameUIMgr.isResult = true;
				TagMgr.GameUIMgr.InGame_GoLanding();
				return;
			}
		}
		else
		{
			 bRet_Protect = true;
		}


        TagMgr.MissionClear.MissionUpdate();


		// Landing also starts when the airplane's hp reaches 0, even if objectives remain.
		if((bRet_Move == true && bRet_Kill == true && bRet_Score == true && bRet_Protect == true)
			 || TagMgr.AirplaneCtl.hp <= 0)
		{
			TagMgr.GameUIMgr.isResult = true;
			TagMgr.GameUIMgr.InGame_GoLanding();
			return;
		}
	}


	/// <summary>
	/// -1 is the empty marker that the parsing, drop and objective checks test for.
	/// </summary>
	private void InitIntArry(ref int[] arr)
	{
		for (int i = 0; i < arr.Length; i++) 
		{
			arr[i] = -1;
		}
	}

	/// <summary>
	/// The cnt null check sits inside the loop, so Init can run before Load without throwing; each
	/// objective array is set back to -1 and each target and counter to 0.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < Objects.Length; i++) 
		{
			if (cnt != null) {
				cnt [i] = 0;
			}
		}

		Move_OnOff 			   = false;
		Move_TotalPoint        = 0;
		Move_SucCondition      = 0;
		Move_SucConditionCur   = 0;
		
		Kill_OnOff 			   = false;
		InitIntArry(ref Kill_TgGroup1);
		InitIntArry(ref Kill_TgGroup1HP);
		Kill_TotalTarget1      = 0;
		Kill_SucCondition1     = 0;
		Kill_SucCondition1Cur   = 0;
		
		InitIntArry(ref Kill_TgGroup2);
		InitIntArry(ref Kill_TgGroup2HP);
		Kill_TotalTarget2      = 0;
		Kill_SucCondition2     = 0;
		Kill_SucCondition2Cur   = 0;
		
		InitIntArry(ref Kill_TgGroup3);
		InitIntArry(ref Kill_TgGroup3HP);
		Kill_TotalTarget3      = 0;
		Kill_SucCondition3     = 0;
		Kill_SucCondition3Cur   = 0;
		
		Score_OnOff 		   = false;
		Score_SucCondition     = 0;
		
		Protect_OnOff 		   = false;
		InitIntArry(ref Protect_TgGroup1);
		InitIntArry(ref Protect_TgGroup1HP);
		Protect_TotalTarget1   = 0;
		Protect_SucCondition1  = 0;
		Protect_SucCondition1Cur   = 0;
		
		InitIntArry(ref Protect_TgGroup2);
		InitIntArry(ref Protect_TgGroup2HP);
		Protect_TotalTarget2   = 0;
		Protect_SucCondition2  = 0;
		Protect_SucCondition2Cur   = 0;
		
		InitIntArry(ref Protect_TgGroup3);
		InitIntArry(ref Protect_TgGroup3HP);
		Protect_TotalTarget3   = 0;
		Protect_SucCondition3  = 0;
		Protect_SucCondition3Cur   = 0;
		
		InitIntArry(ref DropItem_ItemIndex);
		InitIntArry(ref DropItem_Count);
		InitIntArry(ref DropItem_NPC);
		
		// Whatever this loop leaves, the field then points to a new empty list, so any other
		// holder of the old list keeps its remaining entries.
		if(npc0 != null)
		{
			for(int i=0; i<npc0.Count; i++)
			{
				npc0.RemoveAt(i);
			}
		}
		npc0 = new List<NPCCtl>();
		
		if(npc1 != null)
		{
			for(int i=0; i<npc1.Count; i++)
			{
				npc1.RemoveAt(i);
			}			
		}
		npc1 = new List<NPCCtl>();


		if(npc2 != null)
		{
			for(int i=0; i<npc2.Count; i++)
			{
				npc2.RemoveAt(i);
			}			
		}
		npc2 = new List<NPCCtl>();



	}

	/// <summary>
	/// Needs Load to have sized cnt and idx in 0..Objects.Length-1; otherwise the index throws.
	/// </summary>
	public void AddCnt(int idx)
	{
		cnt [idx]++;
	}
}
