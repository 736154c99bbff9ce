using UnityEngine;

/// <summary>
/// The hp bar over an NPC (green for the player's side, red for the enemy).
/// </summary>
public class NpcHpBar : MonoBehaviour
{
    public UISprite bar;

    public void SetBar(int hp, int maxHp)
    {
        bar.fillAmount = maxHp > 0 ? Mathf.Clamp01((float)hp / maxHp) : 0f;
    }
}
