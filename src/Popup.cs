/*
 * Runs a modal message popup for the menus. SetPopup looks up the entry at idx in
 * TableMgr.text_message, uses its RType to show the buttons, and fills in the text, formatted with
 * args when any are given. Every way of closing (OK, select OK, select NO, X, Escape) runs SetMsg,
 * destroys the popup and sets WaitPopup.state back to None. SetMsg carries out the action tied to
 * idx. isYesNo is set to true only by the OK handlers, which lets SetMsg tell a confirmation from
 * a cancel. A banner carousel backed by NoticeMgr shares the same object.
 */
using UnityEngine;

public class Popup : MonoBehaviour 
{
	/// <summary>
	/// Named values 0 to 99, matching idx so that SetMsg can cast and switch on it.
	/// </summary>
	public enum IDX
	{
		IDX_000,
		IDX_001,
		IDX_002,
		IDX_003,
		IDX_004,
		IDX_005,
		IDX_006,
		IDX_007,
		IDX_008,
		IDX_009,
		IDX_010,
		IDX_011,
		IDX_012,
		IDX_013,
		IDX_014,
		IDX_015,
		IDX_016,
		IDX_017,
		IDX_018,
		IDX_019,
		IDX_020,
		IDX_021,
		IDX_022,
		IDX_023,
		IDX_024,
		IDX_025,
		IDX_026,
		IDX_027,
		IDX_028,
		IDX_029,
		IDX_030,
		IDX_031,
		IDX_032,
		IDX_033,
		IDX_034,
		IDX_035,
		IDX_036,
		IDX_037,
		IDX_038,
		IDX_039,
		IDX_040,
		IDX_041,
		IDX_042,
		IDX_043,
		IDX_044,
		IDX_045,
		IDX_046,
		IDX_047,
		IDX_048,
		IDX_049,
		IDX_050,
		IDX_051,
		IDX_052,
		IDX_053,
		IDX_054,
		IDX_055,
		IDX_056,
		IDX_057,
		IDX_058,
		IDX_059,
		IDX_060,
		IDX_061,
		IDX_062,
		IDX_063,
		IDX_064,
		IDX_065,
		IDX_066,
		IDX_067,
		IDX_068,
		IDX_069,
		IDX_070,
		IDX_071,
		IDX_072,
		IDX_073,
		IDX_074,
		IDX_075,
		IDX_076,
		IDX_077,
		IDX_078,
		IDX_079,
		IDX_080,
		IDX_081,
		IDX_082,
		IDX_083,
		IDX_084,
		IDX_085,
		IDX_086,
		IDX_087,
		IDX_088,
		IDX_089,
		IDX_090,
		IDX_091,
		IDX_092,
		IDX_093,
		IDX_094,
		IDX_095,
		IDX_096,
		IDX_097,
		IDX_098,
		IDX_099,
	};
	
	
	public int idx;
	
	public GameObject button_ok;
	public GameObject button_ok_cancel;
	public GameObject button_x;
	public GameObject button_moregame;
	
	public UITexture _Texture;
	
	public UILabel name;
	public UILabel text;
	
	public bool isYesNo;

	/// <summary>
	/// Index of the banner currently shown from NoticeMgr. It starts at 0.
	/// </summary>
	int _BannerNum =0;

	public void Click_Banner()
	{
		// Opens the link only when NoticeMgr returns a URL for the current banner.
		if(NoticeMgr.Instance.GetUrl(_BannerNum) != null)
		{
			Application.OpenURL(NoticeMgr.Instance.GetUrl(_BannerNum));
		}
		
	}

	public void Click_Left()
	{
		// Wraps backwards. With 5 banners, pressing left at 0 gives -1, which becomes 4.
		_BannerNum -=1;
		if(_BannerNum < 0)
		{
			_BannerNum = NoticeMgr.Instance.GetBannerCnt() -1;
		}
		_Texture.mainTexture = NoticeMgr.Instance.GetBanner(_BannerNum);
	}

	public void Click_Right()
	{
		_BannerNum +=1;
		// Wraps forwards. With 5 banners, pressing right at 4 gives 5, which is greater than 4, so
		// it becomes 0.
		if(_BannerNum > NoticeMgr.Instance.GetBannerCnt()-1)
		{
			_BannerNum = 0 ;
		}
		_Texture.mainTexture = NoticeMgr.Instance.GetBanner(_BannerNum);
	}

