/*
 * Draws one row of the quest list and pays its reward. SetItem binds the row to quest _Num, fills
 * its texts from TableMgr tables and its progress from Constant's user values, and picks one of
 * three states. Click_Reward grants the reward, raises the quest level, uploads the user record
 * through App42 custom code when connected, saves, and redraws the whole list. The ServiceAPI used
 * for the upload is built in Start.
 */
using UnityEngine;
using AssemblyCSharp;
using SimpleJSON;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.customcode;

public class QuestItem : MonoBehaviour
{
	public int _Num;
    public UILabel[] _Label;
    public UISprite _SpriteItem;
    public UIProgressBar _ProgressBar;
    public GameObject _ButtonReward;
	
	private ServiceAPI sp;
    private StorageService storageService;
	
	private CustomCodeService customCodeService;
	private CustomCodeResponseUpdateDocumentByKeyValue callBackCustomCodeResponseUpdateDocumentByKeyValue;
	
	void Start()
	{
		sp = new ServiceAPI(Constant.Instance.apiKey, Constant.Instance.secretKey);
	}
	
    public void SetItem(int _Num)
    {
        this._Num = _Num;

        // Quest texts hold one entry per language, indexed by the language enum value minus one;
        // the format argument is the quest's level or target.
        _Label[0].text = string.Format(TableMgr.quest_Text[TableMgr.quest_Info[_Num].QuestText].QwestTitle[(int)TableMgr.language - 1], TableMgr.GetQuestLV(_Num));
        _Label[1].text = string.Format(TableMgr.quest_Text[TableMgr.quest_Info[_Num].QuestText].QwestOrder[(int)TableMgr.language - 1], TableMgr.GetQuestMax(_Num));
		
		// Chooses the value measured: quest 8 uses userM, 9 uses userGold, 10 uses userBP, 14 uses
		// the airplane count, and every other quest uses its own questNow entry.
		switch (_Num)
        {
            case 8:
                _Label[2].text = string.Format("{0:#,##0} / {1:#,##0}", Constant.Instance.userM, TableMgr.GetQuestMax(_Num));
                _ProgressBar.value = Constant.Instance.userM / TableMgr.GetQuestMax(_Num);
                break;
            case 9:
                _Label[2].text = string.Format("{0:#,##0} / {1:#,##0}", Constant.Instance.userGold, TableMgr.GetQuestMax(_Num));
                _ProgressBar.value = Constant.Instance.userGold / TableMgr.GetQuestMax(_Num);
                break;
            case 10:
                _Label[2].text = string.Format("{0:#,##0} / {1:#,##0}", Constant.Instance.userBP, TableMgr.GetQuestMax(_Num));
                _ProgressBar.value = Constant.Instance.userBP / TableMgr.GetQuestMax(_Num);
                break;
            case 11:
            case 12:
            case 13:
            default:
                _Label[2].text = string.Format("{0:#,##0} / {1:#,##0}", Constant.Instance.questNow[_Num], TableMgr.GetQuestMax(_Num));
                _ProgressBar.value = Constant.Instance.questNow[_Num] / TableMgr.GetQuestMax(_Num);
                break;
            case 14:
                _Label[2].text = string.Format("{0:#,##0} / {1:#,##0}", TableMgr.GetAirplaneCnt(), TableMgr.GetQuestMax(_Num));
                _ProgressBar.value = TableMgr.GetAirplaneCnt() / TableMgr.GetQuestMax(_Num);
                break;
        }

        _Label[3].text = string.Format("x {0:#,##0}", TableMgr.GetRewardValue(_Num));

        _SpriteItem.spriteName = TableMgr.item_info[TableMgr.GetRewardType(_Num)].imageName;
		
		// Reaching the target with questLV equal to the table's QuestLV shows text 185 and no
		// button. Reaching it at any other level shows text 166 and the reward button. Below the
		// target, only the progress bar shows.
		if(_ProgressBar.value >= 1)
		{
			if(Constant.Instance.questLV[_Num] == TableMgr.quest_Info[_Num].QuestLV)
			{
				_Label[2].text = TableMgr.Text_UIGetText(185);
				_ProgressBar.gameObject.SetActive(false);
				_ButtonReward.SetActive(false);
			}
			else
			{
				_Label[2].text = TableMgr.Text_UIGetText(166);
				_ProgressBar.gameObject.SetActive(false);
				_ButtonReward.SetActive(true);
			}
		}
		else
		{
			_ProgressBar.gameObject.SetActive(true);
			_ButtonReward.SetActive(false);
		}
    }

    public void Click_Reward()
    {
        // Reward type 0 adds to userM, type 1 adds to userGold, and any other type adds to the
        // user's item of that type.
        switch (TableMgr.GetRewardType(_Num))
        {
            case 0:
                Constant.Instance.UpdateUser(Constant.Instance.userBP, Constant.Instance.userM + TableMgr.GetRewardValue(_Num), Constant.Instance.userGold);
                break;
            case 1:
                Constant.Instance.UpdateUser(Constant.Instance.userBP, Constant.Instance.userM, Constant.Instance.userGold + TableMgr.GetRewardValue(_Num));
                break;
            default:
                Constant.Instance.UpdateItem(TableMgr.GetRewardType(_Num), Constant.Instance.userItems[TableMgr.GetRewardType(_Num)] + TableMgr.GetRewardValue(_Num));
                break;
        }
		
		// Raised before GetUserStr builds the upload and before the save.
		Constant.Instance.UpdateQuestLV(_Num);
		
		// Without a connection the upload is skipped, but the save below still runs.
		if (Constant.Instance.isConnect == true)
	    {
	        string _MethodName = "UpdateDocumentByKeyValue";
	        JSONClass _Data = new JSONClass();

			_Data.Add("ver", Constant.Instance.APP_VERSION);
	        _Data.Add("dbName", Constant.Instance.dbName);
	        _Data.Add("collection", Constant.Instance.USER_COLLECTION);
	        _Data.Add("user", Constant.Instance.GetUserStr());
			
			if(Debug.isDebugBuild) Debug.Log(_Data.ToString());
	
	        customCodeService = sp.BuildCustomCodeService();
	        customCodeService.RunJavaCode(_MethodName, _Data, callBackCustomCodeResponseUpdateDocumentByKeyValue = new CustomCodeResponseUpdateDocumentByKeyValue());
	    }
		
		TableMgr.SaveForEncrypt(true);
		
		// Rebinding every row shows this one at its new level.
		Quest.Instance.Click_Quest();
		TagMgr.MainUIMgr.CreatePopup(28);
    }
}
