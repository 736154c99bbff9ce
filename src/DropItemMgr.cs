/*
 * Tallies drop-item pickups for a run. After the base resource load, Load sizes cnt to one slot
 * per loaded object. AddCnt increments the picked index and adds that item's Gold, Mmoney and BP
 * from the consumable table, and Init zeroes the totals and replaces the list of live drop items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropItemMgr : ResourceManager<DropItemMgr>
{
    public List<DropItemCtl> dropItem;

    [System.NonSerialized]
    public int[] cnt;
    [System.NonSerialized]
    public int gold;
    [System.NonSerialized]
    public int Mmoney;
    [System.NonSerialized]
    public int BP;

    public const int MOVE_POINT_IDX = 0;

    protected override IEnumerator Load(bool loadAll = true)
    {
        yield return StartCoroutine(base.Load(true));

        // cnt runs parallel to Objects, so any idx passed to AddCnt must be below Objects.Length.
        cnt = new int[Objects.Length];
        dropItem = new List<DropItemCtl>();
    }

    public void Init()
    {
        for(int i=0; i<Objects.Length; i++)
        {
            cnt[i] = 0;
        }

        gold = Mmoney = BP = 0;

        for(int i=0; i< dropItem.Count; i++)
        {
            dropItem.RemoveAt(i);
        }
        // Init leaves a new empty list, and items registered afterwards by DropItemCtl.Start go
        // into it.
        dropItem = new List<DropItemCtl>();
    }

    public void AddCnt(int idx)
    {
        cnt[idx]++;
        gold += TableMgr.item_consumable[idx].Gold;
        Mmoney += TableMgr.item_consumable[idx].Mmoney;
        BP += TableMgr.item_consumable[idx].BP;

        // Counts toward the NPC move condition only while Move_OnOff is set, and CheckResult is
        // re-run after each such pickup.
        if(TagMgr.NPCMgr.Move_OnOff && idx==MOVE_POINT_IDX)
        {
            TagMgr.NPCMgr.Move_SucConditionCur++;

            Debug.Log("Move_SucCondition: " + TagMgr.NPCMgr.Move_SucCondition);
            Debug.Log("Move_SucConditionCur: " + TagMgr.NPCMgr.Move_SucConditionCur);

            TagMgr.NPCMgr.CheckResult();
        }

        if (Debug.isDebugBuild)
        {
            Debug.Log("gold : " + gold);
            Debug.Log("Mmoney : " + Mmoney);
            Debug.Log("BP : " + BP);
        }
    }
}
