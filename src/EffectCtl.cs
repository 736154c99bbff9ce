/*
 * Removes the first AudioSource found on the effect or its children when the sound-effect setting
 * is 0, so the effect plays silently.
 */
using UnityEngine;

public class EffectCtl : MonoBehaviour
{

    public int tableIndex = -1;

    void Awake()
    {
        if (TableMgr.soundEffect == 0)
        {
            AudioSource sound = gameObject.GetComponentInChildren<AudioSource>();

            if(null != sound)
            {
                DestroyObject(sound);
            }
        }
    }
}
