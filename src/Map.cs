/*
 * Keeps a minimap in step with the game world. Each mark is a prefab instance parented to mapbg
 * and placed at world x/10 and negated world z/10 in the map's local space. Init builds hidden
 * marks for the local player, drop items and three NPC lists, storing each NPC or item mark on
 * that object's own mark field. LateUpdate runs every tenth frame outside pause and dogfight,
 * moving each stored mark. It shows a mark only when the object is within Range of the player's
 * airplane and its map position passes isRange. CreatePlayerMark returns marks that callers keep
 * and refresh with UpdatePlayerPos.
 */
using UnityEngine;
using System;

public class Map : MonoBehaviour
{
    public UISprite mapbg;

    public GameObject point1;   // 我機隊   blue
    public GameObject point2;   // 敵機隊   red
    public GameObject point3;   // 補給箱   white
    public GameObject mark;     // 自身 pink
    public GameObject missionTarget;
    private GameObject myMark;
    /// <summary>
    /// Loop counter kept as a field and shared by Init and LateUpdate.
    /// </summary>
    private int i;

    /// <summary>
    /// Radius in world units, compared with the full 3D distance from the player's airplane,
    /// altitude included; objects farther away are hidden whatever their map position.
    /// </summary>
    public float Range = 500;   // 自身半徑     
    
   void Awake()
    {
        // Registers this instance so other code reaches it through TagMgr.Map.
        TagMgr.Map = this;
    }

    void Start()
    {
        TagMgr.Map = this;
    }

    public GameObject CreatePlayerMark(Transform playerTrans, bool isMine)
    {
        // Map stores nothing for this mark; the caller must keep the returned object and pass it
        // to UpdatePlayerPos to move it.
        GameObject g = GameObject.Instantiate(mark, Vector3.zero, Quaternion.identity);
        g.transform.parent = mapbg.transform;
        g.transform.localScale = Vector3.one;

        if (!isMine)
        {
            // The mark prefab needs a TweenColor here, or this throws for other players; both
            // tween ends set to white keep their marks white, while the local player's mark keeps
            // the prefab's colors.
            var tColor = g.GetComponent<TweenColor>();
            tColor.from = Color.white;
            tColor.to = Color.white;
        }

        if (Debug.isDebugBuild)
            Debug.Log("CreatePlayerMark: " + g.name);

        UpdatePlayerPos(g, playerTrans, isMine);
        return g;
    }

