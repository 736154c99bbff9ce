/*
 * Fills the quest panel's grid with rows for one of two tabs. Click_Quest builds one QuestItem per
 * TableMgr.quest_Info entry, and Click_DailyQuest builds one DailyQuestItem per dailyQuestNum
 * entry. Each tab's coroutine destroys the other tab's rows, waits a frame, creates its own rows
 * only when none exist, and then calls SetItem on every row with its index. Visible(true) sets the
 * labels and opens the quest tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp;

public class Quest : MonoBehaviour
{
	private static Quest _Instance;
	
	public GameObject _Visible;
	public UILabel[] _Label;
    public UIScrollView _ScrollView;
    public UIGrid _Grid;

    private GameObject _Temp;
	
	public List<QuestItem> _QuestItem = new List<QuestItem>();
	public List<DailyQuestItem> _DailyQuestItem = new List<DailyQuestItem>();
	
    public static Quest Instance
    {
        get
        {
            return _Instance;
        }
    }

    void Awake()
    {
        _Instance = GetComponent<Quest>();
    }
	
	public void Visible(bool _OnOff)
	{
		if(_OnOff == true)
		{
			SetScreen();	
		}
		
		_Visible.SetActive(_OnOff);
	}
	
	void SetScreen()
	{
		_Label[0].text = TableMgr.Text_UIGetText(163);
		_Label[2].text = TableMgr.Text_UIGetText(164);
		_Label[3].text = TableMgr.Text_UIGetText(165);
		
		Click_Quest();
	}

	IEnumerator LoadQuestItem ()
    {
		if(_DailyQuestItem.Count != 0)
		{
			for(int i = 0; i < _DailyQuestItem.Count; i++)
			{
				Destroy(_DailyQuestItem[i].gameObject);
			}
			
			_DailyQuestItem.Clear();
		}
		
		// Destroy takes effect at the end of the frame, so waiting one frame keeps the old rows
		// out of the grid when Reposition lays it out.
		yield return null;
		
		if(_QuestItem.Count == 0)
		{
			for(int i = 0; i < TableMgr.quest_Info.Count; i++)
	        {
	            _Temp = Instantiate(Resources.Load("QuestItem")) as GameObject;
	            _Temp.transform.parent = _Grid.transform;
	            _Temp.transform.localPosition = Vector3.zero;
	            _Temp.transform.localScale = Vector3.one;

				_QuestItem.Add(_Temp.GetComponent<QuestItem>());
			}
			
			_ScrollView.SetDragAmount(0, 0, false);
	        _Grid.Reposition();
		}
		
		// Existing rows are reused and only rebound, so returning to a tab rereads the current
		// values.
		for(int i = 0; i < _QuestItem.Count; i ++)
		{
			_QuestItem[i].SetItem(i);
		}
    }
	
	IEnumerator LoadDailyQuestItem ()
    {
		if(_QuestItem.Count != 0)
		{
			for(int i = 0; i < _QuestItem.Count; i++)
			{
				Destroy(_QuestItem[i].gameObject);
			}
			
			_QuestItem.Clear();
		}
		
		yield return null;
		
		if(_DailyQuestItem.Count == 0)
		{
			for(int i = 0; i < AssemblyCSharp.Constant.Instance.dailyQuestNum.Length; i++)
	        {
	            _Temp = Instantiate(Resources.Load("DailyQuestItem")) as GameObject;
	            _Temp.transform.parent = _Grid.transform;
	            _Temp.transform.localPosition = Vector3.zero;
	            _Temp.transform.localScale = Vector3.one;

				_DailyQuestItem.Add(_Temp.GetComponent<DailyQuestItem>());
			}
			
			_ScrollView.SetDragAmount(0, 0, false);
	        _Grid.Reposition();
		}
		
		for(int i = 0; i < _DailyQuestItem.Count; i ++)
		{
			_DailyQuestItem[i].SetItem(i, AssemblyCSharp.Constant.Instance.dailyQuestNum[i]);
		}
    }

    public void Click_Quest()
    {
		_Label[1].text = TableMgr.Text_UIGetText(164);
		
		// Stopping the other tab's coroutine keeps it from resuming after a quick tab switch and
		// rebuilding its rows.
		StopCoroutine("LoadDailyQuestItem");
		StartCoroutine("LoadQuestItem");
    }

    public void Click_DailyQuest()
    {
		_Label[1].text = TableMgr.Text_UIGetText(165);
		
		StopCoroutine("LoadQuestItem");
		StartCoroutine("LoadDailyQuestItem");
    }

    public void Click_Submit()
    {
		// Returns to the main screen through TagMgr before hiding.
		TagMgr.MainUIMgr.Quest_GoMain();
        Visible(false);
    }
}
