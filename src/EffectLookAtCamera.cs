/*
 * Turns the object every frame, after movement, to face the main camera, and skips frames with no
 * main camera.
 */
using UnityEngine;

public class EffectLookAtCamera : MonoBehaviour
{

    void LateUpdate()
    {
        var target = Camera.main;

        if(null != target)
        {
            transform.LookAt(target.transform.position);
        }
    }
}
