/*
 * Runs the startup sequence as a state machine driven by LateUpdate. After a logo delay it checks
 * connectivity and signs the device in to the App42 user service. It then finds or creates the
 * user's storage document, runs the server-side app version check, saves the result locally and
 * loads the loading scene that leads to the main menu. Each network call is started with a fresh
 * response object stored in a field, and the next state polls that object's error code every
 * frame, staying put while it reports the waiting status. Other failures, the 15 second
 * authentication timeout and a locked account all end in MoveScene with the state set to CNT,
 * where nothing more runs.
 */
using AssemblyCSharp;
using com.shephertz.app42.paas.sdk.csharp.customcode;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoUIMgr : MonoBehaviour
{
    public	GameObject googleLogo;
    public	GameObject purple;
    public	GameObject feel;
    public GameObject LoadingTitle;
    public	Transform loadingBar;
    public	GameObject _Popup;
    public	GameObject _WaitPopup;
    public	Transform Anchor;
    public GameObject mark_icon;
    /// <summary>
    /// Seconds a logo stays up before the flow moves on. It is counted down in place, so
    /// DelayTimeBackup keeps the inspector value for restoring it.
    /// </summary>
    public float DelayTime = 1.5f;
    private float DelayTimeBackup;
    private float m_fElapsedTimer;

    /// <summary>
    /// Stages of the startup flow. Members up to CNT take 0 through 9, so CNT is 9; the rest carry
    /// the explicit values shown. WaitAgreed has no case in LateUpdate, so the flow stands still
    /// there until CheckAndroidAgreed or AgreedNext moves it on.
    /// </summary>
    public enum LOGO_TYPE
    {
        Agreed,
        GOOGLE,
        PURPLE,
        FEEL,
        GOOGLE_PLAY,
        Authenticate,
        AppVersionCheck,
        AccountLocked,
        CheckDB,
        CNT,
        CreateUser = 101,
        Insert = 102,
        FindUser = 105,
        GOOGLE_PLAY_LOGIN = 1000,
        WaitAgreed = 20000,
    }

    [System.NonSerialized]
    public Stack waitPopup = new Stack();
    public LOGO_TYPE type = LOGO_TYPE.GOOGLE;

    ServiceAPI sp;

    UserService userService;
    /// <summary>
    /// Response holders: each is replaced with a new instance when its request is sent, and the
    /// matching LOGO_TYPE state reads its error code every frame until it no longer reports the
    /// waiting status.
    /// </summary>
    UserResponseAuthenticate callBackAuthenticate;
    UserResponseCreate callBackCreate;
    StorageService storageService;
    StorageResponseInsert callBackInsert;
    StorageResponseFindDocumentKeyValue callBackFindDocumentByKeyValue;

    private CustomCodeService customCodeService;
    private CustomCodeResponseAppVersionCheck callBackCustomCodeResponseAppVersionCheck;


    Constant cons = Constant.Instance;
    /// <summary>
    /// Seconds left before the flow stops waiting and goes to the menu; reset to 15 each time
    /// Authenticate runs and counted down only while isAuthenticate is set.
    /// </summary>
    private float authentTime = 15f;
    private bool isAuthenticate;
    /// <summary>
    /// Set when the timeout has fired; from then on LateUpdate returns before the state switch.
    /// </summary>
    private bool isMainMenuLoading;
    void Start () 
    {
        // Called before the singleton guard, so it runs for every instance that starts.
        NoticeMgr.Instance.GetNoticeList();
        // Only the first instance registers itself in TagMgr and runs the setup; later instances
        // skip all of it.
        if (TagMgr.LogoUIMgr == null)
        {
            TagMgr.LogoUIMgr = this;
            // The device identifier becomes the user name used for login, user creation and the
            // storage document key.
            cons.userName = SystemInfo.deviceUniqueIdentifier;
            TableMgr.LoadForPrefs();

            
            googleLogo.SetActive(false);
            purple.SetActive(false);
            feel.SetActive(false);
            LoadingTitle.SetActive(false);

            


            DelayTimeBackup = DelayTime;
            // The flow parks at WaitAgreed, which LateUpdate ignores, until an agreement handler
            // switches it to PURPLE.
            type = LOGO_TYPE.WaitAgreed;

            
            purple.SetActive(true);
            
            
            loadingBar.gameObject.SetActive (false);

            // Play Games is configured with saved games enabled, initialised with that config and
            // then activated as the platform.
            GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new
            GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().
                EnableSavedGames().
                Build();
            GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
            GooglePlayGames.PlayGamesPlatform.Activate();
            IGAWBootstrap.Setup();

            sp = new ServiceAPI(cons.apiKey, cons.secretKey);
        
            // 기기를 등록한다!
            GameObject obj = new GameObject("pushObj");
            TagMgr.pushAndroid = obj.AddComponent<PushNotificationAndroid>();
            // The push object is kept across scene loads, unlike this screen.
            DontDestroyOnLoad(obj);
        
            if (TagMgr.pushAndroid != null)
            {
                TagMgr.pushAndroid.CallAndroidAPIGetCountry();
                TagMgr.pushAndroid.CallAndroidAPIGetAccount();
                TagMgr.pushAndroid.CallAndroidAPIGetMobileCountryCode();
            }
        }
    }

    /// <summary>
    /// Starts the PURPLE countdown without touching the logo's visibility; AgreedNext does the same
    /// but also shows the logo.
    /// </summary>
    public void CheckAndroidAgreed()
    {
        type = LOGO_TYPE.PURPLE;
    }

    public void AgreedNext()
    {
        purple.SetActive(true);
        type = LOGO_TYPE.PURPLE;
    }
    
    /// <summary>
    /// Spawns a popup under Anchor and resets its local transform, so it sits at the anchor's
    /// origin at unit scale whatever the prefab's own values. Popup then sets it up from the index.
    /// </summary>
    public void CreatePopup(int popupidx)
    {
        GameObject obj = Instantiate(_Popup);
        obj.transform.parent = Anchor;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;

        Popup popup = obj.GetComponent<Popup>();
        popup.SetPopup(popupidx);
    }

    /// <summary>
    /// Same placement as the index overload, but it uses index 0 with a custom text and returns the
    /// object so the caller can keep or destroy it.
    /// </summary>
    public GameObject CreatePopup(string str)
    {
        GameObject obj = Instantiate(_Popup);
        obj.transform.parent = Anchor;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;

        Popup popup = obj.GetComponent<Popup>();
        popup.SetPopup(0);
        popup.SetText(str);

        return obj;
    }

    public void CreateWaitPopup()
    {
        GameObject obj = Instantiate(_WaitPopup);
        obj.transform.parent = Anchor;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        // Pushed so the most recently opened wait popup is the first one popped.
        waitPopup.Push(obj);
    }


    /// <summary>
    /// Starts the login request and moves to the Authenticate state, which polls
    /// callBackAuthenticate. It also arms the 15 second timeout, so from here on a stalled request
    /// still ends at the menu.
    /// </summary>
    void Authenticate()
    {
        if (Debug.isDebugBuild)
        {
                                        Debug.Log("===================================");
                                        Debug.Log("UserName : " + cons.userName);
                                        Debug.Log("UserNick : " + cons.userNick);
        }
        userService = sp.BuildUserService();
        userService.Authenticate(cons.userName, cons.password, callBackAuthenticate = new UserResponseAuthenticate());
        loadingBar.gameObject.SetActive(true);
        
        isAuthenticate = true;
        authentTime = 15f;
        
        type = LOGO_TYPE.Authenticate;
    }

    /// <summary>
    /// Handles the Play Games sign-in result. On success the delay is cut to 0.3 seconds, so
    /// GOOGLE_PLAY_LOGIN calls Authenticate about 0.3 seconds later; on failure the application
    /// quits.
    /// </summary>
    public void LoginCallBackGPGS(bool result)
    {
        if(result)
        {
            loadingBar.gameObject.SetActive(true);
            DelayTime = 0.3f;
            type = LOGO_TYPE.GOOGLE_PLAY_LOGIN;
        }
        else
        {
            // 실패했다.
            Application.Quit();
        }
    }

    void LateUpdate () 
    {
        if (Debug.isDebugBuild)
        {
                        Debug.Log(type.ToString());
                        Debug.Log("Constant.Instance.isNewVersion : " + Constant.Instance.isNewVersion);
        }

        // The timeout is checked before the switch each frame, so it fires in whatever state is
        // active. Once it has, isMainMenuLoading stops all further state handling.
        if (isAuthenticate)
        {
            authentTime -= Time.deltaTime;
            if (authentTime < 0f)
            {
                // 15초

                MoveScene();
                type = LOGO_TYPE.CNT;
                isAuthenticate = false;
                isMainMenuLoading = true;
            }
        }

        if (isMainMenuLoading)
            return;

        switch (type)
        {

            case LOGO_TYPE.Agreed:
                break;


            case LOGO_TYPE.GOOGLE:

                // Countdown: with DelayTime 1.5 the logo stays for about 1.5 seconds of summed
                // frame time. The value is then restored for later stages.
                DelayTime -= Time.deltaTime;
                if (DelayTime < 0)
                {
                    cons.CheckConnect();
                    googleLogo.SetActive(false);    /* 끄고 */
                    DelayTime = DelayTimeBackup;
                    // 끄고 바로 로딩바 나오게 변경
                    LoadingTitle.SetActive(true);
                    type = LOGO_TYPE.GOOGLE_PLAY;
                }
                break;

            case LOGO_TYPE.PURPLE:

                DelayTime -= Time.deltaTime;
                if (DelayTime < 0)
                {
                    cons.CheckConnect();
                    purple.SetActive(false);    /* 끄고 */
                    DelayTime = DelayTimeBackup;
                    // 끄고 바로 로딩바 나오게 변경
                    LoadingTitle.SetActive(true);
                    type = LOGO_TYPE.GOOGLE_PLAY;
                }
                break;

            case LOGO_TYPE.FEEL:

                DelayTime -= Time.deltaTime;
                if (DelayTime < 0)
                {
                    cons.CheckConnect();
                    feel.SetActive(false);    /* 끄고 */
                    LoadingTitle.SetActive(true);
                    type = LOGO_TYPE.GOOGLE_PLAY;
                }
                break;

            case LOGO_TYPE.GOOGLE_PLAY:
                // CheckConnect runs in the same frame that isConnect is read. Without a connection
                // the flow skips the server steps and goes straight to the menu.
                cons.CheckConnect();
                loadingBar.gameObject.SetActive(true);
                if (cons.isConnect)
                {
                    Authenticate();
                }
                else
                {
                    // 그냥 메인메뉴로 가자...
                    MoveScene();
                    type = LOGO_TYPE.CNT;
                }
                break;

            // Counts down the 0.3 seconds set by LoginCallBackGPGS. Authenticate changes the
            // state, so it is called once.
            case LOGO_TYPE.GOOGLE_PLAY_LOGIN:
                DelayTime -= Time.deltaTime;
                if (DelayTime < 0)
                {
                    Authenticate();
                }
                break;

            case LOGO_TYPE.Authenticate:
                // Polls the login response. The waiting status leaves the state as it is, so the
                // same check repeats next frame.
                int errorCode = callBackAuthenticate.getAttErrorCode();
                if (Constant.STATUS_SUCCESS == errorCode)
                {
                    // A locked account shows popup 22 and goes to AccountLocked, which sends the
                    // flow to the menu on the next frame.
                    if (cons.IsAccountLocked == true)
                    {
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log("Account Locked !!");
                        }
                        CreatePopup(22);
                    
                        type = LOGO_TYPE.AccountLocked;
                    }
                    else
                    {
                        storageService = sp.BuildStorageService();
                        // Looks up the document whose user name key equals the device-based user
                        // name; FindUser handles the reply.
                        storageService.FindDocumentByKeyValue(cons.dbName, cons.USER_COLLECTION, cons.userNameKey, Constant.Instance.userName, callBackFindDocumentByKeyValue = new StorageResponseFindDocumentKeyValue());
                        type = LOGO_TYPE.FindUser;
                    }
                }
                else if (Constant.STATUS_WATEING == errorCode)
                {
                    // 접속이 지연되고 있습니다.
                }
                else if (
                    errorCode == 2000 ||
                    errorCode == 2002 ||
                    errorCode == 2006 ||
                    errorCode == 2009 ||
                    errorCode == 2010 ||
                    errorCode == 2011 ||
                    errorCode == 2012 )
                {
                    // 사용자 등록 과정
                    userService = sp.BuildUserService();
                    // These listed login error codes lead to registering the account with the same
                    // name and password. The email is the user name followed by emailId, so name
                    // "abc" and emailId "@x" give "abc@x".
                    userService.CreateUser(cons.userName, cons.password, cons.userName + cons.emailId, callBackCreate = new UserResponseCreate());
                    type = LOGO_TYPE.CreateUser;
                }
                else
                {
                    // Any other login error abandons the server steps.
                    MoveScene();
                    type = LOGO_TYPE.CNT;
                }

                if (Debug.isDebugBuild)
                {
                        Debug.Log(callBackAuthenticate.getAttErrorCode());
                }
                break;

            case LOGO_TYPE.CreateUser:
                // After a successful registration the flow continues with the same document lookup
                // as a successful login.
                if (Constant.STATUS_SUCCESS == callBackCreate.getAttErrorCode())
                {
                    storageService = sp.BuildStorageService();
                    storageService.FindDocumentByKeyValue(cons.dbName, cons.USER_COLLECTION, cons.userNameKey, Constant.Instance.userName, callBackFindDocumentByKeyValue = new StorageResponseFindDocumentKeyValue());
                    type = LOGO_TYPE.FindUser;
                }
                else if (Constant.STATUS_WATEING == callBackCreate.getAttErrorCode())
                {
                    // 접속이 지연되고 있습니다.
                }
                else
                {
                    MoveScene();
                    type = LOGO_TYPE.CNT;
                }

                if (Debug.isDebugBuild)
                {
                        Debug.Log(callBackCreate.getAttErrorCode());
                }
                break;

            case LOGO_TYPE.Insert:
                // Both the update and the insert sent from FindUser report here. Success re-runs
                // the lookup, so FindUser sees the stored document.
                if (Constant.STATUS_SUCCESS == callBackInsert.getAttErrorCode())
                {
                    storageService = sp.BuildStorageService();
                    storageService.FindDocumentByKeyValue(cons.dbName, cons.USER_COLLECTION, cons.userNameKey, Constant.Instance.userName, callBackFindDocumentByKeyValue = new StorageResponseFindDocumentKeyValue());
                    type = LOGO_TYPE.FindUser;
                }
                else if (Constant.STATUS_WATEING == callBackInsert.getAttErrorCode())
                {
                    // 접속이 지연되고 있습니다.
                }
                else
                {
                    MoveScene();
                    type = LOGO_TYPE.CNT;
                }

                if (Debug.isDebugBuild)
                {
                        Debug.Log(callBackInsert.getAttErrorCode());
                }
                break;

            case LOGO_TYPE.FindUser:
                // A pending local update takes priority over the lookup result: the stored
                // document is overwritten with GetUserStr and the flag is cleared. That way the
                // FindUser pass after the Insert reply does not update again.
                if (cons.isUserDataUpdate == true)
                {
                    // 데이터 업데이트를 하겠다.
                    storageService = sp.BuildStorageService();
                    storageService.UpdateDocumentByKeyValue(cons.dbName, cons.USER_COLLECTION, cons.userNameKey, cons.userName, cons.GetUserStr(), callBackInsert = new StorageResponseInsert());
                    type = LOGO_TYPE.Insert;
                    cons.isUserDataUpdate = false;
                }
                else if (Constant.STATUS_SUCCESS == callBackFindDocumentByKeyValue.getAttErrorCode() || callBackFindDocumentByKeyValue.getAttErrorCode() == 0)
                {
                    string JAVA_KEY = "AppVersionCheck";
                    JSONClass jsonObject = new JSONClass();
                    jsonObject.Add(cons.APP_VERSION_KEY, cons.APP_VERSION);
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log(jsonObject.ToString());
                    }
                    customCodeService = sp.BuildCustomCodeService();
                    customCodeService.RunJavaCode(JAVA_KEY, jsonObject, callBackCustomCodeResponseAppVersionCheck = new CustomCodeResponseAppVersionCheck());
                    type = LOGO_TYPE.AppVersionCheck;
                }
                else if (Constant.STATUS_WATEING == callBackFindDocumentByKeyValue.getAttErrorCode())
                {
                    // 접속이 지연되고 있습니다.
                }
                else if (callBackFindDocumentByKeyValue.getAttErrorCode() == 2601)
                {
                    // 서버에 데이터가 없으니 신규생성 후 insert
                    cons.UserInit();

                    // cons.UserInit runs first, so the inserted document is built from freshly
                    // initialised user data. The Insert reply then sends the flow back through
                    // FindUser.
                    storageService = sp.BuildStorageService();
                    storageService.InsertJSONDocument(cons.dbName, cons.USER_COLLECTION, cons.GetUserStr(), callBackInsert = new StorageResponseInsert());
                    type = LOGO_TYPE.Insert;
                }
                else
                {
                    MoveScene();
                    type = LOGO_TYPE.CNT;
                }

                if (Debug.isDebugBuild)
                {
                        Debug.Log(callBackFindDocumentByKeyValue.getAttErrorCode());
                }
                break;

            case LOGO_TYPE.AppVersionCheck:
                // Reads the version check reply once into a local, so every branch tests the same
                // value.
                int appVersionErrorCode = callBackCustomCodeResponseAppVersionCheck.getAttErrorCode();
                if (Constant.STATUS_SUCCESS == appVersionErrorCode)
                {
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log(Constant.Instance.GetUserStr());
                    }

                    // 달러분 재화 플레이어프렙라 전환
                    int solr = Constant.Instance.userGlodCS;
                    // The userGlodCS amount is taken before TableMgr.LoadForDecrypt runs, and that
                    // taken amount is moved into userGold. With 300 taken and userGold 1000 after
                    // the load, userGold becomes 1300, userGlodCS 0 and userFreeAD 1. Nothing
                    // moves when the amount is 0 or less.
                    TableMgr.LoadForDecrypt(false);
                    if (solr > 0)
                    {
                        Constant.Instance.userGlodCS = 0;
                        Constant.Instance.userFreeAD = 1;
                        Constant.Instance.userGold += solr;
                    }

                    storageService = sp.BuildStorageService();
                    // The merged data is written back, and CheckDB polls callBackInsert for the
                    // result of this update.
                    storageService.UpdateDocumentByKeyValue(cons.dbName, cons.USER_COLLECTION, cons.userNameKey, cons.userName, cons.GetUserStr(), callBackInsert = new StorageResponseInsert());
                    type = LOGO_TYPE.CheckDB;
                }
                else if (Constant.STATUS_WATEING == appVersionErrorCode)
                {
                    // 접속이 지연되고 있습니다.
                }
                else
                {
                    MoveScene();
                    type = LOGO_TYPE.CNT;
                }

                break;

            case LOGO_TYPE.AccountLocked:
                LoadingMgr.sceneName = LoadingMgr.SCENE_MENU;
                MoveScene();
                type = LOGO_TYPE.CNT;
                break;

            case LOGO_TYPE.CheckDB:
                // Only a successful write sets CreateDB to 1 and saves the local tables before
                // leaving; a failed write goes to the menu without that save.
                if (Constant.STATUS_SUCCESS == callBackInsert.getAttErrorCode())
                {
                    // 업데이트이던... 인설트 이던.. 일단 캐쉬를 만들던가 하는건 완전히 했다고 간주하겠다.
                    Constant.Instance.CreateDB = 1;
                    TableMgr.SaveForEncrypt(true);
                    MoveScene();
                    type = LOGO_TYPE.CNT;
                }
                else if (Constant.STATUS_WATEING == callBackInsert.getAttErrorCode())
                {
                    // 접속이 지연되고 있습니다.
                }
                else
                {
                    MoveScene();
                    type = LOGO_TYPE.CNT;
                }

                if (Debug.isDebugBuild)
                {
                        Debug.Log(callBackInsert.getAttErrorCode());
                }
                break;

            // Terminal state: nothing more is done after a scene move.
            case LOGO_TYPE.CNT:
                break;
        }
    }
    
    /// <summary>
    /// Records the menu as LoadingMgr's target scene, then loads LoadingUIScene, which by default
    /// replaces the current scene.
    /// </summary>
    public void MoveScene()
    {
        LoadingMgr.sceneName = LoadingMgr.SCENE_MENU;
        SceneManager.LoadScene ("LoadingUIScene");
    }
}
