/*
 * Keeps the in-game camera behind the player's plane and plays camera moves on its Animation.
 * Awake registers it in TagMgr. Each LateUpdate then places it at offset plus the current shake,
 * turned by the plane's rotation, and copies that rotation. The SetShake calls only set one axis
 * of the shake, which LateUpdate then fades out.
 */
using UnityEngine;

/// <summary>
/// The in-game camera: follows the player's plane from behind, shakes on fire and plays the
/// camera moves (damage, game over, start) on its Animation.
/// </summary>
public class CameraCtl : MonoBehaviour
{
    public const string ANI_DAMAGE = "Camera_Damage";
    public const string ANI_DAMAGE2 = "Camera_Damage2";
    public const string ANI_DAMAGE3 = "Camera_Damage3";
    public const string ANI_GAMEOVER = "Camera_GameOver";
    public const string ANI_START4 = "Camera_Start4";

    public Camera planeCamera;
    public GameObject accelEffect;
    public Animation ani;
    public Vector3 offset = new Vector3(0f, 3f, -12f);

    private Vector3 shake;

    void Awake()
    {
        TagMgr.CameraCtl = this;
    }

    public void SetPosRot(Transform t)
    {
        // Same placement as LateUpdate but with no shake, for placing the camera at once on any
        // transform.
        transform.position = t.position + t.rotation * offset;
        transform.rotation = t.rotation;
    }

    public void PlayAni(string aniName)
    {
        // A move is skipped while any clip plays, so one damage move never cuts off another;
        // PlayAniStart plays regardless.
        if (ani != null && !ani.isPlaying)
            ani.Play(aniName);
    }

    public void PlayAniStart(string aniName)
    {
        if (ani != null)
            ani.Play(aniName);
    }

    public void SetShakeUpDown(float power)
    {
        shake.y = power;
    }

    public void SetShakeForwardBack(float power)
    {
        shake.z = power;
    }

    void LateUpdate()
    {
        if (TagMgr.AirplaneCtl == null)
            return;

        Transform plane = TagMgr.AirplaneCtl.transform;
        transform.position = plane.position + plane.rotation * (offset + shake);
        transform.rotation = plane.rotation;
        // The shake halves every frame: a power of 2 becomes 1, then 0.5, then 0.25, so a set
        // value fades out within a few frames.
        shake = Vector3.Lerp(shake, Vector3.zero, 0.5f);
    }
}
