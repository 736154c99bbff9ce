/*
 * Runs four lab operations on the airplane chosen by Lab.index: research, unlock, initialization
 * and repair. A Set or Show method picks the operation in type and raises isProgressing. On the
 * next Update, the matching Process method runs once: it charges the player, changes the stored
 * user data and calls SaveData. SaveData advances quests, sends the user record to a server-side
 * custom code function when connected, and saves locally. Update then either polls the response
 * object or, when offline, calls Complete, which sends control to the per-type Complete method
 * that ends the progress bar and shows the result.
 */
using UnityEngine;

public class LabPopup : MonoBehaviour
{
	/// <summary>
	/// Selects which Process and Complete method Update and Complete dispatch to; it is set by
	/// SetResearchValue, ShowUnlockProcessing, ShowInitializationDialog and ShowRepairProcessing.
	/// </summary>
	public enum eTYPE
	{
		Research,
		Unlock,
		Initialization,
		Repair
	}

	public UILabel		message;
	public UILabel		msgProcessing;
	public UILabel		data;

	public UILabel		ok;
	public UILabel		cancel;
	public UILabel		confim;

	public UISprite		icon;
	public UISlider		progress;

	public GameObject	dialog;
	public GameObject	processing;
	public GameObject	buttons;
	public GameObject	oneButton;

	eTYPE	type;
	/// <summary>
	/// Row in researchInstitute_Info; only SetResearchValue sets it, and only the research paths
	/// read it.
	/// </summary>
	int		index;

	/// <summary>
	/// Together these form the run state: isProgressing true with doReqeust false means the Process
	/// step is still due, both true means it ran and the bar is waiting for completion, and every
	/// Complete method sets both back to false.
	/// </summary>
	bool	isProgressing;
	bool	doReqeust;

	com.shephertz.app42.paas.sdk.csharp.ServiceAPI			sp;
	com.shephertz.app42.paas.sdk.csharp.storage.StorageService	storageService;
	com.shephertz.app42.paas.sdk.csharp.customcode.CustomCodeService customCodeService;

	/// <summary>
	/// Pending server response; non-null only from SaveData's request until Update sees a status
	/// other than waiting.
	/// </summary>
	AssemblyCSharp.CustomCodeResponseUpdateDocumentByKeyValue	callBackCustomCodeResponseUpdateDocumentByKeyValue;

	// Use this for initialization
	void Start ()
	{
		// SaveData builds its custom code service from sp, so no operation may be saved before
		// Start has run.
		sp = new com.shephertz.app42.paas.sdk.csharp.ServiceAPI(AssemblyCSharp.Constant.Instance.apiKey, AssemblyCSharp.Constant.Instance.secretKey );

		ok.text = TableMgr.Text_UIGetText( 82 );
		cancel.text = TableMgr.Text_UIGetText( 110 );
		confim.text = TableMgr.Text_UIGetText( 82 );
	}

	public void HidePopup()
	{
		gameObject.SetActive(false);
	}

	public void SetResearchValue( int idx )
	{
		index = idx;
		this.type = eTYPE.Research;

		// The institute row's UPType selects the research type row, whose Index drives the switch
		// below.
		TableMgr.ResearchType	type = TableMgr.researchType[TableMgr.researchInstitute_Info[index].UPType];

		float	curValue = TableMgr.GetAirplaneData( Lab.index, (TableMgr.eRESEARCH_TYPE)type.Index );
		float	futValue;

		// Every listed type falls into default and adds UPValue; only SHIELD_DELAY subtracts a
		// tenth of it, e.g. current 2.0 with UPValue 5 gives 1.5.
		switch( type.Index )
		{
		case (short)TableMgr.eRESEARCH_TYPE.BULLET_LOAD:
		case (short)TableMgr.eRESEARCH_TYPE.BULLET_POWER:
		case (short)TableMgr.eRESEARCH_TYPE.FIRE_LOAD:
		case (short)TableMgr.eRESEARCH_TYPE.FIRE_POWER:
		case (short)TableMgr.eRESEARCH_TYPE.FIRE_RELOAD:
		case (short)TableMgr.eRESEARCH_TYPE.FIRE_RATE:
		case (short)TableMgr.eRESEARCH_TYPE.BOMB_LOAD:
		case (short)TableMgr.eRESEARCH_TYPE.BOMB_POWER:
		case (short)TableMgr.eRESEARCH_TYPE.BOMB_RADIUS:
		case (short)TableMgr.eRESEARCH_TYPE.ROCKET_LOAD:
		case (short)TableMgr.eRESEARCH_TYPE.ROCKET_POWER:
		case (short)TableMgr.eRESEARCH_TYPE.ROCKET_RADIUS:
		case (short)TableMgr.eRESEARCH_TYPE.MOVE_SPEED:
		case (short)TableMgr.eRESEARCH_TYPE.LIFE:
		case (short)TableMgr.eRESEARCH_TYPE.SHIELD:
		default:
			futValue = curValue + TableMgr.researchInstitute_Info[index].UPValue;
			break;
		case (short)TableMgr.eRESEARCH_TYPE.SHIELD_DELAY:
			futValue = curValue - TableMgr.researchInstitute_Info[index].UPValue/10.0f;
			break;
		}

		// The bracketed code is a label color tag, so only the projected value is tinted.
		data.text = string.Format( "{0} {1}  →  [AFFF77FF]{2} {3}", type.Text,curValue, type.Text, futValue );
		icon.spriteName = TableMgr.researchTab[type.TabType].IconName;

		// True puts the dialog in its confirm state with two buttons and the value row.
		ShowResearchingDialog( true );
	}

