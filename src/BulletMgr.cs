using UnityEngine;

/// <summary>
/// Resource manager of the bullets, rockets and bombs (11_table/BulletMgr).
/// </summary>
public class BulletMgr : ResourceManager<BulletMgr>
{
}
