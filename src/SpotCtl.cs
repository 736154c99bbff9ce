/*
 * Prepares a mission's spawn points. GetSpots reads the current mission's difficulty, deactivates
 * child Spots not flagged for it, sets LimitedTime for that mode and returns the remaining Spots.
 */
using UnityEngine;

public class SpotCtl : MonoBehaviour {
	public int tableIndex = -1;

	public int episodeNumber = -1;
	public int missionNumber = -1;
	public MISSIONMODE missionMode;
	public enum MISSIONMODE{
		normal,
		hard,
		extreme,
	};

	[System.NonSerialized]
	public float LimitedTime;

	public float NormalLimitedTime = 180;
	public float HardLimitedTime = 180;
	public float ExtremeLimitedTime = 180;

	public void TimeInit(){
		if (missionMode == MISSIONMODE.normal) {
			LimitedTime = NormalLimitedTime;
		} else if (missionMode == MISSIONMODE.hard) {
			LimitedTime = HardLimitedTime;
		} else if (missionMode == MISSIONMODE.extreme) {
			LimitedTime = ExtremeLimitedTime;
		} else {
			// A value outside the enum leaves LimitedTime at 0.
			LimitedTime = 0;
		}
	}

	Spot[] spot = null;
	public Spot[] GetSpots()
	{
		// The cast relies on DifficultyLevel values 0, 1 and 2 matching normal, hard and extreme
		// in enum order.
		missionMode = (MISSIONMODE)TableMgr.mission[EpisodeCtl.CurrentMissionIdx()].DifficultyLevel;

		// Filtering runs only on the first call; later calls keep those deactivations even if the
		// difficulty changed.
		if (spot == null)
		{
			var spots = gameObject.GetComponentsInChildren<Spot>();
			for (int i = 0 ; i < spots.Length ; i ++ )
			{
				if (missionMode == MISSIONMODE.normal) {
					if(spots[i].normal == false) {
						spots[i].gameObject.SetActive(false);
					}
				} else if(missionMode == MISSIONMODE.hard) {
					if(spots[i].hard == false) {
                        spots[i].gameObject.SetActive(false);
                    }
				} else if(missionMode == MISSIONMODE.extreme) {
					if(spots[i].extreme == false) {
						spots[i].gameObject.SetActive(false);
					}
				}
			}
		}

		TimeInit();
		// GetComponentsInChildren without includeInactive skips deactivated objects, so only this
		// mode's Spots are returned.
		spot = gameObject.GetComponentsInChildren<Spot>();
		return spot;
	}
}
