/*
 * Shows up to three mission goal lines with progress counts. A goal that is met gets a check
 * sprite and a highlight color, and a goal whose progress changes while still unmet gets a scale
 * pulse. Start registers the component in TagMgr and hides it in dog fight mode; otherwise it
 * copies the four goal-type flags from TagMgr.NPCMgr and calls MissionUpdate once. MissionUpdate
 * collects the active goals from NPCMgr in a fixed order, fills the labels and calls EnableMission
 * for slots whose counter changed. LateUpdate then times each pulse and ends it.
 */
using UnityEngine;

public class MissionClear : MonoBehaviour
{
	public UILabel clear1;
	public UILabel clear2;
	public UILabel clear3;

	public UISprite check1;
	public UISprite check2;
	public UISprite check3;

    [System.NonSerialized]
    public bool Move_OnOff;
    [System.NonSerialized]
    public bool Kill_OnOff;
    [System.NonSerialized]
    public bool Score_OnOff;
    [System.NonSerialized]
    public bool Protect_OnOff;
    
    /// <summary>
    /// Highlight color for met goals. colorBackup is taken from clear1 in Start and restores all
    /// three labels, so the three labels are expected to share one default color.
    /// </summary>
    private Color color = new Color32(237, 93, 64, 255);
    private Color colorBackup;
    
    void Awake()
    {
        // Checks and pulses start off in Awake, before any Start runs. MissionUpdate only ever
        // turns a check on, so a check stays shown once set.
        check1.enabled =
        check2.enabled =
        check3.enabled = false;
        
        scale1.enabled =
        scale2.enabled =
        scale3.enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        TagMgr.MissionClear = this;

        // In dog fight mode the object is switched off before the flags or colorBackup are set, so
        // all four flags stay false.
        if (PhotonMgr.isDogFight)
        {
            gameObject.SetActive(false);
        }
        else
        {
            colorBackup = clear1.color;
            // The flags are read only here, so every later MissionUpdate uses the values NPCMgr
            // held when Start ran.
            Move_OnOff = TagMgr.NPCMgr.Move_OnOff;
            Kill_OnOff = TagMgr.NPCMgr.Kill_OnOff;
            Score_OnOff = TagMgr.NPCMgr.Score_OnOff;
            Protect_OnOff = TagMgr.NPCMgr.Protect_OnOff;


            MissionUpdate();
        }
    }
    public TweenScale scale1;
    public TweenScale scale2;
    public TweenScale scale3;

