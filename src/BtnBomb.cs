using UnityEngine;

/// <summary>
/// The bomb button: its cool time between shots and the bombs left.
/// </summary>
public class BtnBomb : BtnBoosterUp
{
    public UILabel cnt;

    void Start()
    {
        TagMgr.BtnBomb = this;
    }

    /// <summary>Shows the bombs the plane holds (after a refill).</summary>
    public void Init()
    {
        cnt.text = TagMgr.AirplaneCtl == null ? "" : TagMgr.AirplaneCtl.bombCnt.ToString();
    }

    /// <summary>A bomb is dropped: its cool time starts, and quest 12 counts it.</summary>
    public new void SetCoolTime(float cooltime)
    {
        base.SetCoolTime(cooltime);
        AssemblyCSharp.Constant.Instance.UpdateQuestNow(12, 1);
    }

    public void BombReSet()
    {
        base.SetCoolTime(0f);
        Init();
    }

    void Update()
    {
        Init();
    }
}
