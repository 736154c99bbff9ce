using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// The episode's missions: missionIdx holds the mission row of each slot of the mission list.
/// </summary>
public class EpisodeCtl : MonoBehaviour
{
    public static int[] missionIdx = { 0, 1, 2, 3, 4, 5 };

    public static int CurrentMissionIdx()
    {
        return missionIdx[MissionInfoCtl.mSelectIdx];
    }

    /// <summary>The player's side (1 or 2).</summary>
    public static int GetGroup()
    {
        return Constant.Instance.userGroup;
    }
}