	/// <summary>
	/// Goes straight to processing, the same as StartProcess when type is Research.
	/// </summary>
	public void StartResearch()
	{
		ShowResearchProcessing();
	}

	/// <summary>
	/// False gives the result state: one button and the value row hidden. Clearing isProgressing
	/// stops Update from running or animating anything.
	/// </summary>
	void ShowResearchingDialog( bool isReady )
	{
		isProgressing = false;
		
		message.text = TableMgr.Text_UIGetText( isReady ? 135 : 137 );
		data.gameObject.SetActive( isReady );
		buttons.SetActive( isReady );
		oneButton.SetActive( !isReady );
		dialog.SetActive(true);
		processing.SetActive(false);
	}

	/// <summary>
	/// A zero bar and isProgressing true with doReqeust still false make the next Update call
	/// ProcessResearch.
	/// </summary>
	void ShowResearchProcessing()
	{
		msgProcessing.text = TableMgr.Text_UIGetText( 136 );
		dialog.SetActive(false);
		processing.SetActive(true);
		progress.value = 0.00f;
		isProgressing = true;
	}

	void ProcessResearch()
	{
		// When the checks fail it returns before any charge or save.
		if( CanResearching() == false ) return;
		
		int		priceType1 = TableMgr.researchInstitute_Info[index].PriceType1;
		int		priceType2 = TableMgr.researchInstitute_Info[index].PriceType2;
		int		upType = TableMgr.researchInstitute_Info[index].UPType;
		// prices[0] is paid in priceType1 and prices[1] in priceType2.
		int[]	prices = TableMgr.GetResearchInstitutePrice( Lab.index, (TableMgr.eRESEARCH_TYPE)upType, index );

		// The level update comes before any charge, so a false result leaves the player's balances
		// untouched.
		if( AssemblyCSharp.Constant.Instance.UpdateUpInfo( Lab.index, priceType1, upType ) == false )
			return;

		UseItem( priceType1, prices[0] );
		UseItem( priceType2, prices[1] );

		// Saving last means both the stored and the sent data include the new level and the
		// deductions.
		SaveData();
	}

	bool CanResearching()
	{
		short upType = TableMgr.researchInstitute_Info[index].UPType;

		// All three must hold: the airplane is not at its research cap, this upgrade type is below
		// MAX_RESEARCH_STEP, and both prices are covered; HasResources is evaluated last.
		return
			AssemblyCSharp.Constant.Instance.isMaxResearch( Lab.index ) == false &&
			TableMgr.GetResearchInstituteCount( Lab.index, (TableMgr.eRESEARCH_TYPE)upType ) < TableMgr.MAX_RESEARCH_STEP &&
			HasResources();
	}

	bool HasResources()
	{
		int		priceType1 = TableMgr.researchInstitute_Info[index].PriceType1;
		int		priceType2 = TableMgr.researchInstitute_Info[index].PriceType2;
		int[]	prices = TableMgr.GetResearchInstitutePrice( Lab.index, (TableMgr.eRESEARCH_TYPE)TableMgr.researchInstitute_Info[index].UPType, index );
		int		user1 = AssemblyCSharp.Constant.Instance.GetUserItemCnt( priceType1 );
		int		user2 = AssemblyCSharp.Constant.Instance.GetUserItemCnt( priceType2 );

		// Both slots must be covered, e.g. prices {100, 3} with holdings 120 and 2 give false.
		return( user1 >= prices[0] && user2 >= prices[1] );
	}
	
