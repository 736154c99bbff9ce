using UnityEngine;

/// <summary>
/// Resource manager of the mission terrains (11_table/TerrainMgr).
/// </summary>
public class TerrainMgr : ResourceManager<TerrainMgr>
{
}
