/*
 * Tests combat in a started mission: each test calls TestGame.Sortie with a mission row, finds
 * living units by npc table row through Units, and moves the game on with TestGame.Run scripts
 * such as "frames 3". Hit places one of the player's rounds on a unit with its damage set, then
 * lets three frames pass so the hit lands before the asserts. Counters in Constant and NPCMgr are
 * read before acting, so asserts check a change rather than a fixed value.
 */
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class CombatTests
{
    static NPCCtl[] Units(int row)
    {
        // The hp > 0 filter leaves units already down out of the list, so a later call no longer
        // returns a unit that has been killed.
        return Object.FindObjectsOfType<NPCCtl>().Where(n => n.tableIndex == row && n.hp > 0).ToArray();
    }

    /// <summary>One of the player's rounds, put where it hits the unit.</summary>
    static void Hit(NPCCtl npc, int damage)
    {
        GameObject round = TagMgr.BulletMgr.Create(0, npc.transform.position, Quaternion.identity);
        // This layer marks the round as the player's fire; enemy fire in these tests takes the
        // shooter's layer instead.
        round.layer = LayerMask.NameToLayer("AIRPLANE");
        round.GetComponent<BulletCtl>().subHp = damage;
        TestGame.Run("frames 3");
    }

    [Fact]
    public void ABulletTakesItsDamageAndAKillIsCountedAtZero()
    {
        TestGame.Sortie(0);
        NPCCtl rifleman = Units(0).First();
        // Worked case: with hp 30, the first Hit leaves 20, and the second Hit deals the full
        // starting 30, taking hp to -10, which is why the later assert allows hp below zero.
        int hp = rifleman.hp, quest = Constant.Instance.questNow[0];

        Hit(rifleman, 10);
        Assert.Equal(hp - 10, rifleman.hp);
        // Damage that leaves the unit standing must not count toward the kill condition.
        Assert.Equal(0, TagMgr.NPCMgr.Kill_SucCondition1Cur);
        Hit(rifleman, hp);
        Assert.True(rifleman.hp <= 0);
        Assert.Equal(1, TagMgr.NPCMgr.Kill_SucCondition1Cur);
        Assert.Equal(quest + 1, Constant.Instance.questNow[0]);
    }

    [Fact]
    public void EnemyFireReachesThePlaneAndNoShotBurstsOnItsShooter()
    {
        TestGame.Sortie(0);
        NPCCtl tank = Units(1).First();
        // The shot starts at the tank's weapon1 with the tank's own layer, so it begins inside its
        // shooter; after two frames it must still exist rather than burst there.
        GameObject shot = TagMgr.BulletMgr.Create(0, tank.weapon1.position, Quaternion.identity);
        shot.layer = tank.gameObject.layer;
        TestGame.Run("frames 2");
        Assert.True(shot != null);

        int hp = TagMgr.AirplaneCtl.hp;
        // Twenty seconds give the tank's fire time to reach the plane; only a drop in hp is
        // required, not an amount.
        TestGame.Run("seconds 20");
        Assert.True(TagMgr.AirplaneCtl.hp < hp);
    }

    [Fact]
    public void APickupAddsItsGold()
    {
        TestGame.Sortie(0);
        int gold = TagMgr.DropItemMgr.gold;
        // The first consumable row with Gold above zero serves as the coin.
        int coin = TableMgr.item_consumable.FindIndex(i => i.Gold > 0);
        // Dropping the coin on the plane's own position lets the pickup happen within three
        // frames.
        TagMgr.DropItemMgr.Create(coin, TagMgr.AirplaneCtl.transform.position, Quaternion.identity);
        TestGame.Run("frames 3");
        Assert.Equal(gold + TableMgr.item_consumable[coin].Gold, TagMgr.DropItemMgr.gold);
    }

    [Fact]
    public void MeetingTheKillGoalEndsCompleteAndPaysTheResult()
    {
        TestGame.Sortie(0);
        Constant c = Constant.Instance;
        int bp = c.userBP, cleared = c.questNow[7], flown = c.dailyQuestNow[2];
        // Each living row-0 unit takes 1000 damage; the test expects this to meet mission 0's kill
        // goal.
        foreach (NPCCtl rifleman in Units(0)) Hit(rifleman, 1000);
        TestGame.Run("call GameUIMgr.InGame_GoLanding", "frames 1");

        Assert.True(Landing.isComplete);
        Assert.True(TagMgr.GameUIMgr.landing.activeSelf);
        // Worked case: drops worth 30 BP and a DScore of 120 make earned 150, so userBP must rise
        // by exactly 150.
        int earned = TagMgr.DropItemMgr.BP + TagMgr.NPCMgr.DScore;
        Assert.True(earned > 0);
        Assert.Equal(bp + earned, c.userBP);
        Assert.Equal(cleared + 1, c.questNow[7]);
        Assert.Equal(flown + 1, c.dailyQuestNow[2]);
        Assert.Contains("\"userBP\":" + c.userBP, PlayerPrefs.GetString("UserData"));
    }

    [Fact]
    public void RunningOutOfTimeEndsIncomplete()
    {
        TestGame.Sortie(4);
        // For a LimitedTime of 180, this runs 181 seconds, one past the limit.
        TestGame.Run("seconds " + (TableMgr.mission[4].LimitedTime + 1));
        Assert.True(TagMgr.GameUIMgr.landing.activeSelf);
        Assert.False(Landing.isComplete);
    }

    [Fact]
    public void LosingTheProtectedUnitFailsTheMission()
    {
        TestGame.Sortie(3);
        // Single requires exactly one living unit of row 4 in mission 3; that unit is the one the
        // test treats as protected.
        NPCCtl truck = Units(4).Single();
        Hit(truck, 1000);
        Assert.True(TagMgr.GameUIMgr.landing.activeSelf);
        Assert.False(Landing.isComplete);
    }

    [Fact]
    public void AGroupThreeTargetCountsOnlyOnceDownAndASmallTankIsAVehicle()
    {
        TestGame.Sortie(0);
        NPCCtl tank = Units(1).First();
        TagMgr.NPCMgr.Kill_TgGroup3[0] = tank.tableIndex;
        TagMgr.NPCMgr.Kill_TgGroup3HP[0] = 100;
        // With the tank set as a group-three target and 100 in Kill_TgGroup3HP, CheckKill must
        // give false while the tank still stands.
        Assert.False(TagMgr.NPCMgr.CheckKill(tank));

        TableMgr.Npc row = TableMgr.npc[tank.tableIndex];
        short tankClass = row.Class;
        // The shared table row is changed in place, so the finally below puts the class back for
        // later tests that read the same row.
        row.Class = (short)NPCCtl.CLASS_IDX.IDX02;
        try
        {
            int vehicles = Constant.Instance.questNow[1];
            Hit(tank, 1000);
            Assert.Equal(vehicles + 1, Constant.Instance.questNow[1]);
        }
        finally
        {
            row.Class = tankClass;
        }
    }

    [Fact]
    public void ADropRowGivesItsItemToAsManyUnitsAsItAsksAndKeepsTheLists()
    {
        TestGame.Sortie(0);
        NPCMgr mgr = TagMgr.NPCMgr;
        NPCCtl[] riflemen = Units(0);
        Assert.True(riflemen.Length >= 3);
        foreach (NPCCtl rifleman in riflemen) rifleman.item_ConsumableIdx = -1;
        // Worked case: with 5 riflemen, each item reset to -1 and a count of 5, SetDropItem must
        // give all 5 an item.
        mgr.DropItem_Count[0] = riflemen.Length;
        int listed = mgr.npc0.Count + mgr.npc1.Count;

        mgr.SetDropItem();
        Assert.All(riflemen, r => Assert.True(r.item_ConsumableIdx > -1));
        // Handing out drops must not add or remove units from npc0 and npc1.
        Assert.Equal(listed, mgr.npc0.Count + mgr.npc1.Count);
    }

    [Fact]
    public void MarksSitOnTheirUnitsAndAUnitBacksOffAway()
    {
        TestGame.Sortie(0);
        NPCCtl tank = Units(1).First();
        Assert.Null(tank.icon);
        TagMgr.Map.AddNpc0(tank);
        Assert.StartsWith(TagMgr.Map.point1.name, tank.mark.name);

        TagMgr.NPCMgr.Kill_OnOff = false;
        TagMgr.NPCMgr.Score_OnOff = true;
        tank.CheckIcon();
        // The icon is expected two collider radii above the unit: a radius of 3 puts it 6 units
        // up.
        Assert.Equal(tank.transform.position + Vector3.up * tank.GetComponent<SphereCollider>().radius * 2f, tank.icon.transform.position);

        Vector3 plane = tank.transform.position + new Vector3(0f, 50f, 50f);
        tank.LookInverse(plane, 1000f);
        // A dot product below -0.9 means the tank faces within about 26 degrees of directly away
        // from the plane.
        Assert.True(Vector3.Dot(tank.transform.forward, (plane - tank.transform.position).normalized) < -0.9f);
    }
}
