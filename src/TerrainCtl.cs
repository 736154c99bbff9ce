/*
 * Registers itself in TagMgr, statically batches its hierarchy on start, and sets one colour on
 * every child renderer on request.
 */
using UnityEngine;

public class TerrainCtl : MonoBehaviour {


    [System.NonSerialized]
    Renderer[] rend = null;

    public int tableIndex = -1;
	// Use this for initialization
	void Start () {
        TagMgr.TerrainCtl = this;
        StaticBatchingUtility.Combine(this.gameObject);   
	}
	
    public void ChangeColor(Color color)
    {
        // Renderers are gathered on the first call and cached, so children added later are not
        // recoloured.
        if(rend == null)
        {
            rend = this.gameObject.GetComponentsInChildren<Renderer>();
        }

        for(int i=0;i<rend.Length; i++)
        {
            rend[i].material.SetColor("_Color",color);
        }

    }
}