	void CompleteResearch()
	{
		progress.value = 1.0f;

		isProgressing = false;
		doReqeust = false;
		ShowResearchingDialog( false );
		// Refreshes the lab view after the result dialog is shown.
		TagMgr.lab.UpdateData();
	}

	public void ShowUnlockProcessing()
	{
		type = eTYPE.Unlock;

		msgProcessing.text = TableMgr.Text_UIGetText( 140 );
		icon.spriteName = TableMgr.researchTab[TableMgr.researchType[10].TabType].IconName;
		dialog.SetActive(false);
		processing.SetActive(true);
		progress.value = 0.00f;
		isProgressing = true;
	}

	void ProcessUnlock()
	{
		int		price = TableMgr.fighter[Lab.index].UnlockPriceValue;
		int		priceType = TableMgr.fighter[Lab.index].UnlockPriceType;

		// The ItemType of the unlock price decides which balance drops. M and GOLD go through
		// UpdateUser with the other balances passed unchanged, and ITEM sets the item count. Any
		// other type returns before the unlock is recorded or saved.
		switch( TableMgr.item_info[ priceType ].ItemType )
		{
		case (int)eUNLOCK.M:
			AssemblyCSharp.Constant.Instance.UpdateUser( AssemblyCSharp.Constant.Instance.userBP, AssemblyCSharp.Constant.Instance.userM - price, AssemblyCSharp.Constant.Instance.userGold );
			break;
		case (int)eUNLOCK.GOLD:
			AssemblyCSharp.Constant.Instance.UpdateUser( AssemblyCSharp.Constant.Instance.userBP, AssemblyCSharp.Constant.Instance.userM, AssemblyCSharp.Constant.Instance.userGold - price );
			break;
		case (int)eUNLOCK.ITEM:
			AssemblyCSharp.Constant.Instance.UserSetItem( priceType, AssemblyCSharp.Constant.Instance.userItems[priceType] - price );
			break;
		default:
			return;
		}

		// The unlock is recorded only after the payment succeeds.
		AssemblyCSharp.Constant.Instance.UpdateUserAirUnlock( Lab.index );

		SaveData();
	}

	void CompleteUnlock()
	{
		progress.value = 1.0f;
		
		isProgressing = false;
		doReqeust = false;
		// The popup is hidden before the airplane popup opens with the fighter's FireModel.
		HidePopup();
		TagMgr.MainUIMgr.CreatePopup( (int)POPUP_TYPE.POPUP_AIRPLANE, new object[] { TableMgr.fighter[Lab.index].FireModel } );
		TagMgr.lab.UpdateData();
	}

	// 초기화 진행
	public void ShowInitializationDialog( bool isReady )
	{
		type = eTYPE.Initialization;

		if( isReady )
		{
			// 확률
			float	probability;
			string	resource;
			string	message;

			// Price type 0 shows the success probability formatted into text 145, and type 1 shows
			// a fixed text. Any other type returns before the dialog changes at all, leaving it as
			// it was.
			switch( TableMgr.initialization_info[LabChoicePopup.Index].InitPriceType )
			{
			case 0:
				{
					int			maxResearch = AssemblyCSharp.Constant.Instance.GetResearchCnt( Lab.index );
					probability = TableMgr.GetInitializationProbability( LabChoicePopup.Index, maxResearch );

					resource = "Icon_initialization_Mmoney";
					message = string.Format( TableMgr.Text_UIGetText( 145 ), probability );
				}
				break;
			case 1:
				resource = "Icon_initialization_Gold";
				message = TableMgr.Text_UIGetText( 146 );
				break;
			default:
				return;
			}

			icon.spriteName = resource;
			data.text = message;
		}

		// When isReady is false, data keeps the text ProcessInitialization wrote, which is why the
		// value row stays visible in both states.
		isProgressing = false;

		message.text = TableMgr.Text_UIGetText( isReady ? 144 : 148 );
		data.gameObject.SetActive(true);
		buttons.SetActive( isReady );
		oneButton.SetActive(!isReady );
		dialog.SetActive(true);
		processing.SetActive(false);
	}

