/*
 * Moves the object every frame, after movement, to the player airplane's position whenever an
 * airplane exists.
 */
using UnityEngine;

public class EffectToPlayer : MonoBehaviour
{
	void LateUpdate ()
    {
		if(null != TagMgr.AirplaneCtl)
        {
            transform.position = TagMgr.AirplaneCtl.transform.position;
        }
	}
}
