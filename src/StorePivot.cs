/*
 * Shows a rotatable 3D model of the selected shop fighter. Start builds one display copy per shop
 * entry, strips its flight components and parents it under this transform. LateUpdate turns the
 * selected copy with horizontal mouse drags and keeps only that copy active. StoreOnClick calls
 * InitRot on selection change.
 */
using UnityEngine;

public class StorePivot : MonoBehaviour
{
    public GameObject pivot;

    private GameObject[] airplanes;

    private float startx;
    private float updatex;
    private float roatey;

    private Vector3 rot = new Vector3(-10, -130, 0);
    private Vector3 pos = new Vector3(0, -0.5f, 3);
    // Use this for initialization
    void Start()
    {
        TagMgr.StorePivot = this;

        airplanes = new GameObject[TableMgr.shop_fighter.Count];
        for (int i = 0; i < airplanes.Length; i++)
        {
            int idx = TableMgr.shop_fighter[i].FighterIndex;
            // Create may return null; such slots stay null, and every later access checks for it.
            airplanes[i] = TagMgr.AirplaneMgr.Create(idx, Vector3.zero, Quaternion.identity, false);
            if (null != airplanes[i])
            {
                AirplaneCtl aircontrol = airplanes[i].GetComponent<AirplaneCtl>();

                // w1_plane_dy_propeller is indexed with propeller's length, so it needs at least
                // as many entries.
                for (int j = 0; j < aircontrol.propeller.Length; j++)
                {
                    if (aircontrol.propeller[j] != null)
                    {
                        aircontrol.propeller[j].gameObject.SetActive(true);
                    }

                    if (aircontrol.w1_plane_dy_propeller[j] != null)
                    {
                        aircontrol.w1_plane_dy_propeller[j].gameObject.SetActive(false);
                    }
                }

                aircontrol.w1_plane_dy_fire01.gameObject.SetActive(false);
                aircontrol.w1_plane_dy_L_trail01.gameObject.SetActive(false);
                aircontrol.w1_plane_dy_R_trail01.gameObject.SetActive(false);

                Destroy(aircontrol);
                Destroy(airplanes[i].GetComponent<Animation>());
                Destroy(airplanes[i].GetComponent<Rigidbody>());
                Destroy(airplanes[i].GetComponent<Collider>());
                airplanes[i].transform.parent = transform;
                airplanes[i].transform.localScale = Vector3.one;
                airplanes[i].transform.localPosition = pos;
                airplanes[i].transform.localRotation = Quaternion.Euler(rot);

                if (StoreCtl.selectidx != i)
                {
                    airplanes[i].SetActive(false);
                }
                else
                {
                    airplanes[i].SetActive(true);
                }
            }
        }
    }
    public void ReSet()
    {
    }

    public void InitRot()
    {
        // Only the yaw is reset; rot.x and rot.z stay at -10 and 0.
        rot.y = -130;
        if (airplanes[StoreCtl.selectidx] != null)
            airplanes[StoreCtl.selectidx].transform.localEulerAngles = new Vector3(rot.x, rot.y, rot.z);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // While a StoreOnClick slot is held, both dragging and the angle update are skipped.
        if (false == StoreCtl.isPress)
        {
            if (TagMgr.Store.store.activeSelf)
            {
                // On the first frame of a press GetMouseButton is also true, so the else-if makes
                // that frame only record startx.
                if (Input.GetMouseButtonDown(0))
                    startx = Input.mousePosition.x;
                else if (Input.GetMouseButton(0))
                {
                    updatex = Input.mousePosition.x;
                    // Pixels map straight to degrees. Pressing at x 400 and dragging to 300 gives
                    // roatey 100, so with rot.y at -130 the model shows -30 until release folds it
                    // into rot.y.
                    roatey = startx - updatex;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    rot.y += roatey;
                    startx = roatey = 0;
                }
            }
            // The angle is applied even when the store panel is hidden; selectidx must be within
            // the airplanes array.
            if (airplanes[StoreCtl.selectidx] != null)
                airplanes[StoreCtl.selectidx].transform.localEulerAngles = new Vector3(rot.x, rot.y + roatey, rot.z);
        }

        // Runs every frame, so a new selectidx swaps the visible model on the next LateUpdate.
        for (int i = 0; i < airplanes.Length; i++)
        {
            if (airplanes[i] != null)
            {
                if (StoreCtl.selectidx != i)
                {
                    airplanes[i].SetActive(false);
                }
                else
                {
                    airplanes[i].SetActive(true);
                }
            }
        }
    }
}