	public void ShowInitializationProcessing()
	{
		// Closes the choice popup before the processing view appears.
		TagMgr.lab.HideLabChoicePopup();

		msgProcessing.text = TableMgr.Text_UIGetText( 147 );
		dialog.SetActive(false);
		processing.SetActive(true);
		progress.value = 0.00f;
		isProgressing = true;
	}

	void ProcessInitialization()
	{
		int		maxResearch = AssemblyCSharp.Constant.Instance.GetResearchCnt( Lab.index );

		// The price depends on the chosen initialization row and on the airplane's current
		// research count.
		int		price = TableMgr.GetInitializationPrice( LabChoicePopup.Index, maxResearch );

		/////////////////////////////////////////////////////////////////////////////////////
		//// 비용 지불
		switch( TableMgr.initialization_info[LabChoicePopup.Index].InitPriceType )
		{
		case 0:
			AssemblyCSharp.Constant.Instance.UpdateUser( AssemblyCSharp.Constant.Instance.userBP, AssemblyCSharp.Constant.Instance.userM - price, AssemblyCSharp.Constant.Instance.userGold );
			break;
		case 1:
			AssemblyCSharp.Constant.Instance.UpdateUser( AssemblyCSharp.Constant.Instance.userBP, AssemblyCSharp.Constant.Instance.userM, AssemblyCSharp.Constant.Instance.userGold - price );
			break;
		default:
			Debug.LogError( "Error ProcessInitialization() 1" );
			return;
		}

		int		maxResearchVal = 0;
		int		downValue = 0;
		// A roll above the probability lowers the cap: with probability 70, a roll of 85 lowers
		// it, while a roll of 40 keeps it.
		float	probabilityValue = UnityEngine.Random.Range( 0.0f, 100.0f );
		float	probability = TableMgr.GetInitializationProbability( LabChoicePopup.Index, maxResearch );
		if( probabilityValue > probability )
		{
			/////////////////////////////////////////////////////////////////////////////////
			// 감소 수치
			int[]	downRatio;
			TableMgr.GetInitializationDownValue( LabChoicePopup.Index, maxResearch, out downRatio );
			if( downRatio == null )
			{
				Debug.LogError( "Error ProcessInitialization() 2" );
				return;
			}
			// The table's two entries go to Shuffle.ShuffleData, and a random element of the
			// returned array is the drop; the int Random.Range excludes its upper bound, so the
			// index stays inside the array.
			downRatio = Shuffle.ShuffleData( downRatio[0], downRatio[1] );
			downValue = downRatio[ UnityEngine.Random.Range( 0, downRatio.Length ) ];
			maxResearchVal = AssemblyCSharp.Constant.Instance.GetMaxResearchCnt( Lab.index ) - downValue;
			AssemblyCSharp.Constant.Instance.SetMaxResearchCnt( Lab.index, (byte)maxResearchVal );
		}
		

		// downValue stays 0 when the cap is kept, so the result text then reports a drop of 0.
		data.text = string.Format( TableMgr.Text_UIGetText( 149 ), downValue );

		// The upgrade levels are reset whether or not the cap dropped.
		AssemblyCSharp.Constant.Instance.ResetUpInfo( Lab.index );

		SaveData();
	}

	void CompleteInitialization()
	{
		progress.value = 1.0f;
		
		isProgressing = false;
		doReqeust = false;

		ShowInitializationDialog( false );
		TagMgr.lab.UpdateData();
	}

	/// <summary>
	/// Shows only the result layout; message and data already hold what ProcessRepair wrote.
	/// </summary>
	public void ShowRepairDialog()
	{
		isProgressing = false;
		
		data.gameObject.SetActive(true);
		buttons.SetActive(false);
		oneButton.SetActive(true);
		dialog.SetActive(true);
		processing.SetActive(false);
	}

	public void ShowRepairProcessing()
	{
		TagMgr.lab.HideLabChoicePopup();

		type = eTYPE.Repair;

		msgProcessing.text = TableMgr.Text_UIGetText( 157 );

		string		resource;

		// The price type picks the icon. An unknown type returns before the processing view
		// appears, so isProgressing is left unchanged.
		switch( TableMgr.repair_Info[LabChoicePopup.Index].RepairPriceType )
		{
		case 0:
			resource = "Icon_Repair_Mmoney";
			break;
		case 1:
			resource = "Icon_Repair_Gold";
			break;
		default:
			return;
		}

		icon.spriteName = resource;

		dialog.SetActive(false);
		processing.SetActive(true);
		progress.value = 0.00f;
		isProgressing = true;
	}

