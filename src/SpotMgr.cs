/*
 * An empty subclass; all behavior comes from ResourceManager<SpotMgr>.
 */
using UnityEngine;

public class SpotMgr : ResourceManager<SpotMgr> {
}
