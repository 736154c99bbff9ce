/*
 * Creates airplane objects either locally from the inherited Objects array or across the network
 * through PhotonNetwork. Every method checks objectIdx against Objects.Length first, then logs the
 * bad index and returns null when it is out of range.
 */
using UnityEngine;

public class AirplaneMgr : ResourceManager<AirplaneMgr> {

    private string path = "01_airplane/";

    /// <summary>
    /// These are the resource paths for networked planes, picked by objectIdx % 2.
    /// </summary>
    string[] planes = { "01_airplane/w1_c_plane_Airco01", "01_airplane/w1_a_plane_Fokker01" };

    // Use this for initialization
    void Start() {
        // This keeps the manager alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }


    public GameObject Create(int objectIdx, Vector3 pos, Quaternion rot, bool isNet = false) {
        // Only this overload also rejects a null Objects entry.
        if (objectIdx < Objects.Length && objectIdx > -1 && Objects[objectIdx] != null) {
            GameObject obj;
            if (!isNet)
                obj = Instantiate(Objects[objectIdx], pos, rot);
            else
                obj = PhotonNetwork.Instantiate(planes[ objectIdx%2], pos, rot, 0);

            return obj;
        }

        Debug.Log("AirplaneMgr Create Idx Error!:: " + objectIdx.ToString());
        return null;
    }

    public GameObject Create(int objectIdx,  bool isNet = false) {
        if (objectIdx < Objects.Length && objectIdx > -1 ) {
            GameObject obj;

            // For networked creation the range check still uses Objects.Length, but the path comes
            // from planes, so objectIdx 3 picks planes[1].
            if (!isNet)
                obj = Instantiate(Objects[objectIdx]);
            else
                obj = PhotonNetwork.Instantiate(planes[objectIdx % 2], Vector3.zero, Quaternion.identity, 0);

            return obj;
        }

        Debug.Log("AirplaneMgr Create Idx Error!:: " + objectIdx.ToString());
        return null;
    }

    public GameObject CreateSceneObject(int objectIdx, bool isNet = false)
    {
        if (objectIdx < Objects.Length && objectIdx > -1)
        {
            GameObject obj;

            // A networked scene object is created from the prefab's name rather than from a planes
            // path.
            if (!isNet)
                obj = Instantiate(Objects[objectIdx]);
            else
                obj = PhotonNetwork.InstantiateSceneObject(Objects[objectIdx].name, Vector3.zero, Quaternion.identity, 0, null);

            return obj;
        }

        Debug.Log("AirplaneMgr Create Idx Error!:: " + objectIdx.ToString());
        return null;
    }
}
