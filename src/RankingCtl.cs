using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board of all players: the player's own line and a rank_slot row for each of the best.
/// </summary>
public class RankingCtl : MonoBehaviour
{
    public GameObject rank_slot;
    public UILabel myNickName;
    public UILabel myRank;
    public UILabel myScore;
    public int rowCnt = 50;
    public float posY = 435f;
    public float Height = 48f;

    public List<RankOnClick> rankOnClick = new List<RankOnClick>();

    void Awake()
    {
        TagMgr.RankingCtl = this;
        MakeRows();
    }

    /// <summary>The rank_slot rows, Height apart down from posY.</summary>
    protected void MakeRows()
    {
        for (int i = 0; i < rowCnt; i++)
        {
            GameObject row = Instantiate(rank_slot, Vector3.zero, Quaternion.identity);
            row.transform.parent = transform;
            row.transform.localScale = Vector3.one;
            row.transform.localPosition = new Vector3(0f, posY - i * Height, 0f);
            rankOnClick.Add(row.GetComponent<RankOnClick>());
        }
    }

    public void InitRankOnClick()
    {
        for (int i = 0; i < rankOnClick.Count; i++)
            rankOnClick[i].Init();
    }
}
