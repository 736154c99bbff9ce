/*
 * Loads each CSV table under Resources/11_table into a list of row objects by reflection, matching
 * the header cells to public fields of the row class. The static constructor runs LoadAll on the
 * first use of any member, so the lists and links exist before any getter reads them. After
 * loading, LoadAll groups row indexes by research tab, grade and daily-quest slot, and keys the
 * text rows by Index. The stat getters add the research steps kept in Constant to a fighter's base
 * values. Options go to PlayerPrefs as separate ints; the user document goes under one key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using AssemblyCSharp;

/// <summary>
/// The game's tables (Resources/11_table/*.csv: the first row names the fields of the row class),
/// the option settings and the local save.
/// </summary>
public static class TableMgr
{
    /// <summary>
    /// Numbered from 1; the value is stored in PlayerPrefs as an int and cast back on load.
    /// </summary>
    public enum Language { Korean = 1, English, Japanese, ChineseSimplified, ChineseTraditional, German, French, Spanish, Italian, Portuguese, Russian, Turkish, Thai, Indonesian, Vietnamese }

    /// <summary>
    /// Research types; the value is the researchType row. HP and SPEED, read by the plane,
    /// are the same research as LIFE and MOVE_SPEED, set by the lab.
    /// </summary>
    public enum eRESEARCH_TYPE
    {
        /// <summary>
        /// Listed in order, giving the values 0 to 15 that index researchType and the research
        /// steps kept in Constant.
        /// </summary>
        BULLET_LOAD, BULLET_POWER, ROCKET_LOAD, ROCKET_POWER, ROCKET_RADIUS, BOMB_LOAD, BOMB_POWER, BOMB_RADIUS,
        LIFE, MOVE_SPEED, FIRE_RATE, FIRE_LOAD, FIRE_POWER, FIRE_RELOAD, SHIELD, SHIELD_DELAY,
        /// <summary>
        /// HP and SPEED are the same numbers as LIFE and MOVE_SPEED, so the switches below handle
        /// them under either name.
        /// </summary>
        HP = LIFE, SPEED = MOVE_SPEED
    }

    /// <summary>
    /// Quest rows counted by the lab.
    /// </summary>
    public enum eQUEST_TYPE { RESEARCH_UNLOCK = 5, RESEARCH_RESET = 6 }

    /// <summary>
    /// Sixteen types, BULLET_LOAD through SHIELD_DELAY.
    /// </summary>
    public const int RESEARCH_TYPE_CNT = 16;
    public const int MAX_RESEARCH_STEP = 15;
    /// <summary>
    /// Size every string[] cell is padded to in Parse, one text for each of the fifteen Language
    /// values.
    /// </summary>
    const int LANGUAGE_CNT = 15;

    /// <summary>
    /// Row classes are filled by name: a CSV column with no field of that name is skipped, and a
    /// field with no column keeps its default.
    /// </summary>
    public class Fighter
    {
        public string Model, GunModel, BomModel, RocketModel, FireModel;
        public short Grade, Group;
        public int HP, MaxHp;
        public float TopSpeed, TopSpeedUI, MaxTopSpeed, TurnRate;
        public int BulletAccuracy, BulletLoad, MaxBulletLoad, BulletDPower, MaxBulletDPower, BulletCost, GunBulletEffect, GunFireSound;
        public float RateOfFire, BulletReloadTime;
        public int BombAccuracy, BombLoad, MaxBombLoad, BombDPower, MaxBombDPower, BombDRadius, MaxBombDRadius, BombCost;
        public float BombCoolTime;
        public int RocketAccuracy, RocketLoad, MaxRocketLoad, RocketDPower, MaxRocketDPower, RocketDRadius, MaxRocketDRadius, RocketRange, RocketCost, RoketBulletEffect;
        public float RocketCoolTime;
        public int FireAccuracy, FireLoad, MaxFireLoad, FireDPower, MaxFireDPower, FireRateOfFire, MaxFireRateOfFire, FireCost, FireBulletEffect, FireFireEffect, FireFireSound;
        public float FireReloadTime, MaxFireReloadTime;
        public int FlechetteLoad;
        public float FlechCoolTime;
        public int UnlockPriceType, UnlockPriceValue, MaxResearch;
    }

    public class Item_Info
    {
        public int Index;
        public short ItemType;
        public string imageName, Name, Desc;
    }

    public class ResearchInstitute_Info
    {
        public short Index, Grade, UPType;
        public int PriceType1, PriceValue1, PriceType2, PriceValue2;
        public float UPValue;
    }

    public class ResearchType
    {
        public short Index, TabType;
        public string Text, IconName;
    }

    public class ResearchTab
    {
        public short TabType;
        public string IconName;
    }

    public class Initialization_info
    {
        public short Index, Grade;
        public byte InitPriceType;
        public int Price, PriceUp, DownMin, DownMax;
        public float Probability;
    }

    public class Repair_Info
    {
        public short Index, Grade;
        public byte RepairPriceType;
        public int Price, PriceUp, UpMin, UpMax;
        public float Probability;
    }

    public class Quest_Info
    {
        public int QuestText, QuestLV, QuestValue, RewardType, RewardValue;
    }

    public class Quest_Text
    {
        /// <summary>
        /// Per-language texts from '|'-separated cells, padded to LANGUAGE_CNT entries by Parse.
        /// </summary>
        public string[] QwestTitle, QwestOrder;
    }

    public class DailyQuest_Info
    {
        public int Slot, QuestText, QuestType, QuestValue, RewardType0, RewardValue0, RewardType1, RewardValue1;
    }

    public class Text_Message
    {
        public int Index, RType;
        public string Text;
    }

    public class Text_UI
    {
        public int Index;
        public string Text;
    }

    public class Npc
    {
        public int HP, DScore, Weapon1, Weapon2, W1DPower, W2DPower, W1DRadius, W2DRadius, DieEffect, AfterEffect, DieSound, SplashDamage;
        public short Group, Location, Class;
        public float MoveSpeed, W1Range, W2Range, W1CoolTime, W2CoolTime, SplashRadius, SplashTime;
    }

    public class NpcWeapon
    {
        public int Index, BulletEffect, FireSound, FireEffectLink;
        public short AttackDirection;
    }

    public class Mission
    {
        public int Mission_Terrain, Mission_Spot, Mission_skybox, Mission_Text, Reward_Gacha, DifficultyLevel;
        public float LimitedTime;
        public short Move_OnOff, Kill_OnOff, Score_OnOff, Protect_OnOff;
        public int Move_TotalPoint, Move_SucCondition, Kill_SucCondition1, Kill_SucCondition2, Kill_SucCondition3, Score_SucCondition;
        public string Kill_TgGroup1, Kill_TgGroup1HP, Kill_TgGroup2, Kill_TgGroup2HP, Kill_TgGroup3, Kill_TgGroup3HP;
        public int Protect_SucCondition1, Protect_SucCondition2, Protect_SucCondition3, Protect_TotalTarget1, Protect_TotalTarget2, Protect_TotalTarget3;
        public string Protect_TgGroup1, Protect_TgGroup1HP, Protect_TgGroup2, Protect_TgGroup2HP, Protect_TgGroup3, Protect_TgGroup3HP;
        public string DropItem_ItemIndex, DropItem_Count, DropItem_NPC;
    }

    public class Mission_Text
    {
        public int Index;
        public string MissClear1, MissClear2, MissClear3;
    }

    public class Item_Consumable
    {
        public short ItemType;
        public int RecoveryRate, EffectIndex, PriceGold, PriceM, Gold, Mmoney, BP;
        public float ServiceTime;
        public string Name, Desc;
    }

    public class ItemDropBox
    {
        /// <summary>
        /// The ten-entry array stays only when the CSV has no column of this name; a parsed cell
        /// replaces it with an array sized by its items.
        /// </summary>
        public int[] ItemDropRate_Index = new int[10];
        public string _ItemDropRate_Index;
    }

    public class ItemDropRate
    {
        public int Rate, Item;
    }

    public class Shop_Fighter
    {
        public int FighterIndex, Group, Price_Gold, Price_M;
    }

    public class Shop_Exchange
    {
        public int ItemIndex, Price_Gold, Price_M;
    }

    public class Shop_BattleZone
    {
        public int ItemIndex;
    }

    public class Package_Info
    {
        public int packageText, packageInfo;
        public string fixedPrice, discountedPrice;
        /// <summary>
        /// Int arrays read from '|'-separated cells, so "1|2|3" gives three entries.
        /// </summary>
        public int[] itemType, itemProduct, itemValue;
    }

    public class Resource_Info
    {
        public int index;
        public string path;
    }

    /// <summary>
    /// A row's position in these lists is its line order in the CSV after the header, not any Index
    /// column.
    /// </summary>
    public static List<Fighter> fighter;
    public static List<Item_Info> item_info;
    public static List<Npc> npc;
    public static List<NpcWeapon> npcWeapon;
    public static List<Mission> mission;
    public static List<Mission_Text> mission_Text;
    public static List<Item_Consumable> item_consumable;
    public static List<ItemDropBox> itemDropBox;
    public static List<ItemDropRate> itemDropRate;
    public static List<Shop_Fighter> shop_fighter;
    public static List<Shop_Exchange> shop_exchange;
    public static List<Shop_BattleZone> shop_battleZone;
    public static List<Package_Info> package_Info;
    public static List<ResearchInstitute_Info> researchInstitute_Info;
    public static List<ResearchType> researchType;
    public static List<ResearchTab> researchTab;
    public static List<Initialization_info> initialization_info;
    public static List<Repair_Info> repair_Info;
    public static List<Quest_Info> quest_Info;
    public static List<Quest_Text> quest_Text;
    /// <summary>
    /// [tab][grade]: the researchInstitute_Info rows of that tab for fighters of that grade.
    /// </summary>
    public static List<List<List<short>>> researchTabGradeLink;
    /// <summary>
    /// [grade]: the initialization_info (repair_Info) rows for fighters of that grade.
    /// </summary>
    public static List<List<short>> initGradeLink, repairGradeLink;
    /// <summary>
    /// [slot][row]: the daily quests that may be drawn for each of the five slots.
    /// </summary>
    public static List<List<DailyQuest_Info>> dailyQuest_InfoList;
    /// <summary>
    /// Keyed by the Index column; a later row with the same Index replaces the earlier one.
    /// </summary>
    public static Dictionary<int, Text_Message> text_message;
    static Dictionary<int, Text_UI> text_ui;

    /// <summary>
    /// These defaults stay when PlayerPrefs holds no saved option.
    /// </summary>
    public static Language language = Language.English;
    public static int vivration = 1, bgm = 1, soundEffect = 1, graphicsSetUp = 3, virtualPAD = 0;

    public static bool LastMissionSuccess;
    /// <summary>
    /// -1 until a mission has been chosen.
    /// </summary>
    public static int LastSelMission = -1;
    public static int choice_camp_pop;

    /// <summary>
    /// Runs once, before the first access to any static member, so loading happens lazily on first
    /// use.
    /// </summary>
    static TableMgr()
    {
        LoadAll();
    }

    public static void LoadAll()
    {
        fighter = Load<Fighter>("fighter");
        item_info = Load<Item_Info>("item_info");
        npc = Load<Npc>("npc");
        npcWeapon = Load<NpcWeapon>("npcWeapon");
        mission = Load<Mission>("mission");
        mission_Text = Load<Mission_Text>("mission_Text");
        item_consumable = Load<Item_Consumable>("item_consumable");
        itemDropBox = Load<ItemDropBox>("itemDropBox");
        itemDropRate = Load<ItemDropRate>("itemDropRate");
        shop_fighter = Load<Shop_Fighter>("shop_fighter");
        shop_exchange = Load<Shop_Exchange>("shop_exchange");
        shop_battleZone = Load<Shop_BattleZone>("shop_battleZone");
        package_Info = Load<Package_Info>("package_Info");
        researchInstitute_Info = Load<ResearchInstitute_Info>("researchInstitute_Info");
        researchType = Load<ResearchType>("researchType");
        researchTab = Load<ResearchTab>("researchTab");
        initialization_info = Load<Initialization_info>("initialization_info");
        repair_Info = Load<Repair_Info>("repair_Info");
        quest_Info = Load<Quest_Info>("quest_Info");
        quest_Text = Load<Quest_Text>("quest_Text");

        researchTabGradeLink = new List<List<List<short>>>();
        initGradeLink = new List<List<short>>();
        repairGradeLink = new List<List<short>>();
        foreach (ResearchInstitute_Info r in researchInstitute_Info)
        {
            // A research row finds its tab through researchType at its UPType position, so
            // researchType must be loaded before this loop.
            List<List<short>> tab = Slot(researchTabGradeLink, researchType[r.UPType].TabType);
            // Example: a row with Index 40, Grade 1 and a UPType whose researchType row has
            // TabType 2 goes into researchTabGradeLink[2][1], the missing lists before it being
            // made empty.
            Slot(tab, r.Grade).Add(r.Index);
        }
        foreach (Initialization_info r in initialization_info)
            Slot(initGradeLink, r.Grade).Add(r.Index);
        foreach (Repair_Info r in repair_Info)
            Slot(repairGradeLink, r.Grade).Add(r.Index);

        dailyQuest_InfoList = new List<List<DailyQuest_Info>>();
        // Daily quests are grouped by their Slot column, keeping file order within a slot.
        foreach (DailyQuest_Info r in Load<DailyQuest_Info>("dailyQuest_Info"))
            Slot(dailyQuest_InfoList, r.Slot).Add(r);

        text_ui = new Dictionary<int, Text_UI>();
        foreach (Text_UI r in Load<Text_UI>("text_ui"))
            text_ui[r.Index] = r;
        // true forces the text_message table to be read afresh.
        LoadTexMessage(true);
    }

    /// <summary>
    /// The list at index i, made (with the ones before it) when missing.
    /// </summary>
    static List<T> Slot<T>(List<List<T>> lists, int i)
    {
        // Example: with two lists present, Slot(lists, 4) adds empty lists 2, 3 and 4 and returns
        // list 4.
        while (lists.Count <= i)
            lists.Add(new List<T>());
        return lists[i];
    }

    public static void LoadTexMessage(bool reload)
    {
        // Without reload an already loaded table is kept.
        if (text_message != null && !reload)
            return;
        text_message = new Dictionary<int, Text_Message>();
        foreach (Text_Message r in Load<Text_Message>("text_message"))
            text_message[r.Index] = r;
    }

    public static void LoadResourceList(ref string path, out List<Resource_Info> list, bool header)
    {
        // The part up to the first '/' is dropped, so "11_table/resource" loads "resource"; a path
        // without '/' is used whole.
        list = Load<Resource_Info>(path.Substring(path.IndexOf('/') + 1));
    }

    static List<T> Load<T>(string name) where T : new()
    {
        List<T> rows = new List<T>();
        // A missing table file gives an empty list rather than an error.
        TextAsset asset = Resources.Load<TextAsset>("11_table/" + name);
        if (asset == null)
            return rows;
        // Carriage returns are removed so Windows line endings never end up inside the last cell
        // of a row.
        string[] lines = asset.text.Replace("\r", "").Split('\n');
        // Split always returns at least one element, so the header line exists even for an empty
        // file.
        string[] header = SplitCsv(lines[0]);
        // Header names are trimmed; a name with no public field gives null and that column is
        // skipped in every row.
        FieldInfo[] fields = Array.ConvertAll(header, h => typeof(T).GetField(h.Trim()));
        for (int l = 1; l < lines.Length; l++)
        {
            // Blank lines, such as the one after a trailing newline, make no row.
            if (lines[l].Trim().Length == 0)
                continue;
            string[] cells = SplitCsv(lines[l]);
            T row = new T();
            // A short row leaves its remaining fields at their defaults; cells beyond the header
            // are ignored.
            for (int c = 0; c < fields.Length && c < cells.Length; c++)
            {
                if (fields[c] != null)
                    fields[c].SetValue(row, Parse(cells[c], fields[c].FieldType));
            }
            rows.Add(row);
        }
        return rows;
    }

    /// <summary>
    /// One CSV line; a cell in double quotes may hold commas and doubled quotes.
    /// </summary>
    static string[] SplitCsv(string line)
    {
        List<string> cells = new List<string>();
        System.Text.StringBuilder cell = new System.Text.StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char ch = line[i];
            // Inside quotes, a doubled quote becomes one literal quote: "a ""b"" c" reads as a "b"
            // c.
            if (quoted && ch == '"' && i + 1 < line.Length && line[i + 1] == '"')
            {
                cell.Append('"');
                i++;
            }
            else if (ch == '"')
                quoted = !quoted;
            else if (ch == ',' && !quoted)
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
            }
            else
                cell.Append(ch);
        }
        // The last cell is added after the loop, so "a,b," gives three cells, the last empty, and
        // an empty line gives one empty cell.
        cells.Add(cell.ToString());
        return cells.ToArray();
    }

    /// <summary>
    /// A cell as the field's type; an array's items are split by '|', and a
    /// per-language text array is filled up to every language with its last text.
    /// </summary>
    static object Parse(string cell, Type type)
    {
        // Strings are kept as they are, untrimmed.
        if (type == typeof(string))
            return cell;
        if (type.IsArray)
        {
            // An empty cell gives no items; for string[] that still makes an array of fifteen
            // nulls, since the fill loop needs at least one item.
            string[] items = cell.Length == 0 ? new string[0] : cell.Split('|');
            // string[] is widened to at least fifteen entries; other arrays keep their item count.
            int length = type == typeof(string[]) ? Math.Max(items.Length, LANGUAGE_CNT) : items.Length;
            Array array = Array.CreateInstance(type.GetElementType(), length);
            for (int i = 0; i < length && items.Length > 0; i++)
                array.SetValue(Parse(items[Math.Min(i, items.Length - 1)], type.GetElementType()), i);
            return array;
        }
        // A blank cell gives the type's default, 0 for numbers.
        if (cell.Trim().Length == 0)
            return Activator.CreateInstance(type);
        // The invariant culture makes "1.5" parse the same on every device; text that does not fit
        // the type, such as 70000 in a short, throws.
        return Convert.ChangeType(cell.Trim(), type, CultureInfo.InvariantCulture);
    }

    public static string Text_UIGetText(int idx)
    {
        Text_UI row;
        // An unknown index gives an empty string.
        return text_ui.TryGetValue(idx, out row) ? row.Text : "";
    }

    public static string Text_MessageGetText(int idx)
    {
        Text_Message row;
        return text_message.TryGetValue(idx, out row) ? row.Text : "";
    }

    public static string Item_Info_Name(int idx)
    {
        return item_info[idx].Name;
    }

    public static string Item_Consumable_Name(int idx)
    {
        return item_consumable[idx].Name;
    }

    public static string Item_Consumable_Desc(int idx)
    {
        return item_consumable[idx].Desc;
    }

    public static string MissionText_MissClear1(int idx)
    {
        return mission_Text[idx].MissClear1;
    }

    public static string MissionText_MissClear2(int idx)
    {
        return mission_Text[idx].MissClear2;
    }

    public static string MissionText_MissClear3(int idx)
    {
        return mission_Text[idx].MissClear3;
    }

    public static string Item_Info_Desc(int idx)
    {
        return item_info[idx].Desc;
    }

    /// <summary>
    /// The research row of a type for a fighter's grade, or null.
    /// </summary>
    static ResearchInstitute_Info ResearchRow(int fighterIdx, eRESEARCH_TYPE type)
    {
        // The first row matching the fighter's grade and the type, or null when none does.
        return researchInstitute_Info.Find(r => r.Grade == fighter[fighterIdx].Grade && r.UPType == (short)type);
    }

    /// <summary>
    /// Research steps done on a type, 0..15.
    /// </summary>
    public static int GetResearchInstituteCount(int fighterIdx, eRESEARCH_TYPE type)
    {
        return Constant.Instance.GetUpInfo(fighterIdx, (int)type);
    }

    /// <summary>
    /// The bonus the research gives to the base stat: steps times the row's UPValue.
    /// </summary>
    public static int GetResearchInstituteData(int fighterIdx, eRESEARCH_TYPE type)
    {
        ResearchInstitute_Info row = ResearchRow(fighterIdx, type);
        // Example: 3 steps with UPValue 2.5 give 7, since the product 7.5 is truncated.
        return row == null ? 0 : (int)(GetResearchInstituteCount(fighterIdx, type) * row.UPValue);
    }

    /// <summary>
    /// The prices of the next step for PriceType1 and PriceType2: the row's values times
    /// the step number.
    /// </summary>
    public static int[] GetResearchInstitutePrice(int fighterIdx, eRESEARCH_TYPE type, int researchRow)
    {
        ResearchInstitute_Info row = researchInstitute_Info[researchRow];
        // Prices are for the next step: with 2 steps done and PriceValue1 100 the price is 300; a
        // negative PriceType2 means no second price, so 0.
        int step = GetResearchInstituteCount(fighterIdx, type) + 1;
        return new int[] { row.PriceValue1 * step, row.PriceType2 < 0 ? 0 : row.PriceValue2 * step };
    }

    /// <summary>
    /// A fighter's stat with its research: the value the lab shows.
    /// </summary>
    public static float GetAirplaneData(int fighterIdx, eRESEARCH_TYPE type)
    {
        Fighter f = fighter[fighterIdx];
        int data = GetResearchInstituteData(fighterIdx, type);
        switch (type)
        {
            case eRESEARCH_TYPE.BULLET_LOAD: return f.BulletLoad + data;
            case eRESEARCH_TYPE.BULLET_POWER: return f.BulletDPower + data;
            case eRESEARCH_TYPE.ROCKET_LOAD: return f.RocketLoad + data;
            case eRESEARCH_TYPE.ROCKET_POWER: return f.RocketDPower + data;
            case eRESEARCH_TYPE.ROCKET_RADIUS: return f.RocketDRadius + data;
            case eRESEARCH_TYPE.BOMB_LOAD: return f.BombLoad + data;
            case eRESEARCH_TYPE.BOMB_POWER: return f.BombDPower + data;
            case eRESEARCH_TYPE.BOMB_RADIUS: return f.BombDRadius + data;
            case eRESEARCH_TYPE.LIFE: return f.HP + data;
            // Speed gains one twelfth of the research value: TopSpeed 50 with a bonus of 24 gives
            // 52.
            case eRESEARCH_TYPE.MOVE_SPEED: return f.TopSpeed + data / 12f;
            case eRESEARCH_TYPE.FIRE_RATE: return f.FireRateOfFire + data;
            case eRESEARCH_TYPE.FIRE_LOAD: return f.FireLoad + data;
            case eRESEARCH_TYPE.FIRE_POWER: return f.FireDPower + data;
            // Reload time falls by a tenth of the bonus: 3 seconds with a bonus of 5 gives 2.5.
            case eRESEARCH_TYPE.FIRE_RELOAD: return f.FireReloadTime - data / 10f;
            // SHIELD and SHIELD_DELAY have no base stat, so only the research bonus is returned.
            default: return data;
        }
    }

    /// <summary>
    /// The cap of a fighter's stat (a floor for FIRE_RELOAD).
    /// </summary>
    public static float GetMaxData(int fighterIdx, eRESEARCH_TYPE type)
    {
        Fighter f = fighter[fighterIdx];
        switch (type)
        {
            case eRESEARCH_TYPE.BULLET_LOAD: return f.MaxBulletLoad;
            case eRESEARCH_TYPE.BULLET_POWER: return f.MaxBulletDPower;
            case eRESEARCH_TYPE.ROCKET_LOAD: return f.MaxRocketLoad;
            case eRESEARCH_TYPE.ROCKET_POWER: return f.MaxRocketDPower;
            case eRESEARCH_TYPE.ROCKET_RADIUS: return f.MaxRocketDRadius;
            case eRESEARCH_TYPE.BOMB_LOAD: return f.MaxBombLoad;
            case eRESEARCH_TYPE.BOMB_POWER: return f.MaxBombDPower;
            case eRESEARCH_TYPE.BOMB_RADIUS: return f.MaxBombDRadius;
            case eRESEARCH_TYPE.LIFE: return f.MaxHp;
            case eRESEARCH_TYPE.MOVE_SPEED: return f.MaxTopSpeed;
            case eRESEARCH_TYPE.FIRE_RATE: return f.MaxFireRateOfFire;
            case eRESEARCH_TYPE.FIRE_LOAD: return f.MaxFireLoad;
            case eRESEARCH_TYPE.FIRE_POWER: return f.MaxFireDPower;
            case eRESEARCH_TYPE.FIRE_RELOAD: return f.MaxFireReloadTime;
            // Types with no cap in the fighter row are unbounded.
            default: return float.MaxValue;
        }
    }

    public static int GetInitializationPrice(short row, int researchCnt)
    {
        // Example: Price 100, PriceUp 50 and 3 research steps cost 250.
        return initialization_info[row].Price + initialization_info[row].PriceUp * researchCnt;
    }

    /// <summary>
    /// The chance in percent of keeping the research cap; below 0 for a missing row.
    /// </summary>
    public static float GetInitializationProbability(short row, int researchCnt)
    {
        // An index outside the table gives -1, which callers can tell from any real chance.
        return row < 0 || row >= initialization_info.Count ? -1f : initialization_info[row].Probability;
    }

    /// <summary>
    /// The range the cap may drop by; null for a missing row.
    /// </summary>
    public static void GetInitializationDownValue(short row, int researchCnt, out int[] minMax)
    {
        // null, not an empty array, marks a missing row.
        minMax = row < 0 || row >= initialization_info.Count ? null : new int[] { initialization_info[row].DownMin, initialization_info[row].DownMax };
    }

    public static int GetRepiarPrice(short row, int researchCnt)
    {
        // Same formula as GetInitializationPrice, on the repair_Info row.
        return repair_Info[row].Price + repair_Info[row].PriceUp * researchCnt;
    }

    public static float GetRepiarProbability(short row)
    {
        return row < 0 || row >= repair_Info.Count ? -1f : repair_Info[row].Probability;
    }

    public static void GetRepiarUpValue(short row, out int[] minMax)
    {
        // Same range check as GetInitializationDownValue: null for an index outside repair_Info.
        minMax = row < 0 || row >= repair_Info.Count ? null : new int[] { repair_Info[row].UpMin, repair_Info[row].UpMax };
    }

    /// <summary>
    /// The level shown in a quest's title: the levels claimed plus one.
    /// </summary>
    public static int GetQuestLV(int quest)
    {
        // questLV counts the levels claimed, so 2 claimed shows level 3.
        return Constant.Instance.questLV[quest] + 1;
    }

    /// <summary>
    /// The goal of a quest's current level: QuestValue times the level.
    /// </summary>
    public static int GetQuestMax(int quest)
    {
        // Example: QuestValue 10 at level 3 needs 30.
        return quest_Info[quest].QuestValue * GetQuestLV(quest);
    }

    /// <summary>
    /// 0 M, 1 gold, else an item_info row.
    /// </summary>
    public static int GetRewardType(int quest)
    {
        return quest_Info[quest].RewardType;
    }

    public static int GetRewardValue(int quest)
    {
        // The reward grows with the level the same way: RewardValue 50 at level 3 pays 150.
        return quest_Info[quest].RewardValue * GetQuestLV(quest);
    }

    /// <summary>
    /// The number of fighters the player owns.
    /// </summary>
    public static int GetAirplaneCnt()
    {
        int cnt = 0;
        // 'X' marks a fighter not owned; every other character counts as owned.
        foreach (char c in Constant.Instance.userAirplaneIdx)
            if (c != 'X') cnt++;
        return cnt;
    }

    /// <summary>
    /// The single PlayerPrefs key under which the whole user document is kept.
    /// </summary>
    const string PREFS_USER = "UserData";

    /// <summary>
    /// Keeps the options: language, vivration, bgm, soundEffect, graphicsSetUp, virtualPAD.
    /// </summary>
    public static void SaveForPrefs()
    {
        PlayerPrefs.SetInt("language", (int)language);
        PlayerPrefs.SetInt("vivration", vivration);
        PlayerPrefs.SetInt("bgm", bgm);
        PlayerPrefs.SetInt("soundEffect", soundEffect);
        PlayerPrefs.SetInt("graphicsSetUp", graphicsSetUp);
        PlayerPrefs.SetInt("virtualPAD", virtualPAD);
        // Save writes the options to disk at once, not only when the application quits.
        PlayerPrefs.Save();
    }

    public static void LoadForPrefs()
    {
        // Each missing key falls back to the value currently held, so the defaults above survive a
        // first run.
        language = (Language)PlayerPrefs.GetInt("language", (int)language);
        vivration = PlayerPrefs.GetInt("vivration", vivration);
        bgm = PlayerPrefs.GetInt("bgm", bgm);
        soundEffect = PlayerPrefs.GetInt("soundEffect", soundEffect);
        graphicsSetUp = PlayerPrefs.GetInt("graphicsSetUp", graphicsSetUp);
        virtualPAD = PlayerPrefs.GetInt("virtualPAD", virtualPAD);
    }

    /// <summary>
    /// Keeps the user's document (Constant.GetUserStr) in PlayerPrefs; save writes it out at once.
    /// </summary>
    public static void SaveForEncrypt(bool save)
    {
        // Without save the value is only set in PlayerPrefs and reaches disk at the next Save or
        // when the application quits.
        PlayerPrefs.SetString(PREFS_USER, Constant.Instance.GetUserStr());
        if (save)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads the kept user document into Constant; with none kept, initUser starts a new user.
    /// </summary>
    public static void LoadForDecrypt(bool initUser)
    {
        // A kept document always wins; with none kept and initUser false, Constant is left as it
        // is.
        if (PlayerPrefs.HasKey(PREFS_USER))
            Constant.Instance.SetUserStr(PlayerPrefs.GetString(PREFS_USER));
        else if (initUser)
            Constant.Instance.UserInit();
    }
}
