using UnityEngine;

/// <summary>
/// The missile button: its cool time between shots and the missiles left.
/// </summary>
public class BtnMissile : BtnBoosterUp
{
    public UILabel cnt;

    void Start()
    {
        TagMgr.BtnMissile = this;
    }

    /// <summary>Shows the missiles the plane holds (after a refill).</summary>
    public void Init()
    {
        cnt.text = TagMgr.AirplaneCtl == null ? "" : TagMgr.AirplaneCtl.missileCnt.ToString();
    }

    /// <summary>A rocket is fired: its cool time starts, and quest 13 counts it.</summary>
    public new void SetCoolTime(float cooltime)
    {
        base.SetCoolTime(cooltime);
        AssemblyCSharp.Constant.Instance.UpdateQuestNow(13, 1);
    }

    public void MissileReSet()
    {
        base.SetCoolTime(0f);
        Init();
    }

    void Update()
    {
        Init();
    }
}