    /// <summary>
    /// Starts the pulse tween for slot num (0–2) only when isOK is false, so a met goal never
    /// pulses. Other num values are ignored, and a tween that is already running is left as it is.
    /// </summary>
    public void EnableMission(bool isOK, int num)
    {
        if (!isOK)
        {
            switch (num)
            {
                case 0:
                    if (!scale1.enabled)
                    {
                        scale1.enabled = true;
                    }
                    break;
                case 1:
                    if (!scale2.enabled)
                    {
                        scale2.enabled = true;
                    }
                    break;
                case 2:
                    if (!scale3.enabled)
                    {
                        scale3.enabled = true;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public void MissionUpdate()
    {
        // The current mission row gives one text index, which selects the three label templates
        // read back from TableMgr on each call.
        int missIdx = TableMgr.mission[EpisodeCtl.CurrentMissionIdx()].Mission_Text;

        // Reloading the templates here matters because the labels are overwritten with formatted
        // text further down; formatting an already formatted string would lose the placeholders.
        clear1.text = TableMgr.MissionText_MissClear1(missIdx);
        clear2.text = TableMgr.MissionText_MissClear2(missIdx);
        clear3.text = TableMgr.MissionText_MissClear3(missIdx);

        if (Debug.isDebugBuild)
        {
            Debug.Log("missIdx : " + missIdx);
            Debug.Log("clear1.text : " + clear1.text);
            Debug.Log("clear2.text : " + clear2.text);
            Debug.Log("clear3.text : " + clear3.text);
        }

        // Goals fill slots in order: move, kill 1–3, score, protect 1–3. That is at most 8 of the
        // 10 slots, and only slots 0–2 are shown. Unused slots stay 0 and false.
        int [] condition = new int[10];
        int [] conditionCur = new int[10];
        bool [] suc = new bool[10];
        int idx = 0;



        if (Move_OnOff)
        {
            // A goal counts as met when its current value reaches the target. The current value is
            // then clamped to the target in NPCMgr, so target 10 with current 12 is stored and
            // shown as 10.
            if (TagMgr.NPCMgr.Move_SucCondition <= TagMgr.NPCMgr.Move_SucConditionCur) 
            {
                TagMgr.NPCMgr.Move_SucConditionCur = TagMgr.NPCMgr.Move_SucCondition;
                suc[idx] = true;
            }
            // Move and score goals take a slot even with a target of 0, and 0 <= 0 makes such a
            // goal count as met at once.
            condition[idx] = TagMgr.NPCMgr.Move_SucCondition;
            conditionCur[idx] = TagMgr.NPCMgr.Move_SucConditionCur;
            idx++;
        }

        if (Kill_OnOff)
        {
            // Kill sub-goals with a target of 0 or less are skipped and take no slot, so later
            // goals move up. For example, kill 1 = 5, kill 2 = 0 and score on gives slot 0 = kill
            // 1 and slot 1 = score.
            if (TagMgr.NPCMgr.Kill_SucCondition1 > 0)
            {
                if (TagMgr.NPCMgr.Kill_SucCondition1 <= TagMgr.NPCMgr.Kill_SucCondition1Cur) 
                {
                    TagMgr.NPCMgr.Kill_SucCondition1Cur = TagMgr.NPCMgr.Kill_SucCondition1;
                    suc[idx] = true;
                }
                condition[idx] = TagMgr.NPCMgr.Kill_SucCondition1;
                conditionCur[idx] = TagMgr.NPCMgr.Kill_SucCondition1Cur;
                idx++;
            }

            if (TagMgr.NPCMgr.Kill_SucCondition2 > 0)
            {
                if (TagMgr.NPCMgr.Kill_SucCondition2 <= TagMgr.NPCMgr.Kill_SucCondition2Cur) 
                {
                    TagMgr.NPCMgr.Kill_SucCondition2Cur = TagMgr.NPCMgr.Kill_SucCondition2;
                    suc[idx] = true;
                }
                condition[idx] = TagMgr.NPCMgr.Kill_SucCondition2;
                conditionCur[idx] = TagMgr.NPCMgr.Kill_SucCondition2Cur;
                idx++;
            }

            if (TagMgr.NPCMgr.Kill_SucCondition3 > 0)
            {
                if (TagMgr.NPCMgr.Kill_SucCondition3 <= TagMgr.NPCMgr.Kill_SucCondition3Cur) 
                {
                    TagMgr.NPCMgr.Kill_SucCondition3Cur = TagMgr.NPCMgr.Kill_SucCondition3;
                    suc[idx] = true;
                }
                condition[idx] = TagMgr.NPCMgr.Kill_SucCondition3;
                conditionCur[idx] = TagMgr.NPCMgr.Kill_SucCondition3Cur;
                idx++;
            }
        }

        if (Score_OnOff)
        {
            if (TagMgr.NPCMgr.Score_SucCondition <= TagMgr.NPCMgr.Score_SucConditionCur) 
            {
                TagMgr.NPCMgr.Score_SucConditionCur = TagMgr.NPCMgr.Score_SucCondition;
                suc[idx] = true;
            }
            condition[idx] = TagMgr.NPCMgr.Score_SucCondition;
            conditionCur[idx] = TagMgr.NPCMgr.Score_SucConditionCur;
            idx++;
        }

        if (Protect_OnOff)
        {
            // Protect sub-goals follow the same skip-and-shift rule as the kill sub-goals.
            if (TagMgr.NPCMgr.Protect_SucCondition1 > 0)
            {
                if (TagMgr.NPCMgr.Protect_SucCondition1 <= TagMgr.NPCMgr.Protect_SucCondition1Cur) 
                {
                    TagMgr.NPCMgr.Protect_SucCondition1Cur = TagMgr.NPCMgr.Protect_SucCondition1;
                    suc[idx] = true;
                }
                condition[idx] = TagMgr.NPCMgr.Protect_SucCondition1;
                conditionCur[idx] = TagMgr.NPCMgr.Protect_SucCondition1Cur;
                idx++;
            }

            if (TagMgr.NPCMgr.Protect_SucCondition2 > 0)
            {
                if (TagMgr.NPCMgr.Protect_SucCondition2 <= TagMgr.NPCMgr.Protect_SucCondition2Cur) 
                {
                    TagMgr.NPCMgr.Protect_SucCondition2Cur = TagMgr.NPCMgr.Protect_SucCondition2;
                    suc[idx] = true;
                }
                condition[idx] = TagMgr.NPCMgr.Protect_SucCondition2;
                conditionCur[idx] = TagMgr.NPCMgr.Protect_SucCondition2Cur;
                idx++;
            }

            if (TagMgr.NPCMgr.Protect_SucCondition3 > 0)
            {
                if (TagMgr.NPCMgr.Protect_SucCondition3 <= TagMgr.NPCMgr.Protect_SucCondition3Cur) 
                {
                    TagMgr.NPCMgr.Protect_SucCondition3Cur = TagMgr.NPCMgr.Protect_SucCondition3;
                    suc[idx] = true;
                }
                condition[idx] = TagMgr.NPCMgr.Protect_SucCondition3;
                conditionCur[idx] = TagMgr.NPCMgr.Protect_SucCondition3Cur;
                idx++;
            }
        }
        

        // UI갱신.................
        if (clear1.text == string.Empty)
        {
            // An empty template hides the whole label row. Its slot data is still collected but
            // not shown.
            clear1.gameObject.SetActive(false);
        }
        else
        {
            if (suc[0])
            {
                check1.enabled = true;
                clear1.color = color;
            }
            else
            {
                clear1.color = colorBackup;
            }

            // conditionCur fills {0} and condition fills {1} of the template.
            clear1.text = string.Format(clear1.text, conditionCur[0], condition[0]);
        }

        if (clear2.text == string.Empty)
        {
            clear2.gameObject.SetActive(false);
        }
        else
        {
            if (suc[1])
            {
                check2.enabled = true;
                clear2.color = color;
            }
            else
            {
                clear2.color = colorBackup;
            }
            clear2.text = string.Format(clear2.text, conditionCur[1], condition[1]);
        }

        if (clear3.text == string.Empty)
        {
            clear3.gameObject.SetActive(false);
        }
        else
        {
            if (suc[2])
            {
                check3.enabled = true;
                clear3.color = color;
            }
            else {
                clear3.color = colorBackup;
            }
            clear3.text = string.Format(clear3.text, conditionCur[2], condition[2]);
        }
        
        // conditionCurBackup starts at zero, so a pulse fires only after a counter has changed since
        // the last refresh. A goal first seen at zero never pulses.
        if (conditionCurBackup[0] != conditionCur[0])
        {
            // The backup is updated whether or not a pulse starts, so each change is handled once.
            // A change that meets a goal updates the backup without pulsing.
            EnableMission(suc[0], 0);
            conditionCurBackup[0] = conditionCur[0];
        }
        if (conditionCurBackup[1] != conditionCur[1])
        {
            EnableMission(suc[1], 1);
            conditionCurBackup[1] = conditionCur[1];
        }
        if (conditionCurBackup[2] != conditionCur[2])
        {
            EnableMission(suc[2], 2);
            conditionCurBackup[2] = conditionCur[2];
        }
    }
    #region 외부변수
    /// <summary>
    /// Per-slot pulse timers, counted here rather than read from the tween.
    /// </summary>
    float duration1;
    float duration2;
    float duration3;
    #endregion
    /// <summary>
    /// Only the first three entries are used, one per label.
    /// </summary>
    int[] conditionCurBackup = new int[10];
    /// <summary>
    /// Each running pulse adds scaled frame time. When the total passes the tween's duration, the
    /// label's scale is reset to one and the tween is turned off. For example, with a duration of
    /// 0.5 and frames of 0.2, it ends on the third frame at 0.6. With timeScale at 0 a pulse never
    /// ends.
    /// </summary>
    void LateUpdate()
    {
        if (scale1.enabled)
        {
            duration1 += Time.deltaTime;
            if (duration1 > scale1.duration)
            {
                clear1.gameObject.transform.localScale = Vector3.one;
                duration1 = 0;
                scale1.enabled = false;
            }
        }
        if (scale2.enabled)
        {
            duration2 += Time.deltaTime;
            if (duration2 > scale2.duration)
            {
                clear2.gameObject.transform.localScale = Vector3.one;
                duration2 = 0;
                scale2.enabled = false;
            }
        }
        if (scale3.enabled)
        {
            duration3 += Time.deltaTime;
            if (duration3 > scale3.duration)
            {
                clear3.gameObject.transform.localScale = Vector3.one;
                duration3 = 0;
                scale3.enabled = false;
            }
        }
    }
}
