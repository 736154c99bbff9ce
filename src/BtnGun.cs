using UnityEngine;

/// <summary>
/// The machine-gun button: its magazine is eight clips; the last one starts the reload, and the
/// plane's rounds refill when the reload time ends.
/// </summary>
public class BtnGun : BtnBoosterUp
{
    public const int CLIP_CNT = 8;

    public UILabel cnt;
    public GameObject aim;
    private int clip;
    private bool isReloading;

    void Start()
    {
        TagMgr.BtnGun = this;
    }

    public void SetGunAction(bool isAction)
    {
        aim.SetActive(isAction);
    }

    /// <summary>The next clip; true when the magazine is spent and must be reloaded.</summary>
    public bool SetGunNext()
    {
        clip++;
        if (clip < CLIP_CNT)
            return false;

        isReloading = true;
        return true;
    }

    public void GunReSet()
    {
        clip = 0;
        isReloading = false;
        SetCoolTime(0f);
        cnt.text = TagMgr.AirplaneCtl == null ? "" : TagMgr.AirplaneCtl.gunCntCur.ToString();
    }

    void Update()
    {
        if (isReloading && isReay())
        {
            TagMgr.AirplaneCtl.gunCntCur = TagMgr.AirplaneCtl.gunCntMax;
            GunReSet();
        }
    }
}
