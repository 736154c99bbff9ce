/// <summary>
/// How a fighter's auto-cannon unlock is paid: item_info.ItemType of its price.
/// </summary>
public enum eUNLOCK
{
    M = 1,
    GOLD = 2,
    ITEM = 3,
}
