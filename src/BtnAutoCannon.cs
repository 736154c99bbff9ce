using UnityEngine;

/// <summary>
/// The auto-cannon button: when its rounds run out the reload starts, and they refill when the
/// reload time ends.
/// </summary>
public class BtnAutoCannon : BtnBoosterUp
{
    public UILabel cnt;
    private bool isReloading;

    void Start()
    {
        TagMgr.BtnAutoCannon = this;
    }

    public void AutoCannonReSet()
    {
        isReloading = false;
        SetCoolTime(0f);
        cnt.text = TagMgr.AirplaneCtl == null ? "" : TagMgr.AirplaneCtl.autoCannonCntCur.ToString();
    }

    void Update()
    {
        if (TagMgr.AirplaneCtl == null)
            return;

        if (!isReloading && TagMgr.AirplaneCtl.autoCannonCntCur <= 0)
            isReloading = true;
        else if (isReloading && isReay())
        {
            TagMgr.AirplaneCtl.autoCannonCntCur = TagMgr.AirplaneCtl.autoCannonCntMax;
            AutoCannonReSet();
        }
    }
}
