using UnityEngine;

/// <summary>
/// The board of nations: the top three with their flags, then a row for each of the rest.
/// </summary>
public class RankingNationCtl : RankingCtl
{
    public UISprite[] nation;
    public new UILabel[] name;
    public UILabel[] score;

    void Awake()
    {
        TagMgr.RankingNationCtl = this;
        MakeRows();
    }
}
