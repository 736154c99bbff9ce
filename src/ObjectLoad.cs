/// <summary>
/// Fixed rows of item_consumable that the game hands out by itself (the rewarded-ad offers).
/// </summary>
public static class ObjectLoad
{
    public static class ID
    {
        public const int PLAYER_RELOAD = 7;     // MISSILE
        public const int PLAYER_ADCALL = 2;     // REPAIR
        public const int PLAYER_SHIELD = 6;     // ADDTIMER
    }
}
