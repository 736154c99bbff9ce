/// <summary>
/// How a price is paid (a fighter's auto-cannon unlock, a research step): item_info.ItemType of
/// its item.
/// </summary>
public enum eUNLOCK
{
    M = 1,
    GOLD = 2,
    ITEM = 3,
}
