/*
 * Fills a two-option popup for initializing or repairing a fighter, then checks the player's
 * balance on a button click and opens the follow-up lab popup. SetValue must run first. It looks
 * up the fighter's grade, takes the table rows linked to that grade and stores their row indices
 * in arIndex by price type: slot 0 is paid with userM and slot 1 with userGold. Each click handler
 * reads type and arIndex back and recomputes the price from the current research count. It then
 * publishes the chosen row through the static Index and calls the matching lab popup.
 */
using System;
using UnityEngine;

public class LabChoicePopup : MonoBehaviour
{
	/// <summary>
	/// Selects which tables, texts and follow-up popup the rest of the class uses; SetValue fills
	/// nothing for any other value, and the click handlers return without acting.
	/// </summary>
	public enum eTYPE : int
	{
		Initalization,
		Repair
	}

	private delegate void ExecuteFunction();

	public UILabel title;

	public UILabel missionItemTitle;

	public UILabel goldItemTitle;

	public UILabel missionItemInfo;

	public UILabel goldItemInfo;

	public UILabel missionItemValue;

	public UILabel goldItemValue;

	public UILabel missionItemBtnTitle;

	public UILabel goldItemBtnTitle;

	public UISprite missionItemIcon;

	public UISprite goldItemIcon;

	public UIButton btnMissionItem;

	public UIButton btnGoldItem;

	/// <summary>
	/// Set by SetValue and read by both click handlers to choose between the initialization and
	/// repair paths.
	/// </summary>
	private LabChoicePopup.eTYPE type;

	private const int PRICE_TYPE_CNT = 2;

	/// <summary>
	/// Assigned in each click handler right before it is called, so it matches the current type.
	/// </summary>
	private LabChoicePopup.ExecuteFunction func;

	/// <summary>
	/// One row index per price type: slot 0 is the mission-item option and slot 1 the gold option.
	/// SetInitializationInfo or SetRepairInfo fills it, and the click handlers read it.
	/// </summary>
	private short[] arIndex = new short[2];

	/// <summary>
	/// Row chosen by the last accepted click, set just before the follow-up popup opens so that
	/// popup can read it.
	/// </summary>
	public static short Index
	{
		get;
		private set;
	}

	/// <summary>
	/// The fighter row at index supplies the grade, which picks the linked table rows, and its
	/// research count feeds the price formulas. The labels only change when the chosen helper
	/// passes its checks.
	/// </summary>
	public void SetValue(LabChoicePopup.eTYPE t, int index)
	{
		this.type = t;
		short fighterGrade = TableMgr.fighter[index].Grade;
		int researchCnt = AssemblyCSharp.Constant.Instance.GetResearchCnt(index);
		if (this.type != LabChoicePopup.eTYPE.Initalization)
		{
			if (this.type == LabChoicePopup.eTYPE.Repair)
			{
				this.SetRepairInfo(ref fighterGrade, ref researchCnt);
			}
		}
		else
		{
			this.SetInitializationInfo(ref fighterGrade, ref researchCnt);
		}
	}

