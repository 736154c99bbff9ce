/*
 * Counts down TagMgr.SpotCtl.LimitedTime each frame and shows it as minutes : seconds. Under one
 * minute it switches on a warning color and scale tween, and at zero it ends the round. Start
 * registers the component in TagMgr and calls TimeInit. In dog fight mode it shows the red and
 * blue score labels, which SetScoreRed and SetScoreBlue update; otherwise it loads the limit from
 * the current mission row. The object stays active only when the limit is positive. At zero,
 * LateUpdate sets Landing.isComplete and calls InGame_GoLanding.
 */
using UnityEngine;

public class MissionTimer : MonoBehaviour {
	
	public UILabel label;
    public Color color;
    private TweenScale tween;
    private Color colorBackup;

    public UILabel ScoreRedLabel;
    public UILabel ScoreBlueLable;


    public void Start() {

        TagMgr.MissionTimer = this;
        TagMgr.SpotCtl.TimeInit();

        tween = GetComponent<TweenScale>();
        tween.enabled = false;

        if (PhotonMgr.isDogFight)
        {
            ScoreRedLabel.gameObject.SetActive(true);
            ScoreRedLabel.text = "0 P";

            ScoreBlueLable.gameObject.SetActive(true);
            ScoreBlueLable.text = "0 P";
        }
        else
        {
            ScoreRedLabel.gameObject.SetActive(false);
            ScoreBlueLable.gameObject.SetActive(false);

            // 일반임무일때 제한시간 
            int idx = EpisodeCtl.CurrentMissionIdx();
            // In dog fight mode this branch is skipped, so the limit is whatever SpotCtl holds
            // after TimeInit.
            TagMgr.SpotCtl.LimitedTime = TableMgr.mission[idx].LimitedTime;
        }

        if (TagMgr.SpotCtl.LimitedTime > 0)
        {
            Init();
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

        

        // The label's own color is captured here so LateUpdate can restore it when the time climbs
        // back above a minute.
        colorBackup = label.color;
        transform.localScale = Vector3.one;
    }

    public void SetScoreRed(int score)
    {
        ScoreRedLabel.text = score.ToString() + " P";
    }

    public void SetScoreBlue(int score)
    {
        ScoreBlueLable.text = score.ToString() + " P";
    }

    public void Init()
    {
        // 754 seconds shows as "12 : 34", and 3700 seconds as "61 : 40", as LateUpdate shows it.
        label.text =
            ((int)(TagMgr.SpotCtl.LimitedTime / 60)).ToString("00") + " : " +
            ((int)(TagMgr.SpotCtl.LimitedTime % 60)).ToString("00");
    }


    void LateUpdate()
    {


        // While paused, neither the countdown nor the warning state changes.
        if (TagMgr.GameMgr.isPause)
        {
            return;
        }

        // Below 60 seconds the warning is set on every frame. The else branch restores the normal
        // look only once, when the timer is back at or above 60 while the tween is still on.
        if (TagMgr.SpotCtl.LimitedTime < 60)   // 1분
        {
            tween.enabled = true;
            label.color = color;
        }
        else if (tween.enabled)
        {
            label.color = colorBackup;
            transform.localScale = Vector3.one;
            tween.enabled = false;
        }
        if (TagMgr.SpotCtl.LimitedTime > 0)
        {

            // Scaled time is used, so the countdown stops when timeScale is 0.
            TagMgr.SpotCtl.LimitedTime -= Time.deltaTime;
            label.text =
                ((int)(TagMgr.SpotCtl.LimitedTime / 60)).ToString("00") + " : " +
                ((int)(TagMgr.SpotCtl.LimitedTime % 60)).ToString("00");

            // This block runs only once. Next frame the value is at or below 0 and fails the check
            // above. For example, 0.01 left minus 0.016 gives -0.006, which still shows "00 : 00".
            if (TagMgr.SpotCtl.LimitedTime <= 0)
            {

                if (PhotonMgr.isDogFight)
                {
                    Landing.isComplete = false;
                    TagMgr.AirplaneCtl.InitBtn();
                }
                else
                {
                    TagMgr.NPCMgr.CheckResult();

                    // At time-out, a mission that has only protect goals counts as complete. Any
                    // other mission counts as complete only if inGame_touchMe is active.
                    if (TagMgr.NPCMgr.Protect_OnOff && !TagMgr.NPCMgr.Move_OnOff && !TagMgr.NPCMgr.Kill_OnOff && !TagMgr.NPCMgr.Score_OnOff)
                        Landing.isComplete = true;
                    else if (TagMgr.GameUIMgr.inGame_touchMe.activeSelf)
                        Landing.isComplete = true;
                    else
                        Landing.isComplete = false;
                }

                TagMgr.GameUIMgr.isResult = true;
                TagMgr.GameUIMgr.InGame_GoLanding();
            }
        }
    }
}
