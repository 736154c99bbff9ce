/*
 * Shows a paged popup of purchasable packages and grants a bought package's contents. SetList
 * builds the package ids that apply to the player from group, aircraft slots and save data.
 * SetScreen draws the page at _NowPage from TableMgr.package_Info, and the next, previous and page
 * setters move through the list. Click_Buy stores the package id plus 6 in StoreCtl.selectidx and
 * opens a wait popup. GetPackage later uses that index to grant items, send the user document
 * through App42 custom code when connected, save, and close the wait popup.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.customcode;
using AssemblyCSharp;

public class Package : MonoBehaviour {

	private static Package _Instance;
	public GameObject _Visible;
	public UILabel[] _Label;
	public GameObject[] _ItemObj;
	public UISprite[] _ItemIcon;
	public UILabel[] _ItemCnt;
	public GameObject[] _Price;
	public int _NowPage;

	/// <summary>
	/// Holds the package ids shown as pages, rebuilt by SetList; _NowPage indexes into this list.
	/// </summary>
	public List<int> _PackageList = new List<int>();

	//postMan 추가 처리
	private ServiceAPI sp;
	private StorageService storageService;
	private CustomCodeService customCodeService;
	private CustomCodeResponseUpdateDocumentByKeyValue callBackCustomCodeResponseUpdateDocumentByKeyValue;


	public static Package Instance
	{
		get{return _Instance;}
	}

	void Awake()
	{
		// Awake stores this component as the static instance that other code reaches through
		// Instance.
		_Instance = GetComponent<Package>();
	}

	// Use this for initialization
	void Start () {
		// The App42 client is built here, so GetPackage relies on Start having run before it sends
		// the user document.
		sp = new ServiceAPI(Constant.Instance.apiKey, Constant.Instance.secretKey);
	}

	public void Visible(bool _OnOff)
	{
		if (_OnOff) {
			// Page contents are filled before the panel is shown.
			SetScreen ();
		}
		_Visible.SetActive (_OnOff);
	}

	public void SetList()
	{
		int maxAir = 12;

		_PackageList.Clear ();

		// 1그룹
		if (Constant.Instance.userGroup == 1) {
			// Within each group the else-if chain adds at most one offer: the first whose aircraft
			// slot holds 'X' and whose save-data entry is not 2. With maxAir 12, the entries
			// checked are 92, 128 and 164 (20 + 12 × 3 × k for k = 2, 3, 4). The last offer checks
			// only its aircraft slot.
			if (Constant.Instance.userAirplaneIdx [3] == 'X'
			    && Constant.Instance.saveData1 [20 + maxAir * 3 * 2] != 2) {
				_PackageList.Add (0);
			} else if (Constant.Instance.userAirplaneIdx [5] == 'X'
			         && Constant.Instance.saveData1 [20 + maxAir * 3 * 3] != 2) {
				_PackageList.Add (1);
			} else if (Constant.Instance.userAirplaneIdx [18] == 'X'
			         && Constant.Instance.saveData1 [20 + maxAir * 3 * 4] != 2) {
				_PackageList.Add (2);
			} else if (Constant.Instance.userAirplaneIdx [22] == 'X') {
				_PackageList.Add (3);
			}

		} else //2그룹 
		{
			if (Constant.Instance.userAirplaneIdx [11] == 'X'
			    && Constant.Instance.saveData2 [20 + maxAir * 3 * 2] != 2) {
				_PackageList.Add (4);
			} else if (Constant.Instance.userAirplaneIdx [13] == 'X'
			         && Constant.Instance.saveData2 [20 + maxAir * 3 * 3] != 2) {
				_PackageList.Add (5);
			} else if (Constant.Instance.userAirplaneIdx [19] == 'X'
			         && Constant.Instance.saveData2 [20 + maxAir * 3 * 4] != 2) {
				_PackageList.Add (6);
			} else if (Constant.Instance.userAirplaneIdx [23] == 'X') {
				_PackageList.Add (7);
			}
		}
		// Packages 8 to 11 are listed for every player.
		_PackageList.Add (8);
		_PackageList.Add (9);
		_PackageList.Add (10);
		_PackageList.Add (11);

		if (Constant.Instance.userAirplaneIdx [29] == 'X' || Constant.Instance.userAirplaneIdx [30] == 'X') {
			_PackageList.Add (12);

		}

		if (Constant.Instance.userAirplaneIdx [7] == 'X' || Constant.Instance.userAirplaneIdx [15] == 'X') {
			_PackageList.Add (13);
		}

	}

	void SetScreen()
	{
		_Label [0].text = TableMgr.Text_UIGetText(TableMgr.package_Info [_PackageList [_NowPage]].packageText);
		_Label [1].text = TableMgr.Text_UIGetText(TableMgr.package_Info [_PackageList [_NowPage]].packageInfo);

		// A fixedPrice equal to the string "-1" hides the first price and moves the second to x 0.
		// Otherwise both prices show and the second sits at x 185.
		if (TableMgr.package_Info [_PackageList [_NowPage]].fixedPrice != "-1") {

			_Price[0].gameObject.SetActive(true);
			_Price[1].transform.localPosition = new Vector3(185,-182,0);
			_Label [2].text =  string.Format("{0} USD", TableMgr.package_Info [_PackageList [_NowPage]].fixedPrice);
		}
		else
		{
			_Price[0].gameObject.SetActive(false);
			_Price[1].transform.localPosition = new Vector3(0,-182,0);
		}
		_Label [3].text = string.Format("{0} USD", TableMgr.package_Info [_PackageList [_NowPage]].discountedPrice);

		// itemType -1 hides the slot, 0 shows a fighter sprite named from the product id, and 1
		// shows the item's icon with its count. The loop needs the UI arrays to be at least as
		// long as itemType.
		for (int i = 0; i < TableMgr.package_Info [_PackageList [_NowPage]].itemType.Length; i++) {
			switch (TableMgr.package_Info [_PackageList [_NowPage]].itemType [i]) {
			case -1:
				_ItemObj [i].SetActive (false);
				_ItemCnt [i].text = string.Empty;
				break;
			case 0:
				_ItemObj [i].SetActive (true);
				_ItemIcon [i].spriteName = string.Format ("item_fighter_{0}", TableMgr.package_Info [_PackageList [_NowPage]].itemProduct [i]);
				_ItemCnt [i].text = string.Empty;
				break;
			case 1:
				_ItemObj [i].SetActive (true);
				_ItemIcon [i].spriteName = TableMgr.item_info [TableMgr.package_Info [_PackageList [_NowPage]].itemProduct [i]].imageName;
				_ItemCnt [i].text = string.Format ("x {0}", TableMgr.package_Info [_PackageList [_NowPage]].itemValue [i]);
				break;
			}
		}
	}

	public void SetPage(int _Num)
	{
		// The list is rebuilt first, and an id that is not in it leaves page 0. For example, with
		// list [1, 8, 9, 10, 11], SetPage(9) stops at page 2. The screen is not redrawn here.
		SetList ();
		
		_NowPage = 0;
		
		if (_PackageList.Contains (_Num)) {
			for (int i = 0; i < _PackageList.Count; i++) {
				if(_PackageList[i] == _Num)
                {
                    break;
				}
				_NowPage++;
			}
		}
	}

	public void Click_Submit()
	{
		Visible (false);
	}

	public void Click_Next()
	{
		_NowPage++;
		// Wraps from the last page to the first; Click_Prev wraps the other way.
		if (_NowPage > _PackageList.Count - 1) {
			_NowPage = 0;
		}
		SetScreen ();
	}

	public void Click_Prev()
	{
		_NowPage--;
		if (_NowPage < 0) {
			_NowPage = _PackageList.Count - 1;
		}
		SetScreen ();
	}

	public void Click_Buy()
	{
		// The package id is offset by 6. GetPackage subtracts the same 6 to find the package, so
		// both places must change together.
		StoreCtl.selectidx = _PackageList[_NowPage] + 6;
		TagMgr.MainUIMgr.CreateWaitPopup ();
		WaitPopup.state = WaitPopup.STATE.Airplane;

		// Debug builds grant the package at once; other builds go through consumeProduct on the
		// IAB listener.
		if (Debug.isDebugBuild) {
			GetPackage ();
		} else {
            TagMgr.MyGoogleIABEventListener.consumeProduct();
		}

		Visible (false);
	}

	public void GetPackage()
	{
		// 1. 비행기 추가
		for (int i = 0; i < TableMgr.package_Info [StoreCtl.selectidx - 6].itemType.Length; i++) {
			switch (TableMgr.package_Info [StoreCtl.selectidx - 6].itemType [i]) {
			case -1:
				break;
			case 0:
				Constant.Instance.UdateUserAir (TableMgr.package_Info [StoreCtl.selectidx- 6].itemProduct [i], true);
				break;
			case 1:
				switch (TableMgr.package_Info [StoreCtl.selectidx - 6].itemProduct [i]) {
				case 0: //BP
					Constant.Instance.UpdateUser (Constant.Instance.userBP, 
					                              Constant.Instance.userM + TableMgr.package_Info [StoreCtl.selectidx - 6].itemValue [i],
					                              Constant.Instance.userGold);
					break;
				case 1://Gold
					Constant.Instance.UpdateUser (Constant.Instance.userBP, 
					                              Constant.Instance.userM, 
					                              Constant.Instance.userGold + TableMgr.package_Info [StoreCtl.selectidx - 6].itemValue [i]);
					break;
				default:
					Constant.Instance.UpdateItem (TableMgr.package_Info [StoreCtl.selectidx - 6].itemProduct [i],
					                              Constant.Instance.userItems [TableMgr.package_Info [StoreCtl.selectidx - 6].itemProduct [i]] + TableMgr.package_Info [StoreCtl.selectidx - 6].itemValue [i]);         
					break;
				}
				break;
			}
		}



		// The user document is sent only when CheckConnect leaves isConnect set; the local save
		// below happens either way.
		Constant.Instance.CheckConnect ();

		if (Constant.Instance.isConnect) {
			//포스트맨 추가 처리
			string METHOD_NAME = null; 
			JSONClass data = new JSONClass();

			METHOD_NAME = "UpdateDocumentByKeyValue";         
			data.Add("ver", Constant.Instance.APP_VERSION);         
			data.Add("dbName", Constant.Instance.dbName);         
			data.Add("collection", Constant.Instance.USER_COLLECTION);         
			data.Add("user", Constant.Instance.GetUserStr());

			if (Debug.isDebugBuild)
			{
				Debug.Log(data.ToString());
			}
			customCodeService = sp.BuildCustomCodeService();         
			customCodeService.RunJavaCode(METHOD_NAME, data, callBackCustomCodeResponseUpdateDocumentByKeyValue = new CustomCodeResponseUpdateDocumentByKeyValue());
		}

		TableMgr.SaveForEncrypt (true);
		// Pops and destroys the wait popup that Click_Buy created, so the two calls must stay
		// paired.
		DestroyObject((GameObject)TagMgr.MainUIMgr.waitPopup.Pop());
		TagMgr.MainPivot.ReSet ();
		TagMgr.MainUIMgr.CreatePopup (20);
	}
}
