// 캐릭터를 선택하는 클래스 입니다.

using AssemblyCSharp;
using System.Collections.Generic;
using UnityEngine;

public class MainPivot : MonoBehaviour
{
	public enum eTYPE
	{
		LOBBY = 0,
		LAB,
	}

	/// <summary>
	/// Prefab instantiated once per selectable fighter; its AirtPlanePivot component receives that
	/// fighter's table index.
	/// </summary>
	public GameObject pivot;
	/// <summary>
	/// Spacing along local x between neighbouring pivots, also used to scroll the row.
	/// </summary>
	public float range = 12f;
	/// <summary>
	/// Default display rotation and offset for each model; rot.y also keeps the yaw left by
	/// dragging.
	/// </summary>
	Vector3 rot = new Vector3( -10f, -130f, 0f);
	Vector3 pos = new Vector3(0f, -0.5f, 3f);

	/// <summary>
	/// Sized to the number of selectable fighters. Only its length is read, as the pivot count and
	/// the right-hand bound.
	/// </summary>
	public int[] modelIdx;
	public GameObject[] curLeft;
	public GameObject[] curRight;
	GameObject[] airplanes;
	GameObject[] pivots;
	AirtPlanePivot[] airPivot;

	[System.NonSerialized]
	public int pivotCur = 0;
	public static int selectIdx = 0;
	public static eTYPE type = eTYPE.LOBBY;

	/// <summary>
	/// Fighter table indices that pass the ownership and group filters, in table order; pivotCur
	/// indexes into it.
	/// </summary>
	List<int> idxs;
	public void InitCursor()
	{
		pivotCur = 0;
		// Falls back to fighter 0 when no fighter is selectable, and stores the choice under the
		// Fighter preference.
		selectIdx = idxs.Count > 0 ? idxs[0] : 0;

		PlayerPrefs.SetInt("Fighter", selectIdx);
		PlayerPrefs.Save();
	}

	public int GetTableIdx()
	{
		// With no selectable fighter, the last selectIdx is returned unchanged.
		if (0 == idxs.Count)
		{
			return selectIdx;
		}
		selectIdx = idxs[pivotCur];
		return idxs[pivotCur];
	}

	public void SetLeft()
	{
		if (0 == idxs.Count)
		{
			return;
		}
		// The plane being left is turned back to the default yaw before the cursor moves; the
		// cursor stops at 0.
		rot.y = -130f;
		airplanes[pivotCur].transform.localEulerAngles = new Vector3(rot.x, rot.y, rot.z);
		pivotCur--;

		if (0 > pivotCur)
		{
			pivotCur = 0;
		}
		selectIdx = idxs[pivotCur];
	}

	public void SetRight()
	{
		if (0 == idxs.Count)
		{
			return;
		}
		rot.y = -130f;
		airplanes[pivotCur].transform.localEulerAngles = new Vector3(rot.x, rot.y, rot.z);
		pivotCur++;

		// The upper bound is modelIdx.Length - 1, which equals idxs.Count - 1.
		if (modelIdx.Length - 1 < pivotCur)
		{
			pivotCur = modelIdx.Length - 1;
		}
		selectIdx = idxs[pivotCur];
	}

	void Start () 
	{
		TagMgr.MainPivot = this;
		ReSet();
	}