	/// <summary>
	/// Looks at only the first two rows linked to the grade and files each by its price type; rows
	/// whose type is not 0 or 1 are skipped. Example: types 1 then 0 put row 0's Index in
	/// arIndex[1] and row 1's in arIndex[0], giving counts {1, 1}. Two rows of the same type give
	/// counts {2, 0} and stop with an error before any label changes, though arIndex may already
	/// have been partly written.
	/// </summary>
	private void SetInitializationInfo(ref short grade, ref int upgradeCnt)
	{
		short[] rows = TableMgr.initGradeLink[grade].ToArray();
		if (rows.Length < 2)
		{
			Debug.LogError("Item of Initialization_Info is lacking.");
			return;
		}
		int[] counts = new int[2];
		for (int i = 0; i < this.arIndex.Length; i++)
		{
			TableMgr.Initialization_info initialization_info = TableMgr.initialization_info[rows[i]];
			byte initPriceType = initialization_info.InitPriceType;
			if (initPriceType != 0)
			{
				if (initPriceType == 1)
				{
					this.arIndex[initialization_info.InitPriceType] = initialization_info.Index;
					counts[initialization_info.InitPriceType]++;
				}
			}
			else
			{
				this.arIndex[initialization_info.InitPriceType] = initialization_info.Index;
				counts[initialization_info.InitPriceType]++;
			}
		}
		if (counts[0] != 1 || counts[1] != 1)
		{
			Debug.LogError(string.Format("Item of Initialization_Info is lacking. {0}, {1}", counts[0], counts[1]));
			return;
		}
		int initializationPrice = TableMgr.GetInitializationPrice(this.arIndex[0], upgradeCnt);
		int initializationPrice2 = TableMgr.GetInitializationPrice(this.arIndex[1], upgradeCnt);
		float initializationProbability = TableMgr.GetInitializationProbability(this.arIndex[0], upgradeCnt);
		float initializationProbability2 = TableMgr.GetInitializationProbability(this.arIndex[1], upgradeCnt);
		// A negative probability from the table is treated as bad data and stops before the labels
		// change.
		if (initializationProbability < 0f || initializationProbability2 < 0f)
		{
			Debug.LogError(string.Format("Initialization_Info is wrong. {0}, {1}", this.arIndex[0], this.arIndex[1]));
			return;
		}
		this.title.text = TableMgr.Text_UIGetText(139);
		this.missionItemTitle.text = TableMgr.Text_UIGetText(141);
		this.missionItemInfo.text = string.Format(TableMgr.Text_UIGetText(143), initializationProbability);
		this.missionItemBtnTitle.text = TableMgr.Text_UIGetText(141);
		// n0 prints a whole number with thousands separators, such as 12500 as 12,500 in an
		// English culture.
		this.missionItemValue.text = initializationPrice.ToString("n0");
		this.goldItemTitle.text = TableMgr.Text_UIGetText(142);
		this.goldItemInfo.text = string.Format(TableMgr.Text_UIGetText(143), initializationProbability2);
		this.goldItemBtnTitle.text = TableMgr.Text_UIGetText(142);
		this.goldItemValue.text = initializationPrice2.ToString("n0");
		// Each button is enabled only when its balance covers its price: slot 0 is checked against
		// userM and slot 1 against userGold.
		this.btnMissionItem.enabled = (AssemblyCSharp.Constant.Instance.userM >= initializationPrice);
		this.btnGoldItem.enabled = (AssemblyCSharp.Constant.Instance.userGold >= initializationPrice2);
	}

