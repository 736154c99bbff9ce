/*
 * Lets the player pick one of three virtual pad layouts, stored in TableMgr.virtualPAD. SetScreen
 * shows the _Type object for that index and fills the labels by layout. Click_Right and Click_Left
 * step the index with wraparound and redraw. Click_Submit saves prefs; in the menu scene it
 * returns to the option screen, and in game it resumes through a gyro reset for layouts 0 and 1 or
 * a pause for layout 2.
 */
using UnityEngine;

public class VirtualPADSetting : MonoBehaviour
{
	private static VirtualPADSetting _Instance;

	public GameObject _Visible;
	public UILabel[] _Label;
	public GameObject[] _Type;

	public static VirtualPADSetting Instance
	{
		get
		{
			return _Instance;
		}
	}

	void Awake()
	{
		_Instance = GetComponent<VirtualPADSetting>();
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
        if (Application.loadedLevelName == LoadingMgr.SCENE_GAME ||
            Application.loadedLevelName == LoadingMgr.SCENE_A_TUTORIAL ||
            Application.loadedLevelName == LoadingMgr.SCENE_C_TUTORIAL)
        {
            // In game and tutorial scenes, the npcHP object is hidden while this panel is set up.
            TagMgr.GameUIMgr.npcHP.SetActive(false);
        }
			
		for(int i = 0; i < _Type.Length; i++)
		{
			_Type[i].SetActive(false);
		}
		
		// virtualPAD must be 0, 1 or 2, and _Type needs an entry for each.
		_Type[TableMgr.virtualPAD].SetActive(true);
		
		// The title text id follows the layout: 0 gives 167, 1 gives 168, 2 gives 169.
		_Label[0].text = TableMgr.Text_UIGetText(167 + TableMgr.virtualPAD);
		
		switch(TableMgr.virtualPAD)
		{
			case 0:
				_Label[1].text = TableMgr.Text_UIGetText(175);
				_Label[2].text = TableMgr.Text_UIGetText(174);
				_Label[3].text = TableMgr.Text_UIGetText(170);
				_Label[4].text = TableMgr.Text_UIGetText(171);
				_Label[5].text = TableMgr.Text_UIGetText(172);
			break;	
			case 1:
				_Label[1].text = TableMgr.Text_UIGetText(179);
				_Label[2].text = TableMgr.Text_UIGetText(182);
				_Label[3].text = TableMgr.Text_UIGetText(176);
				_Label[4].text = TableMgr.Text_UIGetText(177);
				_Label[5].text = TableMgr.Text_UIGetText(178);
			break;	
			case 2:
				_Label[1].text = TableMgr.Text_UIGetText(181);
				_Label[2].text = TableMgr.Text_UIGetText(182);
				_Label[3].text = TableMgr.Text_UIGetText(180);
				_Label[4].text = TableMgr.Text_UIGetText(177);
				_Label[5].text = TableMgr.Text_UIGetText(178);
			break;
		}

        _Label[6].text = TableMgr.Text_UIGetText(82);
    }

	public void Click_Submit()
	{
		if(Application.loadedLevelName == LoadingMgr.SCENE_MENU)
		{
			TableMgr.SaveForPrefs();

			TagMgr.MainUIMgr.Main_GoOption();
			Visible(false);
		}
		else
		{
			// In any other scene nothing is saved and the panel stays open.
			if(Application.loadedLevelName == LoadingMgr.SCENE_GAME ||
				Application.loadedLevelName == LoadingMgr.SCENE_A_TUTORIAL ||
				Application.loadedLevelName == LoadingMgr.SCENE_C_TUTORIAL)
			{
				TableMgr.SaveForPrefs();

				TagMgr.GameUIMgr.SettingButton();
				
				switch(TableMgr.virtualPAD)
				{
					case 0:
					case 1:
                       TagMgr.GameUIMgr.Pause_GyroReSetting();
                    break;
					case 2:
                        TagMgr.GameUIMgr.InGame_Pause();
					break;
				}

				Visible(false);
			}
		}
	}

    public void Click_Right()
    {
        TableMgr.virtualPAD += 1;
		
        // Wraps forward: from 2 the index goes to 3 and then back to 0.
        if(TableMgr.virtualPAD > 2)
            TableMgr.virtualPAD = 0;
		
		SetScreen();
    }

    public void Click_Left()
    {
        TableMgr.virtualPAD -= 1;

        if (TableMgr.virtualPAD < 0)
            TableMgr.virtualPAD = 2;
		
		SetScreen();
    }
}