	public void ReSet()
	{
		if(TagMgr.AirplaneMgr == null)
		{
			return;
		}

		// Each character position is a fighter table index, and an 'X' leaves that fighter out.
		// For groups 1 and 2 only fighters of that group stay, and any other group keeps all of
		// them: "1X11" with group 0 gives idxs 0, 2 and 3.
		char[] fighterArr = Constant.Instance.userAirplaneIdx.ToCharArray();
		idxs = new List<int>();
		
		for (int i = 0; i < fighterArr.Length; i++)
		{
			if(fighterArr[i] != 'X')
			{
				if(Constant.Instance.userGroup == 1)
				{
					if (TableMgr.fighter[i].Group != Constant.Instance.userGroup )
						continue;
				}
				else if(Constant.Instance.userGroup == 2 )
				{
					if (TableMgr.fighter[i].Group != Constant.Instance.userGroup)
						continue;
				}
				
				
				idxs.Add(i);
			}
		}

		modelIdx = new int[idxs.Count];
		// The cursor points at the slot holding selectIdx. If no slot matches, it goes to the first.
		pivotCur = 0;
		for (int i = 0; i < idxs.Count; i++)
		{
			if (idxs[i] == selectIdx)
			{
				pivotCur = i;
				break;

			}
		}
		
		// Models and pivots from an earlier call are destroyed before rebuilding.
		if (airplanes != null)
		{
			for (int i = 0; i < airplanes.Length; i++)
			{
				DestroyObject(airplanes[i]);
				DestroyObject(pivots[i]);
				Destroy(airPivot[i]);
			}
			airplanes = null;
			pivots = null;
			airPivot = null;
		}

		airplanes = new GameObject[modelIdx.Length];
		pivots = new GameObject[modelIdx.Length];
		airPivot = new AirtPlanePivot[modelIdx.Length];

		for (int i = 0; i < modelIdx.Length; i++)
		{
			pivots[i] = Instantiate(pivot);
			pivots[i].transform.parent = transform;
			// Pivot i sits at i times range on local x, so with range 12 the third pivot is at x
			// 24.
			pivots[i].transform.localPosition = Vector3.right * i * range;
			pivots[i].transform.localScale = Vector3.one;
			airPivot[i] = pivots[i].GetComponent<AirtPlanePivot>();
			airPivot[i].index = idxs[i];
			if (Debug.isDebugBuild)
			{
				Debug.Log("idxs[i]: " + idxs[i] + " modelIdx : " + modelIdx[i] + " TagMgr.AirplaneMgr: " + TagMgr.AirplaneMgr);
			}
			airplanes[i] = TagMgr.AirplaneMgr.Create(idxs[i], Vector3.zero, Quaternion.identity, false);
			
				// The spawned model is stripped to a static display. Propellers are shown; dynamic
				// propellers, fire and trails are hidden. Its controller, animation, physics body
				// and collider are removed, and it is parented to its pivot at the display offset
				// and rotation.
				if (null != airplanes[i])
				{
					AirplaneCtl airplaneCtl = airplanes[i].GetComponent<AirplaneCtl>();
				
					for (int j = 0; j < airplaneCtl.propeller.Length; ++j)
					{
						if (null != airplaneCtl.propeller[j])
							airplaneCtl.propeller[j].gameObject.SetActive(true);
						if (null != airplaneCtl.w1_plane_dy_propeller[j])
							airplaneCtl.w1_plane_dy_propeller[j].gameObject.SetActive(false);
					}
					airplaneCtl.w1_plane_dy_fire01.gameObject.SetActive(false);
					airplaneCtl.w1_plane_dy_L_trail01.gameObject.SetActive(false);
					airplaneCtl.w1_plane_dy_R_trail01.gameObject.SetActive(false);
				
					Destroy(airplaneCtl);
				
					Destroy(airplanes[i].GetComponent<Animation>());
					Destroy(airplanes[i].GetComponent<Rigidbody>());
					Destroy(airplanes[i].GetComponent<Collider>());
					airplanes[i].transform.parent = pivots[i].transform;
					airplanes[i].transform.localScale = Vector3.one;
					airplanes[i].transform.localPosition = pos;
					airplanes[i].transform.localRotation = Quaternion.Euler(rot);
				}
		}
	}

	void SetActiveArray(ref GameObject[] list, bool active)
	{
		for (int i = 0; i < list.Length; i++)
		{
			list[i].SetActive(active);
		}
	}

	Vector3 curPos;
	float startx, updatex, roatey;
	void LateUpdate () 
	{
		if (TagMgr.AirplaneMgr == null)
		{
			return;
		}
		
		// The arrows are hidden at the ends of the row.
		if (modelIdx.Length - 1 <= pivotCur)
		{
			SetActiveArray (ref curRight, false);
		}
		else
		{
			SetActiveArray(ref curRight, true);
		}

		if (0 >= pivotCur)
		{
			SetActiveArray (ref curLeft, false);
		}
		else
		{
			SetActiveArray(ref curLeft, true);
		}

		// Dragging turns the current model: roatey is the press x minus the current x. Pressing at
		// 500 and moving to 440 adds 60 degrees of yaw, which rot.y keeps on release.
		if (Input.GetMouseButtonDown(0))
		{
			startx = Input.mousePosition.x;
		}
		else if (Input.GetMouseButton(0))
		{
			updatex = Input.mousePosition.x;
			roatey = startx - updatex;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			rot.y = rot.y + roatey;
			startx = roatey = 0f;
		}
		
		// The row eases toward minus pivotCur times range; pivotCur 2 with range 12 targets x -24.
		transform.position = Vector3.Lerp(transform.position, -Vector3.right * pivotCur * range, Time.deltaTime * 3f); 
		if (type == eTYPE.LOBBY && pivotCur < airplanes.Length && airplanes[pivotCur] != null)
		{
			airplanes[pivotCur].transform.localEulerAngles = new Vector3(rot.x, rot.y + roatey, rot.z);
		}
	}
}
