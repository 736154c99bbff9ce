/*
 * Registers itself in TagMgr on start, then switches its child renderers' tint and its own scale
 * between an idle look (startColor, base size) and an active look (endColor, enlarged).
 */
using UnityEngine;

public class AimbarCtl : MonoBehaviour {

    private Renderer[] rend = null;

    private float scale;

    public Color startColor = new Color32(255, 255, 255, 196);
    public Color endColor = new Color32(255, 0, 0, 196);

    // Use this for initialization
    void Start () {
        TagMgr.AimbarCtl = this;

        // Only the starting x scale is kept, and every later scale sets x, y and z from it, so a
        // non-uniform starting scale becomes uniform.
        scale = transform.localScale.x;

        rend = this.gameObject.GetComponentsInChildren<Renderer>();

        // The aim bar starts in the active look.
        SetAimColor(true);
    }


    public void SetAimColor(bool isActive)
    {
        if (rend == null)
        {
            rend = this.gameObject.GetComponentsInChildren<Renderer>();
        }

        for (int i = 0; i < rend.Length; i++)
        {
            rend[i].material.SetColor("_TintColor", isActive == false ? startColor : endColor);
        }

        if (isActive == true)
        {
            // Active enlarges by half; for example, a base scale of 2 becomes 3 on each axis.
            transform.localScale = new Vector3(scale * 1.5f, scale * 1.5f, scale * 1.5f);
        }
        else
        {
            transform.localScale = new Vector3(scale ,scale ,scale );
        }
    }
    
    
}
