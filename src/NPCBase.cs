/*
 * Handles an NPC struck by anything whose tag TagMgr calls a bullet: the NPC with table index 85
 * loses 20 hp per hit, while others die at once; each death is counted and spawns an effect.
 */
using UnityEngine;

public class NPCBase : MonoBehaviour {
	protected NPCCtl npcCtl;

	protected void Start () {
		npcCtl = gameObject.GetComponent<NPCCtl> ();
	}
	
	protected void Update () {
	
	}

	protected void CollisionEnter(string name){
		// A unit already destroyed this frame takes no second bullet.
		if (TagMgr.isBullet (name) && enabled) {
			// Only this index survives hits; with 50 hp it drops to 30, then 10, and dies on the
			// third hit.
			if (npcCtl.tableIndex == 85) {
				npcCtl.hp -= 20;

				if(npcCtl.hp <= 0){
					TagMgr.NPCMgr.AddCnt(npcCtl.tableIndex);
					GameObject.DestroyObject(gameObject);
					enabled = false;
				
					TagMgr.EffectMgr.Create(5, transform.position);
				}else{
					TagMgr.EffectMgr.Create(20, transform.position);
				}
				
			}
			else{
				TagMgr.NPCMgr.AddCnt(npcCtl.tableIndex);
				GameObject.DestroyObject (gameObject);
				enabled = false;
				
				TagMgr.EffectMgr.Create(0, transform.position);
			}
		}
	}
	
	protected void OnTriggerEnter(Collider other){
		// Trigger and solid contacts share one path, keyed by the other object's tag.
		CollisionEnter (other.transform.tag);
	}

	protected void OnCollisionEnter(Collision other){
		CollisionEnter (other.transform.tag);
	}
}
