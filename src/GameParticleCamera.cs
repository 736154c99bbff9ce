using UnityEngine;

/// <summary>
/// Turns this object to match the camera's rotation each frame so it always faces the view.
/// </summary>
public class GameParticleCamera : MonoBehaviour
{
    public GameObject target;

    // Use this for initialization
    void Start()
    {
        target = TagMgr.CameraCtl.gameObject;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Does nothing once the camera object is destroyed.
        if (target)
        {
            transform.rotation = target.transform.rotation;
        }
    }
}
