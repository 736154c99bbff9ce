using UnityEngine;

/// <summary>
/// The HUD's hp bar of the player's plane.
/// </summary>
public class AirPlaneHP : MonoBehaviour
{
    public UISprite bar;
    public UILabel label;

    void Awake()
    {
        TagMgr.AirPlaneHP = this;
    }

    public void SetBar(int hp, int max)
    {
        bar.fillAmount = max > 0 ? Mathf.Clamp01((float)hp / max) : 0f;
        label.text = string.Format("{0} / {1}", Mathf.Max(hp, 0), max);
    }

    /// <summary>After a repair: the plane's current hp.</summary>
    public void Init()
    {
        SetBar(TagMgr.AirplaneCtl.hp, TagMgr.AirplaneCtl.tHP);
    }

    /// <summary>A new sortie: full hp.</summary>
    public void HPReSet()
    {
        SetBar(TagMgr.AirplaneCtl.tHP, TagMgr.AirplaneCtl.tHP);
    }
}
