using UnityEngine;

/// <summary>
/// The flechette (decoy) button: its cool time and the decoys left.
/// </summary>
public class BtnDummy : BtnBoosterUp
{
    public UILabel cnt;

    void Start()
    {
        TagMgr.BtnDummy = this;
    }

    public void SetCnt(int dummyCnt)
    {
        cnt.text = dummyCnt.ToString();
    }

    public void Init()
    {
        SetCnt(TagMgr.AirplaneCtl.dummyCnt);
    }

    public void DummyReSet()
    {
        SetCoolTime(0f);
        Init();
    }
}
