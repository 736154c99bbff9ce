/*
 * Fills one daily-quest row from the quest table and the player's progress, and grants that
 * quest's rewards when its button is pressed. SetItem stores the slot and entry indexes, and
 * Click_Reward later reads them, so SetItem must run on a row before its reward button is used.
 * Both methods read TableMgr.dailyQuest_InfoList[_Num][_Index] and the progress and claim arrays
 * in Constant.Instance for slot _Num.
 */
using UnityEngine;
using AssemblyCSharp;

public class DailyQuestItem : MonoBehaviour {

	public int _Num; //일일 퀘스트 종류
	public int _Index;
	public UILabel[] _Label;
	public UISprite[] _SpriteItem;
	public UIProgressBar _ProgressBar;
	public GameObject _ButtonReward;

	public void SetItem(int _Num, int _Index)
	{
		this._Num = _Num;
		this._Index = _Index;
		// One is subtracted from the language value to pick the per-language string, so languages
		// are numbered from 1; for example, language 2 reads entry 1.
		_Label[0].text = string.Format (TableMgr.quest_Text [TableMgr.dailyQuest_InfoList [_Num] [_Index].QuestText].QwestTitle [(int)TableMgr.language - 1], "");
		_Label[1].text = string.Format (TableMgr.quest_Text [TableMgr.dailyQuest_InfoList [_Num] [_Index].QuestText].QwestOrder [(int)TableMgr.language - 1], TableMgr.dailyQuest_InfoList [_Num] [_Index].QuestValue);
		_Label [2].text = string.Format ("{0:#,##0} / {1:#,##0}" ,Constant.Instance.dailyQuestNow [_Num], TableMgr.dailyQuest_InfoList [_Num] [_Index].QuestValue);
		// The bar value is the float ratio of the current count to the target: a count of 30 with
		// a target of 50 gives 0.6. The row stays in progress until the ratio reaches 1, which the
		// check below treats as done.
		_ProgressBar.value = (float)Constant.Instance.dailyQuestNow [_Num] / (float)TableMgr.dailyQuest_InfoList [_Num] [_Index].QuestValue;
		_Label [3].text = string.Format ("x {0:#,##0}", TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardValue0);
		_SpriteItem [0].spriteName = TableMgr.item_info [TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardType0].imageName;

		// A RewardType1 of -1 marks a quest with only one reward. In that case the second label is
		// blanked and its sprite name is set to the literal string "null".
		if (TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardType1 != -1) {
			_Label [4].text = string.Format ("x {0:#,##0}", TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardValue1);
			_SpriteItem [1].spriteName = TableMgr.item_info [TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardType1].imageName;
		} 
		else {
			_Label[4].text = string.Empty;
			_SpriteItem [1].spriteName = "null";
		}

		// A finished quest hides the bar. It shows text 185 once dailyQuestClear is set, or text
		// 166 with the reward button while the reward is still unclaimed.
		if (_ProgressBar.value >= 1f) { // 퀘스트 완료
			if (Constant.Instance.dailyQuestClear [_Num]) { //보상 획득
				_Label [2].text = TableMgr.Text_UIGetText (185);
				_ProgressBar.gameObject.SetActive (false);
				_ButtonReward.SetActive (false);
			} 
			else {
				_Label [2].text = TableMgr.Text_UIGetText (166);
				_ProgressBar.gameObject.SetActive (false);
				_ButtonReward.SetActive (true);
			}
		} 
		else { //진행중
			_ProgressBar.gameObject.SetActive (true);
			_ButtonReward.SetActive (false);
		}
	}

	public void Click_Reward()
	{
		// 보상
		switch (TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardType0) {
		case 0: //BP
			Constant.Instance.UpdateUser (Constant.Instance.userBP, Constant.Instance.userM + TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardValue0,
				Constant.Instance.userGold);
			break;
		case 1://Gold
			Constant.Instance.UpdateUser (Constant.Instance.userBP, Constant.Instance.userM, 
				Constant.Instance.userGold + TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardValue0);
			break;
		default:
			Constant.Instance.UpdateItem (TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardType0,
				Constant.Instance.userItems [TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardType0] + TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardValue0);
			break;
		}

		// The optional second reward uses the same mapping, with -1 granting nothing.
		switch (TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardType1) {
		case -1:break;
		case 0: //BP
			Constant.Instance.UpdateUser (Constant.Instance.userBP, Constant.Instance.userM + TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardValue1,
				Constant.Instance.userGold);
			break;
		case 1://Gold
			Constant.Instance.UpdateUser (Constant.Instance.userBP, Constant.Instance.userM,
				Constant.Instance.userGold + TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardValue1);
			break;
		default:
			Constant.Instance.UpdateItem (TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardType1,
				Constant.Instance.userItems [TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardType1] + TableMgr.dailyQuest_InfoList [_Num] [_Index].RewardValue1);
			break;
		}

		// When the current entry of slot 4 has QuestType 23, claiming this reward is reported to
		// slot 4 through UpdateDailyQuestNow(4, 1).
		if (TableMgr.dailyQuest_InfoList [4] [Constant.Instance.dailyQuestNum [4]].QuestType == 23) {
			Constant.Instance.UpdateDailyQuestNow (4, 1);
		}

		// This is set before saving, so the stored data already records the claim and a later
		// SetItem shows this row as collected.
		Constant.Instance.dailyQuestClear [_Num] = true;

		TableMgr.SaveForEncrypt (true);
		Quest.Instance.Click_DailyQuest ();
		TagMgr.MainUIMgr.CreatePopup (28);
	}

}
