/*
 * Each frame, copies the airplane's m_vRot x and y into this rotation, with zero roll.
 */
using UnityEngine;

public class SkyBoxCtl : MonoBehaviour
{
	public int tableIndex = -1;

	void Update()
	{
		transform.rotation = Quaternion.Euler(
			TagMgr.AirplaneCtl.m_vRot.x,
			TagMgr.AirplaneCtl.m_vRot.y,
			0);
	}
}
