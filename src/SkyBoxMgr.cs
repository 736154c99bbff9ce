/*
 * Applies one environment preset by index: skybox material, fog color and terrain tint.
 */
using UnityEngine;

public class SkyBoxMgr : SingletonGO<SkyBoxMgr>
{
	public Material[] Objects;
    public Color[] FogColors;
    public Color[] TerrainColors;

    public void Create(int objectIdx)
	{
		// 적절한 값인지 이중 확인
		if (objectIdx < Objects.Length && objectIdx > -1)
		{
			RenderSettings.skybox = Objects[objectIdx];
            RenderSettings.fogColor = FogColors[objectIdx];
            if (TagMgr.TerrainCtl != null)
            {
                TagMgr.TerrainCtl.ChangeColor(TerrainColors[objectIdx]);
            }
            else
            {
                Debug.Log("ERROR!! TERRAIN COLOR CHANGE");
            }
        }
		else {
			Debug.Log("SkyBoxMgr Create Idx Error!:: " + objectIdx.ToString());
		}
	}
}
