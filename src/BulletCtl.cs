using UnityEngine;

/// <summary>
/// A shot (gun round, cannon shell, rocket, bomb or NPC fire): it flies forward at speed until
/// deleteTime runs out, and bursts on what it meets; a rocket or bomb with a radius also hits the
/// NPCs around it. In a dogfight a hit on the other plane goes to that plane's CollisionNet.
/// </summary>
public class BulletCtl : BulletBase
{
    public enum TABLEINDEX
    {
        BULLET_000,
        BULLET_001,
        BULLET_002,
        BULLET_003,
        BULLET_004,
        BULLET_005,
    }

    public int tableIndex;
    public float speed = 200f;
    public float deleteTime = 2f;
    public int effectIndex = -1;

    [System.NonSerialized]
    public int subHp;
    [System.NonSerialized]
    public float Range;
    [System.NonSerialized]
    public int radius;
    [System.NonSerialized]
    public AirplaneCtl AirplaneCtl;

    private bool isBurst;

    void Awake()
    {
        gameObject.tag = "BulletCtl";
    }

    public void SetAirplane(AirplaneCtl airplaneCtl)
    {
        AirplaneCtl = airplaneCtl;
    }

    new void OnTriggerEnter(Collider other)
    {
        // An NPC's shot takes its group's layer and passes through the units of that group, its shooter too.
        NPCCtl npc = other.GetComponentInParent<NPCCtl>();
        if (isBurst || TagMgr.isBullet(other.transform.tag) || (npc != null && other.gameObject.layer == gameObject.layer))
            return;

        AirplaneCtl plane = other.gameObject.GetComponentInParent<AirplaneCtl>();
        if (plane != null)
        {
            // The player's plane takes NPC fire itself; another plane is hit only in a dogfight.
            if (plane == AirplaneCtl || !PhotonMgr.isDogFight || AirplaneCtl == null)
                return;
            plane.CollisionNet(this);
        }
        // A player's shot (named "A", as NPCCtl tells them) that hits an enemy unit counts for quest 11.
        if ("A" == name && npc != null && TableMgr.npc[npc.tableIndex].Group != TableMgr.fighter[TagMgr.AirplaneCtl.tableIndex].Group)
            AssemblyCSharp.Constant.Instance.UpdateQuestNow(11, 1);
        Burst();
    }

    void Burst()
    {
        isBurst = true;
        if (radius > 0)
        {
            foreach (NPCCtl npc in Object.FindObjectsOfType<NPCCtl>())
            {
                if (npc.gameObject.layer != gameObject.layer && Vector3.Distance(npc.transform.position, transform.position) <= radius)
                    npc.SendMessage("OnTriggerEnter", GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
            }
        }
        if (effectIndex > -1 && TagMgr.EffectMgr != null)
            TagMgr.EffectMgr.Create(effectIndex, transform.position);
        Destroy(gameObject);
    }
}
