/*
 * Timed NPC spawner: every spawnTime seconds, up to spawnMax times, spawns an NPC here and sends
 * it to movePosition. The countdown freezes while the game is paused.
 */
using UnityEngine;

public class Spot : MonoBehaviour {
	public int type = -1;
	public int index = -1;
	public float spawnTime = -1;

	/// <summary>
	/// -2000 marks the countdown as not loaded yet; the first unpaused frame copies spawnTime in.
	/// </summary>
	float spawnTimeCur = -2000;
	public int spawnMax = 5;
	int spawnCur = 0;

	public bool normal = false;
	public bool hard = false;
	public bool extreme = false;

	public MovePosition movePosition;

	void LateUpdate()
	{
		if (TagMgr.GameMgr.isPause) {
			return;
		}

		if (spawnTime != -1) {
			if(spawnTimeCur == -2000) {
				spawnTimeCur = spawnTime;
			}

			spawnTimeCur -= Time.deltaTime;
			// Example: spawnTime 3 and spawnMax 5 spawn at about 3, 6, 9, 12 and 15 s, then the
			// spot stops. If type isn't 1 or movePosition is null, the timer just keeps falling.
			if(spawnTimeCur < 0 && spawnCur < spawnMax && type == 1 && null != movePosition) {
				spawnTimeCur = spawnTime;
				spawnCur++;
				GameObject obj = TagMgr.NPCMgr.Create(index, transform.position, transform.rotation);
				if (obj != null)
				{
					NPCCtl ctl = obj.GetComponent<NPCCtl>();
					if (ctl != null) {
						ctl.nextMovePos = movePosition;
						ctl.SetState(NPCCtl.STATE.MOVE);
					}
				}

				if(spawnCur >= spawnMax) {
					spawnTime = -1;
				}
			}
		}
	}
}
