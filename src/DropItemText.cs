using UnityEngine;

/// <summary>
/// The text that rises over the HUD when an item is picked up; it goes after a while.
/// </summary>
public class DropItemText : MonoBehaviour
{
    public UILabel label;
    public float deleteTime = 2f;

    public void SetText(string s)
    {
        label.text = s;
        Destroy(gameObject, deleteTime);
    }
}
