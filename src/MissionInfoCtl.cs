using UnityEngine;

/// <summary>
/// The mission list of the lobby: which slot is selected.
/// </summary>
public class MissionInfoCtl : MonoBehaviour
{
    public static int mSelectIdx;
}