    public void UpdatePlayerPos(GameObject playerMark, Transform playerTrans, bool isMine)
    {
        // The heading becomes the map's z rotation, so yaw 90 gives -90 degrees; the position uses
        // the same mapping as LateUpdate, so world (800, y, 1200) lands at (80, -120).
        playerMark.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, playerTrans.transform.localEulerAngles.y - 180));
        playerMark.transform.localPosition = new Vector3((playerTrans.transform.position.x / 10), -(playerTrans.transform.position.z / 10), 0);
    }





    public void Init()
    {
        // In dogfight mode no marks are built here, and LateUpdate also returns early. The player
        // mark is therefore never created in that mode.
        if (PhotonMgr.isDogFight)
            return;

        // 玩家
        myMark = GameObject.Instantiate(mark, Vector3.zero, Quaternion.identity);
        myMark.transform.parent = mapbg.transform;
        myMark.transform.localScale = Vector3.one;
        // Stays hidden until the first LateUpdate pass that gets past the frame check.
        myMark.SetActive(false);

        // 空投
        for (i = 0; i < TagMgr.DropItemMgr.dropItem.Count; i++)
            AddDropItem(TagMgr.DropItemMgr.dropItem[i]);
        // NPC0 友機
        for (i = 0; i < TagMgr.NPCMgr.npc0.Count; i++)
            AddNpc0(TagMgr.NPCMgr.npc0[i]);
        // NPC1 艦船
        for (i = 0; i < TagMgr.NPCMgr.npc1.Count; i++)
            AddNpc1(TagMgr.NPCMgr.npc1[i]);
        // NPC2
        for (i = 0; i < TagMgr.NPCMgr.npc2.Count; i++)
            AddNpc2(TagMgr.NPCMgr.npc2[i]);
    }

    // 空投
    public void AddDropItem(DropItemCtl d)
    {
        // Stored on the item itself so LateUpdate can reach it through DropItemMgr.
        d.mark = GameObject.Instantiate(point3, Vector3.zero, Quaternion.identity);
        d.mark.transform.parent = mapbg.transform;
        d.mark.transform.localScale = Vector3.one;
        d.mark.SetActive(false);
    }

    // 友機
    public void AddNpc0(NPCCtl n)
    {   
        // Class IDX16 NPCs get no new mark and their mark field is left as it was; LateUpdate
        // skips entries whose mark is null.
        if (n.isClass(NPCCtl.CLASS_IDX.IDX16))
            return;

        // A set icon selects the missionTarget prefab instead of a side-coloured point.
        if(n.icon != null)
        {
            n.mark = GameObject.Instantiate(missionTarget, Vector3.zero, Quaternion.identity);            
        }
        else
        {
            // Without an icon, npc0 always gets point1, with no Group check.
            n.mark = GameObject.Instantiate(point1, Vector3.zero, Quaternion.identity);
        }
        
        n.mark.transform.parent = mapbg.transform;
        n.mark.transform.localScale = Vector3.one;
        n.mark.SetActive(false);
    }

    // 艦船
    public void AddNpc1(NPCCtl n)
    {
        if (n.isClass(NPCCtl.CLASS_IDX.IDX16))
            return;

       
        if (n.icon != null)
        {
            n.mark = GameObject.Instantiate(missionTarget, Vector3.zero, Quaternion.identity);
        }
        else {
            // If the player's fighter-table Group equals this NPC's npc-table Group, point1 is
            // used; otherwise point2 is used. For example, groups 1 and 2 give point2.
            n.mark = GameObject.Instantiate(TableMgr.fighter[TagMgr.AirplaneCtl.tableIndex].Group == TableMgr.npc[n.tableIndex].Group ? point1 : point2, Vector3.zero, Quaternion.identity);
        }
         
        n.mark.transform.parent = mapbg.transform;
        n.mark.transform.localScale = Vector3.one;
        n.mark.SetActive(false);
    }

    // npc2 
    public void AddNpc2(NPCCtl n)
    {
        if (n.isClass(NPCCtl.CLASS_IDX.IDX16))
            return;

        if (n.icon != null)
        {
            n.mark = GameObject.Instantiate(missionTarget, Vector3.zero, Quaternion.identity);
        }
        else
        {
            // Same side choice as AddNpc1.
            n.mark = GameObject.Instantiate(TableMgr.fighter[TagMgr.AirplaneCtl.tableIndex].Group == TableMgr.npc[n.tableIndex].Group ? point1 : point2, Vector3.zero, Quaternion.identity);
        }
        n.mark.transform.parent = mapbg.transform;
        n.mark.transform.localScale = Vector3.one;
        n.mark.SetActive(false);
    }

    bool isRange(Vector3 v)
    {
        // Open bounds in map units. A mark at (80, -120) passes, while one at x 200 or exactly x 5
        // fails, so marks on or past the box edge are hidden.
        if (v.x > 5 && v.x < 195 && v.y > -195 && v.y < -5)
            return true;
        return false;
    }

   // LateUpdate  末期更新、執行
    void LateUpdate()
    {
        // Marks keep their last state while paused or in dogfight.
        if (TagMgr.GameMgr.isPause || PhotonMgr.isDogFight)
            return;

        // Only frames divisible by 10 refresh, so frame 20 runs and frames 21 to 29 return; marks
        // hold their last position in between.
        if (Time.frameCount % 10 != 0)
            return;

        // 空投
        for (i = 0; i < TagMgr.DropItemMgr.dropItem.Count; i++)
        {
            if (TagMgr.DropItemMgr.dropItem[i].mark != null)
            {
                // Inside Range the mark is moved first and then shown or hidden by its new
                // position; outside Range it is hidden without being moved.
                if (Range > Vector3.Distance(TagMgr.AirplaneCtl.transform.position, TagMgr.DropItemMgr.dropItem[i].transform.position))
                {
                    TagMgr.DropItemMgr.dropItem[i].mark.transform.localPosition = new Vector3((TagMgr.DropItemMgr.dropItem[i].transform.position.x / 10), -(TagMgr.DropItemMgr.dropItem[i].transform.position.z / 10), 0);
                    TagMgr.DropItemMgr.dropItem[i].mark.SetActive(isRange(TagMgr.DropItemMgr.dropItem[i].mark.transform.localPosition));
                }
                else
                {
                    TagMgr.DropItemMgr.dropItem[i].mark.SetActive(false);
                }
            }
        }

        // NPC0 朋機
        for (i = 0; i < TagMgr.NPCMgr.npc0.Count; i++)
        {
            // Null list entries and NPCs without a mark, such as class IDX16, are skipped.
            if (TagMgr.NPCMgr.npc0[i] != null && TagMgr.NPCMgr.npc0[i].mark != null)
            {
                if (Range > Vector3.Distance(TagMgr.AirplaneCtl.transform.position, TagMgr.NPCMgr.npc0[i].transform.position))
                {
                    TagMgr.NPCMgr.npc0[i].mark.transform.localPosition = new Vector3((TagMgr.NPCMgr.npc0[i].transform.position.x / 10), -(TagMgr.NPCMgr.npc0[i].transform.position.z / 10), 0);
                    TagMgr.NPCMgr.npc0[i].mark.SetActive(isRange(TagMgr.NPCMgr.npc0[i].mark.transform.localPosition));
                }
                else
                {
                    TagMgr.NPCMgr.npc0[i].mark.SetActive(false);
                }
            }
        }

        // NPC1 艦船
        for (i = 0; i < TagMgr.NPCMgr.npc1.Count; i++)
        {
            if (TagMgr.NPCMgr.npc1[i] != null && TagMgr.NPCMgr.npc1[i].mark != null)
            {
                if (Range > Vector3.Distance(TagMgr.AirplaneCtl.transform.position, TagMgr.NPCMgr.npc1[i].transform.position))
                {
                    TagMgr.NPCMgr.npc1[i].mark.transform.localPosition = new Vector3((TagMgr.NPCMgr.npc1[i].transform.position.x / 10), -(TagMgr.NPCMgr.npc1[i].transform.position.z / 10), 0);
                    TagMgr.NPCMgr.npc1[i].mark.SetActive(isRange(TagMgr.NPCMgr.npc1[i].mark.transform.localPosition));
                }
                else
                {
                    TagMgr.NPCMgr.npc1[i].mark.SetActive(false);
                }
            }
        }

        // npc2 follows the same show-and-hide rule.
        for (i = 0; i < TagMgr.NPCMgr.npc2.Count; i++)
        {
            if (TagMgr.NPCMgr.npc2[i] != null && TagMgr.NPCMgr.npc2[i].mark != null)
            {
                if (Range > Vector3.Distance(TagMgr.AirplaneCtl.transform.position, TagMgr.NPCMgr.npc2[i].transform.position))
                {
                    TagMgr.NPCMgr.npc2[i].mark.transform.localPosition = new Vector3((TagMgr.NPCMgr.npc2[i].transform.position.x / 10), -(TagMgr.NPCMgr.npc2[i].transform.position.z / 10), 0);
                    TagMgr.NPCMgr.npc2[i].mark.SetActive(isRange(TagMgr.NPCMgr.npc2[i].mark.transform.localPosition));
                }
                else
                {
                    TagMgr.NPCMgr.npc2[i].mark.SetActive(false);
                }

            }
        }

        // player 自身
        myMark.SetActive(true);
        // myMark is set only by Init, so Init must have run before this point. The player mark is
        // shown on every pass, ignoring Range and isRange.
        myMark.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, TagMgr.AirplaneCtl.transform.localEulerAngles.y - 180));
        myMark.transform.localPosition = new Vector3((TagMgr.AirplaneCtl.transform.position.x / 10), -(TagMgr.AirplaneCtl.transform.position.z / 10), 0);
    }

}