	/// <summary>
	/// Uses the same row selection and count check as SetInitializationInfo, but on the repair
	/// tables. The repair probability here does not depend on the research count.
	/// </summary>
	private void SetRepairInfo(ref short grade, ref int upgradeCnt)
	{
		short[] rows = TableMgr.repairGradeLink[grade].ToArray();
		if (rows.Length < 2)
		{
			Debug.LogError("Item of Repair_Info is lacking.");
			return;
		}
		int[] counts = new int[2];
		for (int i = 0; i < this.arIndex.Length; i++)
		{
			TableMgr.Repair_Info repair_Info = TableMgr.repair_Info[rows[i]];
			byte repairPriceType = repair_Info.RepairPriceType;
			if (repairPriceType != 0)
			{
				if (repairPriceType == 1)
				{
					this.arIndex[repair_Info.RepairPriceType] = repair_Info.Index;
					counts[repair_Info.RepairPriceType]++;
				}
			}
			else
			{
				this.arIndex[repair_Info.RepairPriceType] = repair_Info.Index;
				counts[repair_Info.RepairPriceType]++;
			}
		}
		if (counts[0] != 1 || counts[1] != 1)
		{
			Debug.LogError(string.Format("Item of Repair_Info is lacking. {0}, {1}", counts[0], counts[1]));
			return;
		}
		int repiarPrice = TableMgr.GetRepiarPrice(this.arIndex[0], upgradeCnt);
		int repiarPrice2 = TableMgr.GetRepiarPrice(this.arIndex[1], upgradeCnt);
		float repiarProbability = TableMgr.GetRepiarProbability(this.arIndex[0]);
		float repiarProbability2 = TableMgr.GetRepiarProbability(this.arIndex[1]);
		this.title.text = TableMgr.Text_UIGetText(158);
		this.missionItemTitle.text = TableMgr.Text_UIGetText(150);
		this.missionItemInfo.text = string.Format(TableMgr.Text_UIGetText(153), repiarProbability);
		this.missionItemBtnTitle.text = TableMgr.Text_UIGetText(154);
		this.missionItemValue.text = repiarPrice.ToString("n0");
		// The gold option's title switches between two texts depending on whether
		// EpisodeCtl.GetGroup() returns 1.
		this.goldItemTitle.text = TableMgr.Text_UIGetText((EpisodeCtl.GetGroup() != 1) ? 152 : 151);
		this.goldItemInfo.text = string.Format(TableMgr.Text_UIGetText(153), repiarProbability2);
		this.goldItemBtnTitle.text = TableMgr.Text_UIGetText(154);
		this.goldItemValue.text = repiarPrice2.ToString("n0");
		this.btnMissionItem.isEnabled = (AssemblyCSharp.Constant.Instance.userM >= repiarPrice);
		this.btnGoldItem.isEnabled = (AssemblyCSharp.Constant.Instance.userGold >= repiarPrice2);
	}

	public void ClickClose()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Recomputes the price from the research count of Lab.index instead of reading the label. If
	/// userM falls short, it opens the MissionItemLack popup and goes no further.
	/// </summary>
	public void ClickMissionItem()
	{
		int researchCnt = AssemblyCSharp.Constant.Instance.GetResearchCnt(Lab.index);
		int price;
		switch (this.type)
		{
		case LabChoicePopup.eTYPE.Initalization:
			price = TableMgr.GetInitializationPrice(this.arIndex[0], researchCnt);
			this.func = TagMgr.lab.ShowLabPopup_Initalization;
			break;
		case LabChoicePopup.eTYPE.Repair:
			price = TableMgr.GetRepiarPrice(this.arIndex[0], researchCnt);
			this.func = TagMgr.lab.ShowLabPopup_Repaire;
			break;
		default:
			return;
		}
		if (AssemblyCSharp.Constant.Instance.userM < price)
		{
			TagMgr.MainUIMgr.CreatePopup(ePOPUP.MissionItemLack);
			return;
		}
		// Index has to be set before func runs so the opened popup sees the chosen row.
		LabChoicePopup.Index = this.arIndex[0];
		this.func();
	}

	/// <summary>
	/// Mirror of ClickMissionItem for slot 1: it checks userGold and reports GoldLack when the
	/// balance falls short.
	/// </summary>
	public void ClickGoldItem()
	{
		int researchCnt = AssemblyCSharp.Constant.Instance.GetResearchCnt(Lab.index);
		int price;
		switch (this.type)
		{
		case LabChoicePopup.eTYPE.Initalization:
			price = TableMgr.GetInitializationPrice(this.arIndex[1], researchCnt);
			this.func = TagMgr.lab.ShowLabPopup_Initalization;
			break;
		case LabChoicePopup.eTYPE.Repair:
			price = TableMgr.GetRepiarPrice(this.arIndex[1], researchCnt);
			this.func = TagMgr.lab.ShowLabPopup_Repaire;
			break;
		default:
			return;
		}
		if (AssemblyCSharp.Constant.Instance.userGold < price)
		{
			TagMgr.MainUIMgr.CreatePopup(ePOPUP.GoldLack);
			return;
		}
		LabChoicePopup.Index = this.arIndex[1];
		this.func();
	}
}
