/*
 * Pre-start screen. It waits for a touch, runs a one-second countdown on real time, then starts
 * the game. Update sets the labels every frame according to dog fight mode and virtualPAD. Once
 * isStart is set and the second has passed, it hides itself, starts the tutorial or the game, and
 * sets timeScale to 1. TouchScreen_CountStartNet and TouchScreen_CountStart both begin the
 * countdown; the second is limited to single play or debug builds.
 */
using UnityEngine;

public class TouchScreen : MonoBehaviour
{


    public GameObject bg;
	public GameObject touchScreen;
    public GameObject gyro_setting;
	public GameObject count3, count2, count1, countStart;
    public UILabel settingLable;
    public UILabel lobbyLable;

    /// <summary>
    /// Count start time.
    /// </summary>
    float countStartTime;

    /// <summary>
    /// Is start.
    /// </summary>
    bool isStart;

    /// <summary>
    /// 애니큐브
    /// </summary>
    string aniName = CameraCtl.ANI_START4;

    // Use this for initialization
    void Start()
    {
        TagMgr.TouchScreen = this;
    }

    void Update()
    {
        if (PhotonMgr.isDogFight)
        {       
            touchScreen.SetActive(false);           // 터치투 인터페이스 감추기.
            lobbyLable.transform.parent.gameObject.SetActive(true);     // tv로비 언어 출력.
            lobbyLable.text = TableMgr.Text_UIGetText(57);

            if (TableMgr.language == TableMgr.Language.Korean)
                settingLable.text = "상대방을 기다리는 중...";      // 언어 출력
            else
                settingLable.text = "Waiting for opponents...";
        }
        else
        {

            // Pad modes 0 and 1 share a text. Any other value leaves the label as it was.
            switch (TableMgr.virtualPAD)
            {
                case 0:
                    settingLable.text = TableMgr.Text_UIGetText(112);
                    break;
                case 1:
                    goto case 0;
                case 2:
                    settingLable.text = TableMgr.Text_UIGetText(183);
                    break;
            }
        }

        if (isStart)
        {
            countStart.SetActive(true);

            // Real time is used, so the countdown works even when timeScale is 0.
            if (countStart.activeSelf && countStartTime < Time.realtimeSinceStartup)
            {
                gyro_setting.SetActive(true);
                countStart.SetActive(false);
                // Turning the object off stops this Update, so the finish block runs once.
                gameObject.SetActive(false);

                switch (TableMgr.virtualPAD) {
                    case 0:
                        // Acceleration is initialised only for modes 0 and 1. Mode 2 uses the
                        // virtual pad.
                        TagMgr.AirplaneCtl.InitAcceleration();
                        break;
                    case 1:
                        goto case 0;
                    case 2: // virtualPAD
                        break;
                }

                if (MainUIMgr.isTutorial)
                {
                    TagMgr.GameUIMgr.touchScreen.SetActive(false);
                    TagMgr.GameUIMgr.inGame.SetActive(true);
                    TagMgr.GameUIMgr.tutorial.SetActive(true);
                }
                else
                {
                    // On the tutorial path isStart stays true and timeScale is not set here. If
                    // the object is reactivated, the finish block runs again straight away.
                    isStart = false;
                    TagMgr.GameUIMgr.TouchScreen_GameStar();
                    Time.timeScale = 1;
                }

            }
        }
    }

    /// <summary>
    /// Touchs the screen_ count start.
    /// </summary>
    public void TouchScreen_CountStartNet() {
        if (Debug.isDebugBuild)
        {
            Debug.Log("TouchScreen_CountStartNet()");
        }
        // The isStart guard ignores repeated touches once the countdown has begun.
        if (!isStart) {
            Time.timeScale = 1;
            touchScreen.SetActive(false);
            gyro_setting.SetActive(false);
            // The countdown ends one second of real time after the touch.
            countStartTime = Time.realtimeSinceStartup + 1f;
            isStart = true;

            // Only this network entry resets playerRestartAgreeyCnt.
            AirplaneCtl.playerRestartAgreeyCnt = 0;
        }
    }

    public void TouchScreen_CountStart() {

        if (Debug.isDebugBuild)
        {
            Debug.Log("TouchScreen_CountStart()");
        }
        // In dog fight mode, only debug builds can start from this entry.
        if (Debug.isDebugBuild || !PhotonMgr.isDogFight)
        {
            if (!isStart) {
                Time.timeScale = 1;
                touchScreen.SetActive(false);
                gyro_setting.SetActive(false);
                countStartTime = Time.realtimeSinceStartup + 1f;
                isStart = true;
            }
        }
    }
}