	void ProcessRepair()
	{
		int		maxResearch = AssemblyCSharp.Constant.Instance.GetResearchCnt( Lab.index );

		/////////////////////////////////////////////////////////////////////////////////
		// 비용 지불
		int		price = TableMgr.GetRepiarPrice( LabChoicePopup.Index, maxResearch );

		// Same payment split as initialization: type 0 reduces userM and type 1 reduces userGold.
		switch( TableMgr.repair_Info[LabChoicePopup.Index].RepairPriceType )
		{
		case 0:
			AssemblyCSharp.Constant.Instance.UpdateUser( AssemblyCSharp.Constant.Instance.userBP, AssemblyCSharp.Constant.Instance.userM - price, AssemblyCSharp.Constant.Instance.userGold );
			break;
		case 1:
			AssemblyCSharp.Constant.Instance.UpdateUser( AssemblyCSharp.Constant.Instance.userBP, AssemblyCSharp.Constant.Instance.userM, AssemblyCSharp.Constant.Instance.userGold - price );
			break;
		default:
			Debug.LogError( "Error ProcessRepair() 1" );
			return;
		}

		int		maxResearchVal = 0;
		int		upValue = 0;
		float	probabilityValue = UnityEngine.Random.Range( 0.0f, 100.0f );
		float	probability = TableMgr.GetRepiarProbability( LabChoicePopup.Index );

		// Here a roll at or below the probability succeeds: with probability 30, a roll of 25
		// raises the cap.
		if( probabilityValue <= probability )
		{
			/////////////////////////////////////////////////////////////////////////////////
			// 상향 수치
			int[]	repairRatio;
			TableMgr.GetRepiarUpValue( LabChoicePopup.Index, out repairRatio );
			if( repairRatio == null )
			{
				Debug.LogError( "Error ProcessInitialization() 2" );
				return;
			}
			repairRatio = Shuffle.ShuffleData( repairRatio[0], repairRatio[1] );
			upValue = repairRatio[ UnityEngine.Random.Range( 0, repairRatio.Length ) ];
			maxResearchVal = AssemblyCSharp.Constant.Instance.GetMaxResearchCnt( Lab.index ) + upValue;
			// Clamped to the fighter's MaxResearch, e.g. a current cap of 8 plus 5 with a maximum
			// of 10 stores 10.
			maxResearchVal = ( maxResearchVal <= TableMgr.fighter[Lab.index].MaxResearch ? maxResearchVal : TableMgr.fighter[Lab.index].MaxResearch );

			message.text = TableMgr.Text_UIGetText( 155 );
			// The left value is read before SetMaxResearchCnt, so the text shows the old cap next
			// to the new one.
			data.text = string.Format( "Max Resourch {0:n0}  →  [AFFF77FF]Max Resourch {1:n0}",
				AssemblyCSharp.Constant.Instance.GetMaxResearchCnt( Lab.index ),
				maxResearchVal );
			
			AssemblyCSharp.Constant.Instance.SetMaxResearchCnt( Lab.index, (byte)maxResearchVal );
		}
		else
		{
			// On a failed roll both sides show the unchanged cap.
			message.text = TableMgr.Text_UIGetText( 156 );
			data.text = string.Format( "Max Resourch {0:n0}  →  [AFFF77FF]Max Resourch {1:n0}",
				AssemblyCSharp.Constant.Instance.GetMaxResearchCnt( Lab.index ),
				AssemblyCSharp.Constant.Instance.GetMaxResearchCnt( Lab.index ) );
		}

		SaveData();
	}

	void CompleteRepair()
	{
		progress.value = 1.0f;
		
		isProgressing = false;
		doReqeust = false;

		ShowRepairDialog();
		TagMgr.lab.UpdateData();
	}

