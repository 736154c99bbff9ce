/*
 * Runs the lab screen for the fighter chosen in MainPivot.selectIdx. Enabling it sets MainPivot to
 * the lab state and refreshes the fighter's name, grade stars, stats, weapon info, lock state,
 * unlock price and grids; disabling it hides labPopup and returns MainPivot to the lobby.
 * ClickUnlock checks the player's balance before requesting the unlock popup, and the other
 * handlers open labPopup or choicePopup in a given mode.
 */
using UnityEngine;
using AssemblyCSharp;

public class Lab : MonoBehaviour {

	/// <summary>
	/// Copied from MainPivot.selectIdx on each SetVaule call; ClickUnlock and the choice popups
	/// read this copy.
	/// </summary>
	public static int index;	//what plane?
	public UILabel PlaneName;
	public UISprite[] stars;

	public FighterStatistic statistic;
	public LabWeaponInfo weaponInfo;

	public LabPopup labPopup;


	public LabGrid[] grids;

	public GameObject autoCannonInfo;
	public GameObject unlock01, unlock02;
	public UISprite[] unlockItem;
	public UILabel[] unlockValue;

	public LabChoicePopup choicePopup;

	// Use this for initialization
	void Start () {
		// Unity calls OnEnable before Start, so on first activation SetVaule runs twice, and
		// TagMgr.lab is only set after the first fill.
		TagMgr.lab = this;
		SetVaule();
	}

	void OnEnable() {
		MainPivot.type = MainPivot.eTYPE.LAB;
		SetVaule ();
		SetGrid ();
	}

	void OnDisable() {
		labPopup.gameObject.SetActive (false);
		MainPivot.type = MainPivot.eTYPE.LOBBY;
	}

	public void SetVaule() {
		index = MainPivot.selectIdx;
		PlaneName.text = TableMgr.fighter [index].Model;

		int grade = TableMgr.fighter [index].Grade;
		for(int i=0; i<stars.Length; i++) {
			// Example: a grade of 3 with five star sprites lights stars 0 to 2 and shows the
			// default sprite on stars 3 and 4.
			stars[i].spriteName = (i < grade) ? "CM_img_diff_star" : "CM_img_diff_stardefault";
		}

		statistic.SetValue (index);
		weaponInfo.SetValue (index);

		bool unlocked = Constant.Instance.IsUnlocked (index);
		autoCannonInfo.SetActive (unlocked);

		unlock01.SetActive (!unlocked);
		unlock02.SetActive (!unlocked);
		int unlockItemIdx = TableMgr.fighter [index].UnlockPriceType;
		int unlockPrice = TableMgr.fighter [index].UnlockPriceValue;
		// Every unlock slot gets the same item sprite and price; "n0" formats the price with group
		// separators and no decimals, for example 12500 as "12,500" in an en-US culture.
		for (int i=0; i<unlockItem.Length; i++) {
			unlockItem[i].spriteName = TableMgr.item_info[unlockItemIdx].imageName;
			unlockValue[i].text = unlockPrice.ToString("n0");
		}
	}

	public void SetGrid() {
		for(int i=0; i<grids.Length; i++) {
			grids[i].ResetData ();
		}
	}

	public void ClickUnlock() {
		int unlockPrice = TableMgr.fighter [index].UnlockPriceValue;
		int unlockItemIdx = TableMgr.fighter [index].UnlockPriceType;

		int unlockUnit = TableMgr.item_info [unlockItemIdx].ItemType;
		// The currency is chosen by the price item's ItemType. The ITEM case returns without a
		// popup, and an unlisted type reaches the unlock popup without any balance check.
		switch(unlockUnit) {
		case (int)eUNLOCK.M:
			if(Constant.Instance.userM < unlockPrice) {
				TagMgr.MainUIMgr.CreatePopup ((int)ePopup.notEnoughM);
				return;
			}
       		break;

		case (int)eUNLOCK.GOLD:
			if(Constant.Instance.userGold < unlockPrice) {
				TagMgr.MainUIMgr.CreatePopup ((int)ePopup.notEnoughGold);
				return;
			}
			break;

		case (int)eUNLOCK.ITEM:
			if(Constant.Instance.userItems[unlockItemIdx] < unlockPrice) {
				return;
			}
			break;
		}
		
		
		// Only opens the confirmation popup with the fighter's FireModel; nothing here deducts the
		// price.
		TagMgr.MainUIMgr.CreatePopup ((int)ePopup.unlock, TableMgr.fighter[index].FireModel);
	}

	bool CanUpgrade() {
		return true;
	}

	public void ShowLabPopup() {
		if(CanUpgrade() == false)
			return;

		labPopup.gameObject.SetActive(true);
		labPopup.SetResearchValue(LabOnClick.selectedIndex);
	}

	public void UpdateData()
	{
		SetVaule();
		SetGrid();
	}



	public void Unlock() {
		labPopup.gameObject.SetActive(true);
		labPopup.ShowUnlockProcessing();
	}

	public void ShowInitialization() {
		choicePopup.gameObject.SetActive(true);
		choicePopup.SetValue(LabChoicePopup.eTYPE.Initalization, index);
	}
	public void ShowRepair() {
		choicePopup.gameObject.SetActive(true);
		choicePopup.SetValue(LabChoicePopup.eTYPE.Repair, index);
	}

	public void ShowLabPopup_Initalization() {
		labPopup.gameObject.SetActive(true);
		labPopup.ShowInitializationDialog (true);
	}

	public void ShowLabPopup_Repaire() {
		labPopup.gameObject.SetActive(true);
		labPopup.ShowRepairProcessing ();
	}

	public void HideLabChoicePopup()
	{
		choicePopup.gameObject.SetActive (false);
	}
}
