using UnityEngine;

/// <summary>
/// One row of a ranking board (the rank_slot prefab): rank, flag, name and score.
/// </summary>
public class RankOnClick : MonoBehaviour
{
    public UILabel rank;
    public UISprite nation;
    public UILabel nick;
    public UILabel score;

    /// <summary>A player's row.</summary>
    public void SetText(int rank, double score, string nick, string nation)
    {
        this.rank.text = rank.ToString();
        this.score.text = score.ToString("n0");
        this.nick.text = nick;
        this.nation.spriteName = nation;
    }

    /// <summary>A nation's row.</summary>
    public void SetText(string nation, double score, int rank)
    {
        SetText(rank, score, nation, nation);
    }

    public void Init()
    {
        rank.text = string.Empty;
        score.text = string.Empty;
        nick.text = string.Empty;
        nation.spriteName = string.Empty;
    }
}