	public void SetPopup( int idx, params object[] args ) 
	{
		button_moregame.SetActive(false);
		
		this.idx = idx;
		
		name.enabled = false;
		text.enabled = true;
		
		// Loads the message table on first use if it has not been loaded yet.
		if(null == TableMgr.text_message)
		{
			TableMgr.LoadTexMessage(true);
		}
		
		if(Debug.isDebugBuild)
		{
			Debug.Log(idx);
			Debug.Log(TableMgr.text_message[idx]);
		}
		// RType 0 shows no buttons, 1 shows only OK, and 2 shows the OK/cancel pair. Any other
		// value leaves the buttons as they were. button_x is never turned on here.
		if(TableMgr.text_message[idx].RType == 0)
		{
			button_ok.SetActive(false);
			button_ok_cancel.SetActive(false);
			button_x.SetActive(false);
		}
		else if(TableMgr.text_message[idx].RType == 1)
		{
			button_ok.SetActive(true);
			button_ok_cancel.SetActive(false);
			button_x.SetActive(false);
		}
		else if(TableMgr.text_message[idx].RType == 2)
		{
			button_ok.SetActive(false);
			button_ok_cancel.SetActive(true);
			button_x.SetActive(false);
		}
		
		SetText(args);
	}
	
	void SetText(params object[] args)
	{
		// With no args the table text is used unchanged. Otherwise the args fill its {0}, {1}, ...
		// placeholders.
		if( null == args || 0 == args.Length )
			text.text = TableMgr.Text_MessageGetText(idx);
		else
			text.text = string.Format(TableMgr.Text_MessageGetText(idx), args);
	}
	
	public void SetText(string s)
	{
		text.text = s;
	}

	public void SetTextAddParam(string param)
	{
		// Formats the text already shown, so it only works if that text still has a {0}
		// placeholder left.
		text.text = string.Format(text.text, param);
	}
	
	private void SetMsg()
	{
		IDX mode = (IDX)idx;
		
		switch(mode)
		{
		case IDX.IDX_000:
			break;
			
		case IDX.IDX_016:
			break;
			
		case IDX.IDX_017:
		// On confirm, 17 and 19 quit the application. On any other close they hide the banner view
		// if one exists.
		case IDX.IDX_019:
			if(isYesNo)
				Application.Quit();
			else if(MainUIMgr.bannerView != null)
				MainUIMgr.bannerView.Hide();
			break;
			
		case IDX.IDX_018:
			if(isYesNo)
				TagMgr.pushAndroid.CallAndroidAPICallPlayGoogleURL();
			break;
			
		case IDX.IDX_021:
			if(isYesNo)
				TagMgr.pushAndroid.CallAndroidAPICallPlayGoogleURL();
			break;
			
		case IDX.IDX_022:
			// Quits whatever button closed the popup.
			Application.Quit();
			break;
			
		case IDX.IDX_024:
			
			if(isYesNo)
				TagMgr.MainUIMgr.Share();
			break;

		case IDX.IDX_025:
			if(isYesNo)
			TagMgr.lab.Unlock();
			break;

		default:
			break;
		}
	}

	
	private void LateUpdate()
	{
		// On every frame, hides the more-game button while idx is 19.
		if(idx == 19)
			button_moregame.SetActive(false);
		
		// Escape closes the popup unless WaitPopup is in DateOut. isYesNo keeps its current value,
		// so Escape normally takes the cancel branches.
		if(Input.GetKeyUp(KeyCode.Escape) && WaitPopup.state != WaitPopup.STATE.DateOut )
		{
			SetMsg();
			
			DestroyObject(this.gameObject);
			
			WaitPopup.state = WaitPopup.STATE.None;
		}
	}
	
	public void PopupOK()
	{
		isYesNo = true;
		
		SetMsg();
		
		DestroyObject(this.gameObject);
		
		WaitPopup.state = WaitPopup.STATE.None;
	}
	
	public void PopupSelectOK()
	{
		isYesNo = true;
		
		SetMsg();
		
		DestroyObject(this.gameObject);
		
		WaitPopup.state = WaitPopup.STATE.None;
	}
	
	public void PopupSelectNO()
	{
		// isYesNo is left false, so SetMsg runs only the actions that do not need confirmation.
		SetMsg();
		
		DestroyObject(this.gameObject);
		
		WaitPopup.state = WaitPopup.STATE.None;
	}
	
	public void PopupX()
	{
		SetMsg();
		
		DestroyObject(this.gameObject);
		WaitPopup.state = WaitPopup.STATE.None;
	}
	
	public void MoreGame()
	{
		TagMgr.MainUIMgr.Main_GoCallHome();
	}
}//END
