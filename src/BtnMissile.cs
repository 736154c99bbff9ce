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

    public void MissileReSet()
    {
        SetCoolTime(0f);
        Init();
    }

    void Update()
    {
        Init();
    }
}