	/// <summary>
	/// Unlock and Repair do nothing here; ShowUnlockProcessing and ShowRepairProcessing start those
	/// directly.
	/// </summary>
	public void StartProcess()
	{
		switch( type )
		{
		case eTYPE.Research:			ShowResearchProcessing();		break;
		case eTYPE.Unlock:			break;
		case eTYPE.Initialization:		ShowInitializationProcessing();	break;
		case eTYPE.Repair:			break;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( isProgressing )
		{
			if( doReqeust )
			{
				// While waiting, the bar grows by the frame time and stops once it reaches 0.95,
				// after about one second, until a Complete method sets it to 1.0.
				if( progress.value < 0.95f )
					progress.value += Time.deltaTime;
			}
			else
			{
				// Runs the Process step only once, because doReqeust is set right after the
				// switch.
				switch( type )
				{
				case eTYPE.Research:			ProcessResearch();			break;
				case eTYPE.Unlock:			ProcessUnlock();			break;
				case eTYPE.Initialization:		ProcessInitialization();	break;
				case eTYPE.Repair:			ProcessRepair();			break;
				}
				doReqeust = true;
			}
		}

		// Success and any status other than waiting both call Complete; only waiting keeps
		// polling. The field is cleared first so the same response is never handled twice.
		if( callBackCustomCodeResponseUpdateDocumentByKeyValue != null )
		{
			if( AssemblyCSharp.Constant.STATUS_SUCCESS == callBackCustomCodeResponseUpdateDocumentByKeyValue.getAttErrorCode() )
			{
				callBackCustomCodeResponseUpdateDocumentByKeyValue = null;
				Complete();
			}
			else
			if( AssemblyCSharp.Constant.STATUS_WATEING != callBackCustomCodeResponseUpdateDocumentByKeyValue.getAttErrorCode() )
			{
				callBackCustomCodeResponseUpdateDocumentByKeyValue = null;
				Complete();
			}
		}
		// Offline no reply comes: the operation ends once processed.
		else if( doReqeust && AssemblyCSharp.Constant.Instance.isConnect == false )
		{
			Complete();
		}
	}
	
	/// <summary>
	/// A negative index marks an unused price slot and charges nothing; an ItemType not listed
	/// below also charges nothing.
	/// </summary>
	void UseItem( int idx, int itemCnt )
	{
		if( idx < 0 )
		{
			return;
		}

		switch( TableMgr.item_info[ idx ].ItemType )
		{
		case (int)eUNLOCK.M:
			AssemblyCSharp.Constant.Instance.UpdateUser( AssemblyCSharp.Constant.Instance.userBP, AssemblyCSharp.Constant.Instance.userM - itemCnt, AssemblyCSharp.Constant.Instance.userGold );
			break;
		case (int)eUNLOCK.GOLD:
			AssemblyCSharp.Constant.Instance.UpdateUser( AssemblyCSharp.Constant.Instance.userBP, AssemblyCSharp.Constant.Instance.userM, AssemblyCSharp.Constant.Instance.userGold - itemCnt );
			break;
		case (int)eUNLOCK.ITEM:
			AssemblyCSharp.Constant.Instance.UserSetItem( idx, AssemblyCSharp.Constant.Instance.userItems[idx] - itemCnt );
			break;
		}
	}

	/// <summary>
	/// Updates quest counters for the current type, then sends the user record if connected, then
	/// saves locally. Unlock has no case here, so it advances no quest.
	/// </summary>
	void SaveData()
	{
		// 연구소 퀘스트
		switch( type )
		{
		case eTYPE.Research:
			AssemblyCSharp.Constant.Instance.UpdateQuestNow((int)TableMgr.eQUEST_TYPE.RESEARCH_UNLOCK, (short)1);						// 연구 개방

			TableMgr.ResearchType		type = TableMgr.researchType[TableMgr.researchInstitute_Info[index].UPType];
			switch( type.Index )
			{
			case (short)TableMgr.eRESEARCH_TYPE.BULLET_LOAD:
			case (short)TableMgr.eRESEARCH_TYPE.BULLET_POWER:
				// Daily quest slot 3 advances only when its current quest's QuestType matches this
				// research group; each group checks its own value.
				if( TableMgr.dailyQuest_InfoList[3][AssemblyCSharp.Constant.Instance.dailyQuestNum[3]].QuestType == 20  )
				{
					AssemblyCSharp.Constant.Instance.UpdateDailyQuestNow( 3, (short)1);			// 일일 연구
				}
				break;
			case (short)TableMgr.eRESEARCH_TYPE.FIRE_LOAD:
			case (short)TableMgr.eRESEARCH_TYPE.FIRE_POWER:
			case (short)TableMgr.eRESEARCH_TYPE.FIRE_RELOAD:
			case (short)TableMgr.eRESEARCH_TYPE.FIRE_RATE:
				if( TableMgr.dailyQuest_InfoList[3][AssemblyCSharp.Constant.Instance.dailyQuestNum[3]].QuestType == 21  )
				{
					AssemblyCSharp.Constant.Instance.UpdateDailyQuestNow( 3, (short)1);			// 일일 연구
				}
				break;
			case (short)TableMgr.eRESEARCH_TYPE.BOMB_LOAD:
			case (short)TableMgr.eRESEARCH_TYPE.BOMB_POWER:
			case (short)TableMgr.eRESEARCH_TYPE.BOMB_RADIUS:
				if( TableMgr.dailyQuest_InfoList[3][AssemblyCSharp.Constant.Instance.dailyQuestNum[3]].QuestType == 8  )
				{
					AssemblyCSharp.Constant.Instance.UpdateDailyQuestNow( 3, (short)1);			// 일일 연구
				}
				break;
			case (short)TableMgr.eRESEARCH_TYPE.ROCKET_LOAD:
			case (short)TableMgr.eRESEARCH_TYPE.ROCKET_POWER:
			case (short)TableMgr.eRESEARCH_TYPE.ROCKET_RADIUS:
				if( TableMgr.dailyQuest_InfoList[3][AssemblyCSharp.Constant.Instance.dailyQuestNum[3]].QuestType == 22  )
				{
					AssemblyCSharp.Constant.Instance.UpdateDailyQuestNow( 3, (short)1);			// 일일 연구
				}
				break;
			}
			break;
		// Initialization always advances the RESEARCH_RESET quest, and the daily slot only on a
		// matching QuestType.
		case eTYPE.Initialization:	// 초기화
			AssemblyCSharp.Constant.Instance.UpdateQuestNow((int)TableMgr.eQUEST_TYPE.RESEARCH_RESET, (short)1);					// 연구 초기화

			if( TableMgr.dailyQuest_InfoList[3][AssemblyCSharp.Constant.Instance.dailyQuestNum[3]].QuestType == 13  )
			{
				AssemblyCSharp.Constant.Instance.UpdateDailyQuestNow( 3, (short)1);				// 일일 연구
			}
			break;
		case eTYPE.Repair:
			if( TableMgr.dailyQuest_InfoList[3][AssemblyCSharp.Constant.Instance.dailyQuestNum[3]].QuestType == 9  )
			{
				AssemblyCSharp.Constant.Instance.UpdateDailyQuestNow( 3, (short)1);				// 일일 연구
			}
			break;
		default:
			break;
		}

		// Refreshes isConnect right before it decides between the remote call and local-only
		// saving.
		AssemblyCSharp.Constant.Instance.CheckConnect();

		if(AssemblyCSharp.Constant.Instance.isConnect)
		{
			// Call RunJavaCode API

			string		funcName = "UpdateDocumentByKeyValue";

			SimpleJSON.JSONClass	json = new SimpleJSON.JSONClass();
			json.Add( "ver", AssemblyCSharp.Constant.Instance.APP_VERSION );
			json.Add( "dbName", AssemblyCSharp.Constant.Instance.dbName );
			json.Add( "collection", AssemblyCSharp.Constant.Instance.USER_COLLECTION );
			json.Add( "user", AssemblyCSharp.Constant.Instance.GetUserStr() );
			if (Debug.isDebugBuild)
				Debug.Log( json.ToString() );
			customCodeService = sp.BuildCustomCodeService();
			// The callback field is assigned inside the call, so Update starts polling it. Offline
			// the field stays null, and Update's offline branch finishes the operation instead.
			customCodeService.RunJavaCode(funcName, json, callBackCustomCodeResponseUpdateDocumentByKeyValue = new AssemblyCSharp.CustomCodeResponseUpdateDocumentByKeyValue());
		}

		// Save
		TableMgr.SaveForEncrypt( true );
	}

	/// <summary>
	/// Sends control to the Complete method for the current type, which resets the run state and
	/// shows the result.
	/// </summary>
	void Complete()
	{
		switch( type )
		{
		case eTYPE.Research:CompleteResearch();	break;
		case eTYPE.Unlock:			CompleteUnlock();		break;
		case eTYPE.Initialization:	CompleteInitialization();break;
		case eTYPE.Repair:			CompleteRepair();		break;
		}
	}
}
