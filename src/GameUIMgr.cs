/*
 * Runs the in-game UI of a flight game: it switches the pause, store, landing, reward, gyro and
 * touch-to-start panels, turns button presses into flags and speed changes on TagMgr.AirplaneCtl,
 * and spawns popups under Anchor. Store purchases and rewarded ads both end in Pause_ItemAdd,
 * which refills ammo, hp, shield or mission time from TableMgr.item_consumable. A purchase charges
 * currency through Constant.Instance and pushes a wait popup. When online it sends the user record
 * by an App42 custom-code call, which LateUpdate polls before BuyResult closes the purchase.
 * LateUpdate also polls the App42 account-creation sequence until CreateDB becomes 1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using System.IO;
using System.Security.Cryptography;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Security;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml.XPath;

using SimpleJSON;

using GoogleMobileAds.Api;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.storage;
using AssemblyCSharp;
using com.shephertz.app42.paas.sdk.csharp.customcode;

public class GameUIMgr : MonoBehaviour
{
	/// <summary>
	/// Index into TableMgr.item_consumable of the item a rewarded ad will grant; -1 means no ad
	/// grant is pending, and only while it is -1 does losing focus or pausing the app open the
	/// pause screen.
	/// </summary>
	static public int addItemConsumableInofIdx = -1;

	public GameObject S_M_G;

	public GameObject inGame;
	public GameObject landing;
	public GameObject pause;
	public GameObject gyroSetting;
	public GameObject touchScreen;
	public GameObject reward;

	public GameObject store_02;
	public GameObject UIGrid_G;
	public GameObject UIGrid_M;

	public GameObject tutorial;

	public GameObject inGame_touchMe;

	public GameObject GameText;
	public GameObject Bomb_empty_text;
	public GameObject rocket_empty_text;
	public GameObject refresh_empty_text;
	public GameObject gun_empty_text;
	public GameText autoCannon_empty_text;

    public GameObject npcHP;
	public GameObject npcHpGreenBar;
	public GameObject npcHpRedBar;

    public GameObject advertise;  //光告
	public GameObject itmeBtn;
	public GameObject pauseBtn;

	public GameObject _Popup;
	public GameObject _WaitPopup;
	public GameObject _PopupIngame;
	public GameObject _DropItemText;

	public GameObject autoCannon;

	public UISprite _Booster;
	public UISprite _VirtualPAD;
	public UISprite _Evasion;
	public Transform _EvastionIcon;
	public UISprite _Gun;
	public Transform _GunBullet;

	public Transform Anchor;

    
    /// <summary>
    /// Coin_SetActive and Cash_SetActive both toggle the same store_02 panel; the two stores differ
    /// only in which grid Pause_GoCoin or Pause_GoCash shows inside it.
    /// </summary>
    public void  Coin_SetActive(bool b)
	{
		store_02.SetActive(b);
	}

	public void Cash_SetActive(bool b)
	{
		store_02.SetActive(b);
	}

	/// <summary>
	/// Leaves pause for the store with UIGrid_M showing; does nothing while the landing result
	/// screen is up. Time.timeScale stays as the pause screen set it.
	/// </summary>
	public void Pause_GoCoin()
	{	
		if (landing.activeSelf == true) return;

		pause.SetActive (false);
		Coin_SetActive(true);
		UIGrid_G.SetActive(false);
		UIGrid_M.SetActive(true);
	}

	/// <summary>
	/// Same as Pause_GoCoin but shows UIGrid_G instead of UIGrid_M.
	/// </summary>
	public void Pause_GoCash()
	{
		if (landing.activeSelf == true) return;

		pause.SetActive (false);
		Cash_SetActive(true);
		UIGrid_G.SetActive(true);
		UIGrid_M.SetActive(false);
	}

	/// <summary>
	/// Hides both grids and the store before reopening pause, because InGame_Pause returns early
	/// while store_02 is still active.
	/// </summary>
	public void CoinCash_GoPause()
	{
		UIGrid_G.SetActive(false);
		UIGrid_M.SetActive(false);
		store_02.SetActive(false);
		InGame_Pause ();
	}

	/// <summary>
	/// Set back to false by InGame_GoLanding when it opens the landing screen.
	/// </summary>
	[System.NonSerialized]
	public bool isResult = false;
	private InterstitialAd interstitialResult;
	
	/// <summary>
	/// App42 entry point created in Start; every storage, user and custom-code service in this
	/// class is built from it, so those calls need Start to have run.
	/// </summary>
	private ServiceAPI sp;
	
	private StorageService storageService;
	
	private CustomCodeService customCodeService;
	/// <summary>
	/// Handle of the in-flight purchase update; while it is non-null LateUpdate polls it each
	/// frame, and it is set to null once a final status arrives.
	/// </summary>
	private CustomCodeResponseUpdateDocumentByKeyValue callBackCustomCodeResponseUpdateDocumentByKeyValue;

	public GameObject singleUI;
	public GameObject netUI;

	/// <summary>
	/// Set when inserting the new user document fails; from then on LateUpdate makes no more
	/// account-creation calls for the life of this component.
	/// </summary>
	private bool createError;
	private UserService userService;
	/// <summary>
	/// These three handles form the account-creation sequence in LateUpdate; a new find is issued
	/// only when all three are null, so at most one request of the sequence is outstanding.
	/// </summary>
	private UserResponseCreate callBackCreate;
	private StorageResponseInsert callBackInsertCreate;
	private StorageResponseFindDocumentKeyValue callBackFindDocumentByKeyValue;

	private Tutorial tuto;

	/// <summary>
	/// Each purchase path pushes one wait popup before it can reach BuyResult, which pops one,
	/// keeping the two paired. Pop on an empty Stack throws InvalidOperationException.
	/// </summary>
	[System.NonSerialized]
	public Stack waitPopup = new Stack();

	/// <summary>
	/// Finishes a purchase once the server answered or no connection was found: saves the local
	/// tables encrypted, removes the newest wait popup and shows popup 20. For an in-game purchase
	/// (state InGame) it first applies the item at Pause.idx through Pause_ItemAdd(true).
	/// </summary>
	void BuyResult()
	{
		TableMgr.SaveForEncrypt (true);
		GameObject DestroyObject0;
		DestroyObject0 = (GameObject)waitPopup.Pop ();
		Destroy( DestroyObject0 );
		switch( WaitPopup.state )
		{
		case WaitPopup.STATE.Gold :
			CreatePopup(20);
			break;
		case WaitPopup.STATE.MMoney:
			CreatePopup(20);
			break;
		case WaitPopup.STATE.InGame:
			Pause_ItemAdd( true );
			CreatePopup(20);
			break;
		}
	}

	/// <summary>
	/// Grants gold for store row StoreCtl.selectidx; the amount comes from the consumable that row
	/// points at, not from the row. Constant.Instance is updated before the network check, so
	/// offline the grant is kept locally and BuyResult runs at once, while online BuyResult waits
	/// for LateUpdate to see the response.
	/// </summary>
	public void GetGold()
	{
		int addidx = TableMgr.shop_exchange[StoreCtl.selectidx].ItemIndex;
		int cost = TableMgr.item_consumable[addidx].Gold;
		
		CreateWaitPopup();
		WaitPopup.state = WaitPopup.STATE.Gold;
		Constant.Instance.UpdateUser(Constant.Instance.userBP, Constant.Instance.userM, Constant.Instance.userGold + cost);

		// Rows 2 and above also set userFreeAD to 1; selectidx 1 leaves it unchanged, selectidx 3
		// sets it.
		if (2 <= StoreCtl.selectidx) {
			Constant.Instance.userFreeAD = 1;	
		}

		Constant.Instance.CheckConnect();
		if(Constant.Instance.isConnect){
			// The server method receives the whole user record from GetUserStr, so the local
			// UpdateUser above must come first for the new balance to be sent.
			string methodName = "UpdateDocumentByKeyValue";	
			
			JSONClass requestData = new JSONClass();
			requestData.Add("ver"		, Constant.Instance.APP_VERSION);
			requestData.Add("dbName"	, Constant.Instance.dbName);
			requestData.Add("collection", Constant.Instance.USER_COLLECTION);
			requestData.Add("user"		, Constant.Instance.GetUserStr());
			
			if (Debug.isDebugBuild) {
				Debug.Log(requestData.ToString());	
			}
			
			customCodeService = sp.BuildCustomCodeService ();
			customCodeService.RunJavaCode(methodName, requestData, callBackCustomCodeResponseUpdateDocumentByKeyValue = new CustomCodeResponseUpdateDocumentByKeyValue());
		} else {
			BuyResult();
		}
	}
	
	/// <summary>
	/// Exchanges gold for M money using store row StoreCtl.selectidx + 6, so selection 0 reads row
	/// 6 and selection 2 reads row 8. That row's Price_Gold is the gold charged and its item's
	/// Mmoney is the amount added.
	/// </summary>
	public void GetMMoney()
	{
		int requirementIdx = TableMgr.shop_exchange[StoreCtl.selectidx + 6].Price_Gold;
		int addidx = TableMgr.shop_exchange[StoreCtl.selectidx + 6].ItemIndex;
		int cost = TableMgr.item_consumable[addidx].Mmoney;
		
		// An equal balance is enough: 100 gold against a price of 100 goes through and leaves 0.
		// Short of gold, popup 6 is shown and nothing is charged.
		if(Constant.Instance.userGold >= requirementIdx)
		{
			CreateWaitPopup();
			
			WaitPopup.state = WaitPopup.STATE.MMoney;
			Constant.Instance.UpdateUser(Constant.Instance.userBP, Constant.Instance.userM + cost, Constant.Instance.userGold - requirementIdx);

			Constant.Instance.CheckConnect();
			if(Constant.Instance.isConnect){
				string methodName = "UpdateDocumentByKeyValue";	
				
				JSONClass requestData = new JSONClass();
				requestData.Add("ver"		, Constant.Instance.APP_VERSION);
				requestData.Add("dbName"	, Constant.Instance.dbName);
				requestData.Add("collection", Constant.Instance.USER_COLLECTION);
				requestData.Add("user"		, Constant.Instance.GetUserStr());

				if (Debug.isDebugBuild) {
					Debug.Log(requestData.ToString());	
				}
				
				customCodeService = sp.BuildCustomCodeService ();
				customCodeService.RunJavaCode(methodName, requestData, callBackCustomCodeResponseUpdateDocumentByKeyValue = new CustomCodeResponseUpdateDocumentByKeyValue());
			} else {
				BuyResult();
			}
		}
		else{
			
			CreatePopup(6);
		}
	}

	public string appVersion = "1.0"; // Change it only if you have different version
	public string appId = string.Empty; // Get this and the zone from your AdColony account
	public string zoneString = string.Empty;
	/// <summary>
	/// Configures AdColony before any Start runs and registers both callbacks that can grant an ad
	/// reward.
	/// </summary>
	void Awake() {
		appId = "YOUR_ADCOLONY_APP_ID";
		zoneString = "YOUR_ADCOLONY_ZONE_ID";
		
		AdColony.Configure(appVersion, appId, zoneString); // zoneString는 여러개로 할수 있으니 zoneString, zoneString2 이런식으로 넣어도 됨
		AdColony.OnVideoFinished = OnVideoFinished; // OnVideoFinished  callback 메소드 등록 동영상 재생이 끝나면 호출됨.
		AdColony.OnV4VCResult = OnV4VCResult;		// OnV4VCResult  callback 메소드 등록 reward등등 아이템 교환이 있을때 호출되는듯..
	}

	/// <summary>
	/// Grants the pending ad item only when a video finished and was shown, then clears the index
	/// in every case. OnV4VCResult also grants on success; whichever runs first resets the index to
	/// -1, so the item is added once even if both fire.
	/// </summary>
	public void OnVideoFinished(bool ad_shown) {
		if (ad_shown && GameUIMgr.addItemConsumableInofIdx != -1) {
			Pause_ItemAdd(false);
		}
		GameUIMgr.addItemConsumableInofIdx = -1;
	}
	
	/// <summary>
	/// On failure the index stays set, so OnVideoFinished can still grant or clear it; name and
	/// amount are not used.
	/// </summary>
	private void OnV4VCResult(bool success, string name, int amount) { // 리턴 변수 3개 있음.
		// name <- 아이템 이름. 등록했었음.리턴해줌.
		if (success) {
			if (GameUIMgr.addItemConsumableInofIdx != -1) {
				Pause_ItemAdd(false);
			} 
			GameUIMgr.addItemConsumableInofIdx = -1;
		}
	}
	
	/// <summary>
	/// With prePopUp false the ShowV4VC branch runs and the video plays without an offer dialog;
	/// when no V4VC video is ready in zoneString it only logs.
	/// </summary>
	public void UnityAdShow() {
		// V4VC가 사용 가능한지 확인,
		// V4VC <- 광고 보고 reward 주는거 인듯.. 
		if (AdColony.IsV4VCAvailable(zoneString)) {
			bool saveImmediately = false;
			bool prePopUp = false;
			
			// prePopup 있으면 보여줌.
			if (prePopUp) {
				AdColony.OfferV4VC(saveImmediately, zoneString);
			} else { // 물론 없으면 안보여줌.
				AdColony.ShowV4VC(saveImmediately, zoneString);
			}
		} else {
			Debug.Log("V4VC Ad Not Available");
		}
	}

	/// <summary>
	/// These Active... methods only switch a hint object on when it is off; none of them switches
	/// it off.
	/// </summary>
	public void ActiveGameText(){
		if(!GameText.activeSelf)
		{
			GameText.SetActive(true);
		}
	}

	public void ActiveBomb_empty_text(){
		if(!Bomb_empty_text.activeSelf)
		{
			Bomb_empty_text.SetActive(true);
		}
	}

	public void Activerocket_empty_text(){
		if(!rocket_empty_text.activeSelf)
		{
			rocket_empty_text.SetActive(true);
		}
	}

	public void Activerefresh_empty_text(){
		if(!refresh_empty_text.activeSelf)
		{
			refresh_empty_text.SetActive(true);
		}
	}

	public void Activegun_empty_text(){
		if(!gun_empty_text.activeSelf)
		{
			gun_empty_text.SetActive(true);
		}
	}

	/// <summary>
	/// Unlike the other hints, DeleteTime is first set to the plane's auto-cannon cool time, and
	/// this happens on every call, even while the hint is already showing.
	/// </summary>
	public void ActiveAutoCannon_empty_text(){
		autoCannon_empty_text.DeleteTime = TagMgr.AirplaneCtl.autoCannonCoolTime;
		if(!autoCannon_empty_text.gameObject.activeSelf)
		{
			autoCannon_empty_text.gameObject.SetActive(true);
		}
	}




	/// <summary>
	/// Shows singleUI for single play or netUI otherwise and hides the other; a null reference is
	/// skipped.
	/// </summary>
	public void SetUI( bool isSingle )
	{
		if (isSingle) {
			if(this.singleUI != null) {
				this.singleUI.SetActive(true);
			}
			
			if(this.netUI != null) {
				this.netUI.SetActive(false);
			}
		}
		else {
			if(this.singleUI != null) {
				this.singleUI.SetActive(false);
			}
			
			if(this.netUI != null) {
				this.netUI.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Each present button is first activated and reset (cool time 0, the gun through GunReSet) and
	/// only then hidden in single mode, so the reset runs while the object is active. The gun
	/// button stays visible in both modes; null buttons are skipped.
	/// </summary>
	public void InitBoosterBtn( bool isSingle = true )
	{
		if(TagMgr.BtnBomb != null) {	
			TagMgr.BtnBomb.gameObject.SetActive(true);
			TagMgr.BtnBomb.SetCoolTime(0f);
			if(isSingle) {
				TagMgr.BtnBomb.gameObject.SetActive(false);
			}
		}
		
		if(TagMgr.BtnBoosterUp != null) {
			TagMgr.BtnBoosterUp.gameObject.SetActive(true);
			TagMgr.BtnBoosterUp.SetCoolTime(0f);
			if(isSingle) {
				TagMgr.BtnBoosterUp.gameObject.SetActive(false);
			}
		}
		
		if(TagMgr.BtnGun != null) {
			TagMgr.BtnGun.gameObject.SetActive(true);
			TagMgr.BtnGun.GunReSet();
		}
		
		if(TagMgr.BtnMissile != null) {
			TagMgr.BtnMissile.gameObject.SetActive(true);
			TagMgr.BtnMissile.SetCoolTime(0f);
			if(isSingle) {
				TagMgr.BtnMissile.gameObject.SetActive(false);
			}
		}
		
		if(TagMgr.BtnDummy != null) {
			TagMgr.BtnDummy.gameObject.SetActive(true);
			TagMgr.BtnDummy.SetCoolTime(0f);
			if(isSingle) {
				TagMgr.BtnDummy.gameObject.SetActive(false);
			}
		}
	}

	//유니티 엡이 시작할때 호출됨.
	void Start () {
		// Registers this instance for TagMgr.GameUIMgr users; Landing_ReStart calls Start again in
		// dogfight, which reruns this whole reset.
		TagMgr.GameUIMgr = this;

		advertise.SetActive(false);
		// Dogfight hides the item and pause buttons; other modes show them.
		if (PhotonMgr.isDogFight == true) {
			itmeBtn.SetActive(false);
			pauseBtn.SetActive(false);
			pauseBtn.SetActive(false);
		}
		else {
			itmeBtn.SetActive(true);
			pauseBtn.SetActive(true);
		}

		// Creates the App42 client that GetGold, GetMMoney, Pause_ItemGet and LateUpdate build
		// services from.
		sp = new ServiceAPI (Constant.Instance.apiKey, Constant.Instance.secretKey); // API에 키값을 주고, 키값 비밀키 겟

		// The child camera is cached for SetCamDepth. All panels start hidden except the
		// touch-to-start screen, which TouchScreen_GameStar dismisses.
		camera = base.GetComponentInChildren<Camera>();
		this.S_M_G.SetActive(false);
		this.inGame.SetActive(false);
		this.landing.SetActive(false);
		this.pause.SetActive(false);
		this.touchScreen.SetActive(true);
		this.inGame_touchMe.SetActive(false);
		this.gyroSetting.SetActive(false);
		// The field is static and outlives the scene, so any ad grant left from an earlier run is
		// cleared here.
		GameUIMgr.addItemConsumableInofIdx = -1;
		
		// Outside the tutorial the auto-cannon button follows whether the plane's table index is
		// unlocked; in dogfight it is shown regardless, and in a tutorial outside dogfight it
		// keeps its scene state.
		if (MainUIMgr.isTutorial == false) {
			autoCannon.SetActive (Constant.Instance.IsUnlocked (TagMgr.AirplaneCtl.tableIndex));
		}
        if (PhotonMgr.isDogFight == true) {
            autoCannon.SetActive(true);
        }
        this.SettingButton ();
	}
	
	/// <summary>
	/// Lays out the controls for TableMgr.virtualPAD with NGUI anchors (relative point, pixel
	/// offset). Mode 0 shows the booster button without the pad; mode 1 shows the pad and hides the
	/// booster; mode 2 shows both, moves the booster into the gun's slot, the gun into the evasion
	/// slot, shrinks their icons to 0.8 and puts evasion left of center. Other values change
	/// nothing.
	/// </summary>
	public void SettingButton () {
		switch (TableMgr.virtualPAD) {
		case 0 :
			this._Booster.gameObject.SetActive (true);
			this._Booster.leftAnchor.Set(0.5f, -604.0f);
			this._Booster.rightAnchor.Set(0.5f, -434.0f);
			this._Booster.bottomAnchor.Set(0.0f, 26.0f);
			this._Booster.topAnchor.Set(0.0f, 200.0f);
			this._VirtualPAD.gameObject.SetActive (false);
			this._EvastionIcon.localScale = Vector3.one;
			this._Evasion.leftAnchor.Set(0.5f, 279.0f);
			this._Evasion.rightAnchor.Set(0.5f, 411.0f);
			this._Evasion.bottomAnchor.Set(0f, 21.0f);
			this._Evasion.topAnchor.Set(0f, 153.0f);
			this._GunBullet.localScale = Vector3.one;
			this._Gun.leftAnchor.Set(0.5f, 431.0f);
			this._Gun.rightAnchor.Set(0.5f, 605.0f);
			this._Gun.bottomAnchor.Set(0.0f, 24.0f);
			this._Gun.topAnchor.Set(0.0f, 188.0f);
			break;
		case 1 :
			this._Booster.gameObject.SetActive (false);
			this._Booster.leftAnchor.Set(0.5f, -604.0f);
			this._Booster.rightAnchor.Set(0.5f, -434.0f);
			this._Booster.bottomAnchor.Set(0.0f, 26.0f);
			this._Booster.topAnchor.Set(0.0f, 200.0f);
			this._VirtualPAD.gameObject.SetActive (true);
			this._EvastionIcon.localScale = Vector3.one;
			this._Evasion.leftAnchor.Set(0.5f, 279.0f);
			this._Evasion.rightAnchor.Set(0.5f, 411.0f);
			this._Evasion.bottomAnchor.Set(0f, 21.0f);
			this._Evasion.topAnchor.Set(0f, 153.0f);
			this._GunBullet.localScale = Vector3.one;
			this._Gun.leftAnchor.Set(0.5f, 431.0f);
			this._Gun.rightAnchor.Set(0.5f, 605.0f);
			this._Gun.bottomAnchor.Set(0.0f, 24.0f);
			this._Gun.topAnchor.Set(0.0f, 188.0f);
			break;
		case 2 :
			this._Booster.gameObject.SetActive (true);
			this._Booster.leftAnchor.Set(0.5f, 431.0f);
			this._Booster.rightAnchor.Set(0.5f, 605.0f);
			this._Booster.bottomAnchor.Set(0.0f, 24.0f);
			this._Booster.topAnchor.Set(0.0f, 188.0f);
			this._VirtualPAD.gameObject.SetActive (true);
			this._EvastionIcon.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			this._Evasion.leftAnchor.Set(0.5f, -315.0f);
			this._Evasion.rightAnchor.Set(0.5f, -215.0f);
			this._Evasion.bottomAnchor.Set(0f, 38.0f);
			this._Evasion.topAnchor.Set(0f, 138.0f);
			this._GunBullet.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			this._Gun.leftAnchor.Set(0.5f, 279.0f);
			this._Gun.rightAnchor.Set(0.5f, 411.0f);
			this._Gun.bottomAnchor.Set(0f, 21.0f);
			this._Gun.topAnchor.Set(0f, 153.0f);
			break;
		}
	}
	
	/// <summary>
	/// Backgrounding the app opens the pause screen, except in dogfight and while an ad grant is
	/// pending, so leaving for a rewarded video does not pause the game.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
        if (PhotonMgr.isDogFight == false) {
            if (pauseStatus)
            {
                if (GameUIMgr.addItemConsumableInofIdx == -1)
                {
                    InGame_Pause();
                }
            }
        }
	}

	/// <summary>
	/// Same rule on losing focus; regaining focus does nothing.
	/// </summary>
	void OnApplicationFocus( bool focusStatus )
	{
		if (focusStatus) {
				
		}
		else {
			if( GameUIMgr.addItemConsumableInofIdx == -1 && PhotonMgr.isDogFight == false )
			{
				InGame_Pause();
			}
		}
	}

	/// <summary>
	/// Each frame: checks connectivity, handles the back key, polls the purchase response and
	/// advances account creation.
	/// </summary>
	void LateUpdate()
	{
		Constant.Instance.CheckConnect();
		
		// Back is ignored while a wait state is set. Priority: submit the pad setting, else leave
		// the store to pause, else resume from pause, else pause.
		if(UnityEngine.Input.GetKeyUp(KeyCode.Escape) && WaitPopup.state == WaitPopup.STATE.None){
			if(VirtualPADSetting.Instance._Visible.activeSelf) {
				VirtualPADSetting.Instance.Click_Submit();
			}
			else if(this.store_02.activeSelf){
				this.store_02.SetActive(false);
				InGame_Pause();
			}
			else if(this.pause.activeSelf){
				Pause_InGame();
			}
			else{
				InGame_Pause();
			}
		}
		
		// Purchase results are polled each frame rather than handled in a callback. The handle is
		// cleared before BuyResult so the result is applied only once. A failed cloud update ends
		// the purchase the same way, as the lab does: it is kept and saved on the device.
		if (callBackCustomCodeResponseUpdateDocumentByKeyValue != null)
		{
			if (Constant.STATUS_SUCCESS == callBackCustomCodeResponseUpdateDocumentByKeyValue.getAttErrorCode())
			{
				callBackCustomCodeResponseUpdateDocumentByKeyValue = null;
				BuyResult();
			}
			else if (Constant.STATUS_WATEING == callBackCustomCodeResponseUpdateDocumentByKeyValue.getAttErrorCode())
			{
				
			}
			else
			{
				callBackCustomCodeResponseUpdateDocumentByKeyValue = null;
				BuyResult();
			}
		}

		// Account creation runs until CreateDB is 1: find the user document by name; if the find
		// fails, create the App42 user; after CreateUser returns, insert the user document. A
		// successful find or insert sets CreateDB to 1 and saves; a failed insert sets createError
		// and stops the sequence.
		if(Constant.Instance.CreateDB == 0)
		{
			Constant.Instance.CheckConnect();
			if(Constant.Instance.isConnect){
				
				// Debug builds use the device identifier as user name, assigned again each frame
				// while CreateDB is 0.
				if (Debug.isDebugBuild) {
					Constant.Instance.userName = SystemInfo.deviceUniqueIdentifier;
				}

				if(!createError) {
					if(callBackCreate == null && callBackInsertCreate == null && callBackFindDocumentByKeyValue == null)
					{
						storageService = sp.BuildStorageService ();
						storageService.FindDocumentByKeyValue (Constant.Instance.dbName, Constant.Instance.USER_COLLECTION, Constant.Instance.userNameKey, Constant.Instance.userName, callBackFindDocumentByKeyValue = new StorageResponseFindDocumentKeyValue());
					}
					
					// A failed CreateUser leads to the same insert as a success.
					if(callBackCreate != null)
					{
						Debug.Log (callBackCreate.getAttErrorCode());
						if(Constant.STATUS_SUCCESS == callBackCreate.getAttErrorCode()){
							callBackCreate = null;
							//insert
							storageService = sp.BuildStorageService ();
							storageService.InsertJSONDocument(Constant.Instance.dbName, Constant.Instance.USER_COLLECTION, Constant.Instance.GetUserStr(), callBackInsertCreate = new StorageResponseInsert());
							
						}
						else if(Constant.STATUS_WATEING == callBackCreate.getAttErrorCode()){
						}
						else{
							callBackCreate = null;
							//insert
							storageService = sp.BuildStorageService ();
							storageService.InsertJSONDocument(Constant.Instance.dbName, Constant.Instance.USER_COLLECTION, Constant.Instance.GetUserStr(), callBackInsertCreate = new StorageResponseInsert());
						}
					}
					
					// Checked after the create branch, so a CreateUser issued here is first polled
					// on the next frame.
					if(callBackFindDocumentByKeyValue != null)
					{
						Debug.Log (callBackFindDocumentByKeyValue.getAttErrorCode());
						if(Constant.STATUS_SUCCESS == callBackFindDocumentByKeyValue.getAttErrorCode()){
							callBackFindDocumentByKeyValue = null;
							Constant.Instance.CreateDB = 1;
							TableMgr.SaveForEncrypt(true);
						}
						else if(Constant.STATUS_WATEING == callBackFindDocumentByKeyValue.getAttErrorCode()){
						}
						else{
							callBackFindDocumentByKeyValue = null;
							//create
							userService = sp.BuildUserService();
							userService.CreateUser(Constant.Instance.userName, Constant.Instance.password, Constant.Instance.userName+Constant.Instance.emailId, callBackCreate = new UserResponseCreate ());
						}
					}
					
					// As with the other handles, the waiting status keeps the handle so the same
					// request is polled again next frame.
					if(callBackInsertCreate != null)
					{
						Debug.Log (callBackInsertCreate.getAttErrorCode());
						if(Constant.STATUS_SUCCESS == callBackInsertCreate.getAttErrorCode()){
							callBackInsertCreate = null;
							Constant.Instance.CreateDB = 1;
							TableMgr.SaveForEncrypt(true);
						}
						else if(Constant.STATUS_WATEING == callBackInsertCreate.getAttErrorCode()){
						}
						else{
							createError = true;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Ends the gyro setup opened by Pause_GyroReSetting: shows NPC hp bars again, calls
	/// InitAcceleration on the plane and restores time to 1.
	/// </summary>
	public void ReGyroSetting () {
		TagMgr.GameUIMgr.npcHP.SetActive (true);
		TagMgr.AirplaneCtl.InitAcceleration ();
		this.gyroSetting.SetActive (false);
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Shows the result interstitial only when it exists and has loaded; otherwise it prints and
	/// shows nothing.
	/// </summary>
	public void GoogleAdShowResult()
	{
		if (this.interstitialResult != null && this.interstitialResult.IsLoaded())
		{
			this.interstitialResult.Show();
		}
		else
		{
			print("interstitialResult is not ready yet.");
		}
	}
	
	/// <summary>
	/// Opens the in-game item popup in its -1 layout and freezes time; the popup reads
	/// addItemConsumableInofIdx, which must name a valid item by then.
	/// </summary>
	public void ShowAd () {
		CreatePopupIngame (-1);
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Found among the children in Start; SetCamDepth needs Start to have run.
	/// </summary>
	[System.NonSerialized]
	public Camera camera;
	public void SetCamDepth(int depth) {
		this.camera.depth = depth;
	}

	/// <summary>
	/// Spawns a popup under Anchor with its local transform reset so it takes the anchor's
	/// position, rotation and scale; popupidx picks the layout, e.g. 20 after a purchase, 3 or 4
	/// when gold or M money is short.
	/// </summary>
	public void CreatePopup(int popupidx)
	{
		GameObject go = GameObject.Instantiate(_Popup);
		go.transform.parent = Anchor;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		
		Popup popup = go.GetComponent<Popup>();
		popup.SetPopup(popupidx);
	}
	
	/// <summary>
	/// Uses layout 0 with the caller's text and returns the object so the caller can keep or
	/// destroy it.
	/// </summary>
	public GameObject CreatePopup(string str)
	{
		GameObject go = GameObject.Instantiate(_Popup);
		go.transform.parent = Anchor;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		
		Popup popup = go.GetComponent<Popup>();
		popup.SetPopup(0);
		popup.SetText(str);
		return go;
	}
	
	public void CreateDropItemText(string s)
	{
		GameObject go = GameObject.Instantiate(_DropItemText);
		go.transform.parent = Anchor;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		
		DropItemText popup = go.GetComponent<DropItemText>();
		popup.SetText(s);
	}
	
	/// <summary>
	/// Description and icon come from addItemConsumableInofIdx, not popupidx, so that index must be
	/// set first (CreateAdButton does it). Icons: 0 repair, 1 missile, 2 barrier, 3 add-timer;
	/// other types show none.
	/// </summary>
	public void CreatePopupIngame(int popupidx)
	{
		GameObject go = GameObject.Instantiate(_PopupIngame);
		go.transform.parent = Anchor;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		PopupIngame pi = go.GetComponent<PopupIngame> ();
		pi.SetPopup (popupidx);
		pi.itemDes.text = TableMgr.Item_Consumable_Desc (GameUIMgr.addItemConsumableInofIdx);
		switch (TableMgr.item_consumable[GameUIMgr.addItemConsumableInofIdx].ItemType) {
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.MISSILE : 
			pi.icons[1].SetActive(true);
			break;
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.REPAIR : 
			pi.icons[0].SetActive(true);
			break;
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.BARRIER : 
			pi.icons[2].SetActive(true);
			break;
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.ADDTIMER : 
			pi.icons[3].SetActive(true);
			break;
		}

	}
	/// <summary>
	/// Only when a V4VC video is ready does it record the item the ad will grant, show the
	/// advertise button and hide the item button; otherwise nothing changes.
	/// </summary>
	public void CreateAdButton( int ConsumableInofIdx )
	{
		if( AdColony.IsV4VCAvailable(zoneString) ) {
			GameUIMgr.addItemConsumableInofIdx = ConsumableInofIdx;
			advertise.SetActive( true );
			itmeBtn.SetActive( false );
		}
	}
	/// <summary>
	/// Pushed so BuyResult can pop and destroy it; each call needs a matching BuyResult.
	/// </summary>
	public void CreateWaitPopup()
	{
		GameObject go = GameObject.Instantiate(_WaitPopup);
		go.transform.parent = Anchor;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;

		waitPopup.Push(go);
	}
	
	/// <summary>
	/// Bar is parented under npcHP, so hiding npcHP on pause or landing hides every bar.
	/// </summary>
	public GameObject CreateNpcHpBar (bool isGreen) {
		GameObject go;

		if (isGreen == true) {
			go = GameObject.Instantiate(npcHpGreenBar);
		}
		else {
			go = GameObject.Instantiate(npcHpRedBar);
		}
		go.transform.parent = npcHP.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
	
	#region		GAMEMGR ONCLICK FUNC

	/// <summary>
	/// The tutorial component is looked up once and cached. Pausing is skipped while the start,
	/// tutorial, landing, store, gyro or reward screen is up.
	/// </summary>
	public void InGame_Pause ()
	{
		if (this.tuto == null) {
			this.tuto = tutorial.GetComponent<Tutorial>();
		}
		
		if (this.touchScreen.activeSelf 
		    || this.tuto.isTutorialActive()
		    || this.landing.activeSelf
		    || this.store_02.activeSelf
		    || this.gyroSetting.activeSelf
		    || this.reward.activeSelf
		    ) {
		    return;
		}

		if (Debug.isDebugBuild) {
			Debug.Log ("OnClickPause()");
		}

		// Speed is reset from MoveSpeed() and the flag cleared, so a later InGame_BoosterUpRelease
		// skips its subtraction instead of lowering speed twice.
		if (TagMgr.AirplaneCtl.isBoosterUp == true) {
			TagMgr.AirplaneCtl.isBoosterUp = false;
			TagMgr.AirplaneCtl.speed = TagMgr.AirplaneCtl.MoveSpeed();
		}

		this.npcHP.SetActive (false);
		this.inGame.SetActive (false);
		this.pause.SetActive (true);
		this.S_M_G.SetActive (true);
		
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Ends the round when the touch-me prompt is already up, time has run out, hp is 0 or less, or
	/// Landing.isComplete is false; otherwise it only shows the touch-me prompt, so a second call
	/// ends the round.
	/// </summary>
	public void InGame_GoLanding ()
	{
		if (inGame_touchMe.activeSelf == true
		    || TagMgr.SpotCtl.LimitedTime <= 0 
		    || TagMgr.AirplaneCtl.hp <= 0
		    || Landing.isComplete == false 
		    ) {

			// The reward screen comes first when it is not yet up, landing is complete and the
			// mission's Reward_Gacha is 0 or more; the next call, with reward active, hides it and
			// opens landing. A mission with Reward_Gacha -1 goes straight to landing.
			if (this.reward.activeSelf == true
			    || Landing.isComplete == false
			    || TableMgr.mission[EpisodeCtl.CurrentMissionIdx ()].Reward_Gacha < 0
			    ) {
				
				reward.SetActive (false);
				
				this.S_M_G.SetActive (true);
				this.landing.SetActive (true);
				if (null == TagMgr.Landing) {
					TagMgr.Landing = landing.GetComponent<Landing> ();
				}
				TagMgr.Landing.SetLanding ();
				TagMgr.GameUIMgr.isResult = false;

			}
			else {
				reward.SetActive (true);
			}
	
			this.npcHP.SetActive (false);
			this.inGame.SetActive (false);
			
			Time.timeScale = 0;
			
		} else {
			inGame_touchMe.SetActive (true);
		}
	}

	/// <summary>
	/// The prompt is active whenever this button is pressed, so the call ends the round.
	/// </summary>
	public void InGame_TouchMe () {
		InGame_GoLanding ();
	}

	/// <summary>
	/// Gun and auto-cannon exclude each other: each press is ignored while the other is held.
	/// </summary>
	public void InGame_GunPress ()
	{		
		if (TagMgr.AirplaneCtl.isAutoCannon) {
			return;
		}
		
		TagMgr.AirplaneCtl.isGun = true;

		TagMgr.BtnGun.SetGunAction (true);
		
		if (Debug.isDebugBuild) {
			Debug.Log ("InGame_GunPress");
		}
	}
	
	public void InGame_GunRelease ()
	{	
		TagMgr.AirplaneCtl.isGun = false;
		
		TagMgr.BtnGun.SetGunAction (false);

		if (Debug.isDebugBuild) {
			Debug.Log ("InGame_GunRelease");
		}
	}

	public void InGame_AutoCannonPress ()
	{		
		if (TagMgr.AirplaneCtl.isGun) {
			return;
		}
		
		TagMgr.AirplaneCtl.isAutoCannon = true;
	}
	
	public void InGame_AutoCannonRelease ()
	{	
		TagMgr.AirplaneCtl.isAutoCannon = false;
	}

	/// <summary>
	/// The isBoosterUp flag keeps press and release paired: speed 10 with boosterUpAdd 5 becomes 15
	/// on press, stays 15 on a repeated press and returns to 10 on release.
	/// </summary>
	public void InGame_BoosterUpPress ()
	{		
		if (TagMgr.AirplaneCtl.isBoosterUp == false) {
			TagMgr.AirplaneCtl.isBoosterUp = true;
			TagMgr.AirplaneCtl.speed += TagMgr.AirplaneCtl.boosterUpAdd;
		}
		
		if (Debug.isDebugBuild) {
			Debug.Log ("InGame_BoosterUpPress");
		}
	}
	
	public void InGame_BoosterUpRelease ()
	{	
		if (TagMgr.AirplaneCtl.isBoosterUp == true) {
			TagMgr.AirplaneCtl.isBoosterUp = false;
			TagMgr.AirplaneCtl.speed -= TagMgr.AirplaneCtl.boosterUpAdd;
		}
		
		
		if (Debug.isDebugBuild) {
			Debug.Log ("InGame_BoosterUpRelease");
		}
	}

	/// <summary>
	/// Press acts only when the photonView is not mine, calling InitBomb; for the own view
	/// everything happens on release.
	/// </summary>
	public void InGame_BombPress () {
		if (Debug.isDebugBuild) {
			Debug.Log ("InGame_BombRelease()");
		}
		if (TagMgr.AirplaneCtl.photonView.isMine == true) {
		} else {
			TagMgr.AirplaneCtl.InitBomb();
		}
	}
	
	/// <summary>
	/// Release fires through BombShootNet when the photonView is mine and through Bomb otherwise.
	/// </summary>
	public void InGame_BombRelease () {
		if (Debug.isDebugBuild) {
			Debug.Log ("InGame_BombRelease()");
		}
		if (TagMgr.AirplaneCtl.photonView.isMine == true) {
				TagMgr.AirplaneCtl.BombShootNet();
		} else {
				TagMgr.AirplaneCtl.Bomb();
		}
	}
	
	/// <summary>
	/// Press sets isMissile and release clears it, so the flag is true only while the button is
	/// held.
	/// </summary>
	public void InGame_MissilePress ()
	{
		if (Debug.isDebugBuild) {
			Debug.Log ("InGame_MissilePress");
		}
		
		TagMgr.AirplaneCtl.isMissile = true;
	}
	
	public void InGame_MissileRelease ()
	{
		if (Debug.isDebugBuild) {
			Debug.Log ("InGame_MissileRelease");
		}
		
		TagMgr.AirplaneCtl.isMissile = false;
	}
	
	/// <summary>
	/// The dummy fires on release.
	/// </summary>
	public void InGame_DummyRelease ()
	{
		TagMgr.AirplaneCtl.Dummy();

		if (Debug.isDebugBuild) {
			Debug.Log ("InGame_DummyRelease");
		}
	}
	
	/// <summary>
	/// In dogfight the round restarts in the same scene: game marked paused, room reopened, plane
	/// respawned, score reset, mission timer restarted and Start rerun to reset the UI; then
	/// ReStartRedy(1) goes to all players by RPC, or is called directly offline. Otherwise the
	/// loading scene loads the tutorial, menu or game scene.
	/// </summary>
	public void Landing_ReStart ()
	{
		if (Debug.isDebugBuild) {
			Debug.Log ("Landing_ReStart()");
		}
				
		if (PhotonMgr.isDogFight == true) {
			TagMgr.GameMgr.isPause = true;
			PhotonNetwork.room.IsOpen = true;

			TagMgr.AirplaneCtl.Respone();
			ScoreExtensions.ScoreInit( TagMgr.AirplaneCtl.photonView.owner );

			TagMgr.MissionTimer.Start ();

			this.Start ();

			if (PhotonNetwork.offlineMode == true) {
				TagMgr.AirplaneCtl.ReStartRedy( 1 );
			}
			else {
				TagMgr.AirplaneCtl.photonView.RPC ("ReStartRedy", PhotonTargets.All, 1);
			}
		}
		else {
			// Tutorial group 1 gets the C tutorial and group 2 the A tutorial; any other group
			// leaves sceneName as it was.
			if (MainUIMgr.isTutorial == true) {
				if (Constant.Instance.userGroup == 1) {
					LoadingMgr.sceneName = LoadingMgr.SCENE_C_TUTORIAL;
				}
				else if (Constant.Instance.userGroup == 2) {
					LoadingMgr.sceneName = LoadingMgr.SCENE_A_TUTORIAL;
				}
				
				SceneManager.LoadScene ("LoadingUIScene");
			}
			else if (TableMgr.choice_camp_pop == 1) {
				LoadingMgr.sceneName = LoadingMgr.SCENE_MENU;
				SceneManager.LoadScene ("LoadingUIScene");
			}
			else {
				LoadingMgr.sceneName = LoadingMgr.SCENE_GAME;
				SceneManager.LoadScene ("LoadingUIScene");
			}
		}
		
		// Time is restored on both paths, since the screen that led here had frozen it.
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Returns from pause to play: shows NPC bars and the in-game panel and resumes time.
	/// </summary>
	public void Pause_InGame ()
	{
		if (Debug.isDebugBuild) {
			Debug.Log ("Pause_InGame()");
		}
		
		TagMgr.GameUIMgr.npcHP.SetActive (true);
		this.pause.SetActive (false);
		this.S_M_G.SetActive (false);
		this.inGame.SetActive (true);
		
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Clears the last mission result, sets the menu state to Main, disconnects Photon and goes
	/// through the loading scene to the menu.
	/// </summary>
	public void Pause_MainMenu ()
	{
		TableMgr.LastMissionSuccess = false;
		if (Debug.isDebugBuild) {
			Debug.Log ("Pause_MainMenu()");
		}
		
		MainUIMgr.isTutorial = false;
		MainUIMgr.SetState (MainUIMgr.STATE.Main);
		LoadingMgr.sceneName = LoadingMgr.SCENE_MENU;
		TagMgr.PhotonMgr.Disconnect();
		SceneManager.LoadScene ("LoadingUIScene");
		
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Like Pause_MainMenu, but also sets LastSelMission to -1 and does not change the menu state
	/// or the Photon connection.
	/// </summary>
	public void Pause_SelectMission ()
	{
		TableMgr.LastSelMission = -1;
		TableMgr.LastMissionSuccess = false;
		if (Debug.isDebugBuild) {
			Debug.Log ("Pause_SelectMission()");
		}
		
		MainUIMgr.isTutorial = false;
		LoadingMgr.sceneName = LoadingMgr.SCENE_MENU;
		SceneManager.LoadScene ("LoadingUIScene");
		
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Opens gyro setup over the in-game view; time stays frozen from pause until ReGyroSetting
	/// sets it to 1.
	/// </summary>
	public void Pause_GyroReSetting ()
	{
		this.pause.SetActive (false);
		this.S_M_G.SetActive (false);
		this.inGame.SetActive (true);
		this.gyroSetting.SetActive (true);
	}

	/// <summary>
	/// Hides the pause panels and shows the virtual-pad setting; the back key in LateUpdate submits
	/// it.
	/// </summary>
	public void Pause_VirtualPADSetting ()
	{
		this.pause.SetActive (false);
		this.S_M_G.SetActive (false);
		VirtualPADSetting.Instance.Visible (true);
	}

	/// <summary>
	/// Applies one consumable to the plane. isInGame true takes the item from Pause.idx, bought
	/// from pause; false takes addItemConsumableInofIdx from an ad and sets the matching isAd flag
	/// on the plane. STARTTIMER, LIMITEDTIME, ACCUMULATEDTIME and REUSERESULT do nothing.
	/// </summary>
	public void Pause_ItemAdd ( bool isInGame )
	{
		int itemidx = addItemConsumableInofIdx;
		if (isInGame) {
			itemidx = Pause.idx;
		}
		else {
			if (Debug.isDebugBuild) {
				addItemConsumableInofIdx = -1;
			}
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("아이템 구입 인덱스: "+itemidx);

			Debug.Log ("itemidx : " + itemidx);
			
			//아이템 이름
			Debug.Log (TableMgr.Item_Consumable_Name (itemidx));
			//아이템 설명
			Debug.Log (TableMgr.Item_Consumable_Desc (itemidx));
			Debug.Log (TableMgr.item_consumable[itemidx].ItemType);

		}
		
		switch (TableMgr.item_consumable [itemidx].ItemType) {
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.MISSILE:
			if (isInGame == false) {
				TagMgr.AirplaneCtl.isAdReload = true;
			}
			// RecoveryRate 50 tops bombs and missiles up to half their loads by integer division
			// without lowering them: bombLoad 7 with 1 left gives 3, with 5 left stays 5. Any
			// other rate refills both to full.
			if (TableMgr.item_consumable [itemidx].RecoveryRate == 50) {
				if(TagMgr.AirplaneCtl.bombCnt < (TagMgr.AirplaneCtl.bombLoad / 2) ) {
					TagMgr.AirplaneCtl.bombCnt = TagMgr.AirplaneCtl.bombLoad / 2;
				}
				if(TagMgr.AirplaneCtl.missileCnt < (TagMgr.AirplaneCtl.rocketLoad / 2) ) {
					TagMgr.AirplaneCtl.missileCnt = TagMgr.AirplaneCtl.rocketLoad / 2;
				}
			} else {
				TagMgr.AirplaneCtl.bombCnt = TagMgr.AirplaneCtl.bombLoad;
				TagMgr.AirplaneCtl.missileCnt = TagMgr.AirplaneCtl.rocketLoad;
			}

			TagMgr.BtnBomb.Init();
			TagMgr.BtnMissile.Init();

			// Each type with an effect spawns it from EffectMgr and attaches it to the plane's
			// w1_plane_dy_smoke02 transform; EffectIndex -1 or a null result means no effect.
			if (TableMgr.item_consumable [itemidx].EffectIndex > -1) {
				GameObject go = TagMgr.EffectMgr.Create (TableMgr.item_consumable [itemidx].EffectIndex, Vector3.zero	);				
				if (null != go) {
					go.transform.parent = TagMgr.AirplaneCtl.w1_plane_dy_smoke02;
					go.transform.localPosition = Vector3.zero;
					go.transform.localRotation = Quaternion.identity;
				}
			}			

			break;
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.REPAIR:
			if (isInGame == false) {
				TagMgr.AirplaneCtl.isAdhp = true;
			}
			if (TableMgr.item_consumable [itemidx].RecoveryRate == 50) {
				// A half repair raises hp to half of the maximum, and leaves a higher hp as it is.
				TagMgr.AirplaneCtl.hp = Mathf.Max(TagMgr.AirplaneCtl.hp, TableMgr.fighter [TagMgr.AirplaneCtl.tableIndex].HP / 2);
			} else {
				// Any rate other than 50 sets hp to the full table HP. Under rate 50 with table HP
				// 101, hp 30 becomes 50 and hp 70 stays 70.
				TagMgr.AirplaneCtl.hp = TableMgr.fighter [TagMgr.AirplaneCtl.tableIndex].HP;
			}

			TagMgr.AirPlaneHP.Init();

			if (TableMgr.item_consumable [itemidx].EffectIndex > -1) {
				GameObject go = TagMgr.EffectMgr.Create (TableMgr.item_consumable [itemidx].EffectIndex, Vector3.zero	);				
				if (null != go) {
					go.transform.parent = TagMgr.AirplaneCtl.w1_plane_dy_smoke02;
					go.transform.localPosition = Vector3.zero;
					go.transform.localRotation = Quaternion.identity;
				}
			}						
			
			break;
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.STARTTIMER:
			break;
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.BARRIER:
			if (isInGame == false) {
				TagMgr.AirplaneCtl.isAdShild = true;
			}
			// Shield length is the item's ServiceTime, stored before StartAvoidability so the
			// shield starts with it.
			TagMgr.AirplaneCtl.AvoidabilityTimeBackup = TableMgr.item_consumable[itemidx].ServiceTime;
			TagMgr.AirplaneCtl.StartAvoidability ();
			TagMgr.AirplaneCtl.CreateAvoidabilityEffect ();
			if (TableMgr.item_consumable [itemidx].EffectIndex > -1) {
				GameObject go = TagMgr.EffectMgr.Create (TableMgr.item_consumable [itemidx].EffectIndex, Vector3.zero	);				
				if (null != go) {
					go.transform.parent = TagMgr.AirplaneCtl.w1_plane_dy_smoke02;
					go.transform.localPosition = Vector3.zero;
					go.transform.localRotation = Quaternion.identity;
				}
			}		
			break;
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.FLECHET:
			// Flechette refill comes from the fighter table, not the item, and sets no isAd flag
			// even when granted by an ad.
			TagMgr.AirplaneCtl.dummyCoolTime = TableMgr.fighter[TagMgr.AirplaneCtl.tableIndex].FlechCoolTime;
			TagMgr.AirplaneCtl.dummyCnt = TableMgr.fighter[TagMgr.AirplaneCtl.tableIndex].FlechetteLoad;
			TagMgr.BtnDummy.Init();

			if (TableMgr.item_consumable [itemidx].EffectIndex > -1) {
				GameObject go = TagMgr.EffectMgr.Create (TableMgr.item_consumable [itemidx].EffectIndex, Vector3.zero	);				
				if (null != go) {
					go.transform.parent = TagMgr.AirplaneCtl.w1_plane_dy_smoke02;
					go.transform.localPosition = Vector3.zero;
					go.transform.localRotation = Quaternion.identity;
				}
			}	
			break;
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.ADDTIMER:
			if (isInGame == false) {
				TagMgr.AirplaneCtl.isAdTime = true;
			}

			// Adds ServiceTime to the remaining mission time: 30 left plus 20 gives 50.
			TagMgr.SpotCtl.LimitedTime += TableMgr.item_consumable[itemidx].ServiceTime;

			if (TableMgr.item_consumable [itemidx].EffectIndex > -1) {
				GameObject go = TagMgr.EffectMgr.Create (TableMgr.item_consumable [itemidx].EffectIndex, Vector3.zero	);				
				if (null != go) {
					go.transform.parent = TagMgr.AirplaneCtl.w1_plane_dy_smoke02;
					go.transform.localPosition = Vector3.zero;
					go.transform.localRotation = Quaternion.identity;
				}
			}

			break;
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.LIMITEDTIME:
			break;
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.ACCUMULATEDTIME:
			break;
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.REUSERESULT:
			break;
		}
	}
	
	/// <summary>
	/// Buys the pause screen's item Pause.idx during play. A positive PriceGold is paid in gold,
	/// otherwise PriceM in M money; only missile, repair, barrier and add-timer items are sold
	/// here, other types do nothing. The item is applied later, by BuyResult through
	/// Pause_ItemAdd(true).
	/// </summary>
	public void Pause_ItemGet ()
	{
		int itemidx = Pause.idx;
		Debug.Log ("gold: " + TableMgr.item_consumable [itemidx].PriceGold);
		Debug.Log ("mmoney: " + TableMgr.item_consumable [itemidx].PriceM);

		int gold = TableMgr.item_consumable [itemidx].PriceGold;
		int mmoney = TableMgr.item_consumable [itemidx].PriceM;

 		// Connectivity is checked once here; both later isConnect tests use this result.
 		Constant.Instance.CheckConnect ();
		
		switch (TableMgr.item_consumable [itemidx].ItemType) {
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.MISSILE:
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.REPAIR:
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.BARRIER:
		case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.ADDTIMER:
			if (0 < gold) {
				// An equal balance is enough. Gold is deducted and quests counted before the
				// server call, so local state already holds the purchase.
				if (Constant.Instance.userGold >= gold) {
					
					CreateWaitPopup();
					
					WaitPopup.state = WaitPopup.STATE.InGame;
					Constant.Instance.UpdateUser(Constant.Instance.userBP, Constant.Instance.userM, Constant.Instance.userGold - gold);
					



					// Every in-game purchase counts toward quest 15; the slot-1 daily quest also
					// advances when its QuestType matches the item: 17 missile, 15 repair, 18
					// barrier, 16 add-timer.
					Constant.Instance.UpdateQuestNow (15, 1);
					switch (TableMgr.item_consumable [itemidx].ItemType) {
					case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.MISSILE:
						if (TableMgr.dailyQuest_InfoList[1][ Constant.Instance.dailyQuestNum[1] ].QuestType == 17) {
							Constant.Instance.UpdateDailyQuestNow (1, 1);
						}
						break;
					case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.REPAIR:
						if (TableMgr.dailyQuest_InfoList[1][ Constant.Instance.dailyQuestNum[1] ].QuestType == 15) {
							Constant.Instance.UpdateDailyQuestNow (1, 1);
						}
						break;
					case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.BARRIER:
						if (TableMgr.dailyQuest_InfoList[1][ Constant.Instance.dailyQuestNum[1] ].QuestType == 18) {
							Constant.Instance.UpdateDailyQuestNow (1, 1);
						}
						break;
					case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.ADDTIMER:
						if (TableMgr.dailyQuest_InfoList[1][ Constant.Instance.dailyQuestNum[1] ].QuestType == 16) {
							Constant.Instance.UpdateDailyQuestNow (1, 1);
						}
						break;
					}



					if(Constant.Instance.isConnect){
						string methodName = "UpdateDocumentByKeyValue";	
						
						JSONClass requestData = new JSONClass();
						requestData.Add("ver"		, Constant.Instance.APP_VERSION);
						requestData.Add("dbName"	, Constant.Instance.dbName);
						requestData.Add("collection", Constant.Instance.USER_COLLECTION);
						requestData.Add("user"		, Constant.Instance.GetUserStr());

						if (Debug.isDebugBuild) {
							Debug.Log(requestData.ToString());	
						}
						
						customCodeService = sp.BuildCustomCodeService ();
						customCodeService.RunJavaCode(methodName, requestData, callBackCustomCodeResponseUpdateDocumentByKeyValue = new CustomCodeResponseUpdateDocumentByKeyValue());
					} else {
						BuyResult();
					}
				} else {
					// Not enough gold: popup 3, nothing charged.
					CreatePopup (3);
				}
			} else {			
				// PriceGold 0, PriceM 30 with 50 M money leaves 20 after the purchase.
				if (Constant.Instance.userM >= mmoney) {
					
					CreateWaitPopup();
					WaitPopup.state = WaitPopup.STATE.InGame;
					Constant.Instance.UpdateUser(Constant.Instance.userBP, Constant.Instance.userM - mmoney, Constant.Instance.userGold);
					




					Constant.Instance.UpdateQuestNow (15, 1);
					switch (TableMgr.item_consumable [itemidx].ItemType) {
					case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.MISSILE:
						if (TableMgr.dailyQuest_InfoList[1][ Constant.Instance.dailyQuestNum[1] ].QuestType == 17) {
							Constant.Instance.UpdateDailyQuestNow (1, 1);
						}
						break;
					case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.REPAIR:
						if (TableMgr.dailyQuest_InfoList[1][ Constant.Instance.dailyQuestNum[1] ].QuestType == 15) {
							Constant.Instance.UpdateDailyQuestNow (1, 1);
						}
						break;
					case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.BARRIER:
						if (TableMgr.dailyQuest_InfoList[1][ Constant.Instance.dailyQuestNum[1] ].QuestType == 18) {
							Constant.Instance.UpdateDailyQuestNow (1, 1);
						}
						break;
					case (short) GAME_CONSTANT_TABLE.ITEM_TYPE.ADDTIMER:
						if (TableMgr.dailyQuest_InfoList[1][ Constant.Instance.dailyQuestNum[1] ].QuestType == 16) {
							Constant.Instance.UpdateDailyQuestNow (1, 1);
						}
						break;
					}


					if(Constant.Instance.isConnect){
						string methodName = "UpdateDocumentByKeyValue";	
						
						JSONClass requestData = new JSONClass();
						requestData.Add("ver"		, Constant.Instance.APP_VERSION);
						requestData.Add("dbName"	, Constant.Instance.dbName);
						requestData.Add("collection", Constant.Instance.USER_COLLECTION);
						requestData.Add("user"		, Constant.Instance.GetUserStr());
						
						if (Debug.isDebugBuild) {
							Debug.Log(requestData.ToString());	
						}
						
						customCodeService = sp.BuildCustomCodeService ();
						customCodeService.RunJavaCode(methodName, requestData, callBackCustomCodeResponseUpdateDocumentByKeyValue = new CustomCodeResponseUpdateDocumentByKeyValue());
					} else {
						BuyResult();
					}
				} else {
					// Not enough M money: popup 4, nothing charged.
					CreatePopup (4);
				}
			} 
			break;
		}
	}
	
	/// <summary>
	/// Dismisses the touch-to-start screen, shows the in-game panel, unpauses GameMgr, plays sound
	/// 15 and turns gun aiming on; until then InGame_Pause returns early because touchScreen is
	/// active.
	/// </summary>
	public void TouchScreen_GameStar ()
	{
			this.touchScreen.SetActive (false);
			this.inGame.SetActive (true);
			TagMgr.GameMgr.isPause = false;
			TagMgr.SoundMgr.PlaySoundEff (15);

			TagMgr.AirplaneCtl.GunAmiOnOff(true);
	}
	
	#endregion		
	
}
