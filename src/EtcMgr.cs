/*
 * Declares no members, so all of its behaviour comes from the ResourceManager base.
 */
using UnityEngine;

public class EtcMgr : ResourceManager<EtcMgr>
{

}
