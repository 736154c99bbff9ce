/*
 * Acts as a pickup in the scene. On Start, an item whose tableIndex is 0 registers itself with the
 * drop-item manager and the map and gets an effect attached above it. Trigger and collision events
 * both pass the other object's tag to CollisionEnter. For an airplane tag, CollisionEnter credits
 * the item to DropItemMgr, shows a pickup text, plays an effect and a sound, and destroys the
 * marker and itself.
 */
using UnityEngine;

public class DropItemCtl : MonoBehaviour
{
    public GameObject mark;
    public int tableIndex = -1;


    // Use this for initialization
    void Start()
    {
        // Only index 0, which equals DropItemMgr.MOVE_POINT_IDX, is registered and decorated;
        // other indexes skip all of this setup.
        if (tableIndex == 0)
        {
            TagMgr.DropItemMgr.dropItem.Add(this);

            if(null != TagMgr.Map)
            {
                TagMgr.Map.AddDropItem(this);
            }

            var sp = gameObject.GetComponent<SphereCollider>();
            

            var ef = TagMgr.EffectMgr.CreateDontDelete((int)EffectMgr.TYPE.TYPE_028, this.transform.position);
            ef.transform.parent = this.transform;
            // Lifts the effect by the collider radius, so a radius of 0.5 places it 0.5 units
            // above the item's pivot.
            ef.transform.localPosition = Vector3.up * sp.radius;
            ef.transform.localRotation = Quaternion.identity;
        }
    }

    protected void CollisionEnter(string name, GameObject o)
    {
        if(Debug.isDebugBuild)
        {
            Debug.Log("DropItemCtl: " + name);
        }

        if (TagMgr.isAirplane(name))
        {
            TagMgr.DropItemMgr.AddCnt(tableIndex);
            TagMgr.GameUIMgr.CreateDropItemText(string.Format(TableMgr.Text_UIGetText(97), TableMgr.Item_Consumable_Name(tableIndex)));
            TagMgr.EffectMgr.Create((int)EffectMgr.TYPE.TYPE_019, transform.position);
            DestroyObject(mark);
            DestroyObject(this.gameObject);
            // Unity destroys objects at the end of the frame, so this call still runs after the
            // DestroyObject calls above.
            TagMgr.SoundMgr.PlaySoundEff((int)SoundMgr.TYPE.TYPE_071);
        }
    }

    protected void OnTriggerEnter(Collider other)
    {
        CollisionEnter(other.transform.tag, other.transform.gameObject);
    }

    protected void OnCollisionEnter(Collision other)
    {
        CollisionEnter(other.transform.tag, other.transform.gameObject);
    }
}
