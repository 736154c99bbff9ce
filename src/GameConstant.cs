/// <summary>
/// Codes of the game tables: what an NPC weapon may aim at (npcWeapon.AttackDirection).
/// </summary>
public static class ConstantUse
{
    public enum NPC_ATTACK_DIRECTION
    {
        NOT_ATTACK,
        MATCH,
        NOT_MATCH,
        ALL,
    }
}

/// <summary>
/// EffectMgr rows the code creates by name.
/// </summary>
public enum EFFECT_INDEX
{
    STAGE_ICON_KILL = 21,
    STAGE_ICON_SCORE = 22,
    STAGE_ICON_PROTECT = 23,
    NPC_ANTIAIR_ATTACK = 25,
}

public static class GAME_CONSTANT_TABLE
{
    /// <summary>item_consumable.ItemType.</summary>
    public enum ITEM_TYPE
    {
        MISSILE = 1,
        REPAIR,
        STARTTIMER,
        BARRIER,
        FLECHET,
        ADDTIMER,
        LIMITEDTIME,
        ACCUMULATEDTIME,
        REUSERESULT,
    }
}
