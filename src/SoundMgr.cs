/*
 * Plays audio by instantiating prefabs from the Objects list, indexed by the TYPE enum. One-shot
 * effects are new instances each time. Motor, gun, auto-cannon and booster sounds are single
 * looping instances, cached on first use; stop calls only halt playback and keep the object. Lobby
 * and in-game BGM exclude each other: starting one destroys the other, and each remembers its last
 * index so the same track isn't restarted. TableMgr settings gate effects, BGM and vibration.
 */
using UnityEngine;

public class SoundMgr : ResourceManager<SoundMgr> {
	// 리스트에 위치해 있는 해당 게임오브젝트들의 인덱스
	public enum TYPE {
		// 000 ~ 019 : 유
		TYPE_000,
		/// <summary>
		/// Each member's position fixes its int value, which must match the prefab's slot in
		/// Objects. Inserting or reordering members shifts every later index.
		/// </summary>
		TYPE_001,
		TYPE_002,
		TYPE_003,
		TYPE_004,
		TYPE_005,
		TYPE_006,
		TYPE_007,
		TYPE_008,
		TYPE_009,
		TYPE_010,
		TYPE_011,
		TYPE_012,
		TYPE_013,
		TYPE_014,
		TYPE_015,
		TYPE_016,
		TYPE_017,
		TYPE_018,
		TYPE_019,
		// 020 ~ 049 : 무
		TYPE_020,
		TYPE_021,
		TYPE_022,
		TYPE_023,
		TYPE_024,
		TYPE_025,
		TYPE_026,
		TYPE_027,
		TYPE_028,
		TYPE_029,
		TYPE_030,
		TYPE_031,
		TYPE_032,
		TYPE_033,
		TYPE_034,
		TYPE_035,
		TYPE_036,
		TYPE_037,
		TYPE_038,
		TYPE_039,
		TYPE_040,
		TYPE_041,
		TYPE_042,
		TYPE_043,
		TYPE_044,
		TYPE_045,
		TYPE_046,
		TYPE_047,
		TYPE_048,
		TYPE_049,
		// 050 ~ ???
		// Airplane
		TYPE_050,	// Common/gun1_boom
		TYPE_051,	// Common/gun2_boom
		TYPE_052,	// Common/bygun_fire
		TYPE_053,	// Common/hit1
		TYPE_054,	// Common/hit2
		TYPE_055,	// booter_up_start_loop
		TYPE_056,	// booter_up_end
		TYPE_057,   // Buster_Upgrade -- pickup use
		TYPE_058,   // Flash
		TYPE_059,   // Missile pickup
		TYPE_060,	// Missile use sound 
		TYPE_061,	// Speed_up_wall_sound  
		TYPE_062,	// Energy gauge charging sound 	
		TYPE_063,	// Energy gauge discharging sound
		TYPE_064,	// Energy gauge overload sound	
		TYPE_065,
		TYPE_066,	// Energy pickup
		TYPE_067,	// Energy use
		TYPE_068,	// Strike_Force_Practice Gun version
		TYPE_069,   // Decoy squib
		TYPE_070,
		TYPE_071,
		TYPE_072,	// RM-08_PROVIDER
		TYPE_073,	// RM-08_PROVIDER_EXPLOSION
		TYPE_074,
		TYPE_075,
		TYPE_076, 	// CM-59A_ASSAULT
		TYPE_077,	// CM-59A_THUNDERSTRUCK Fire sound Fire sound 
		TYPE_078,   // CM-59A_ASSAULT_EXPLOSION
		TYPE_079,   // CM-59A_ASSAULT Reload
		TYPE_080,
		TYPE_081,
		TYPE_082,   // CA-23MM_SCORCH_SLM_fire sound 
		TYPE_083,
		TYPE_084,
		TYPE_085,
		TYPE_086,
		TYPE_087,
		TYPE_088,
		TYPE_089,
		TYPE_090,
		TYPE_091,
		TYPE_092,
		TYPE_093,
		TYPE_094,
		TYPE_095,
		TYPE_096,
		TYPE_097,
		TYPE_098,
		TYPE_099
	};

	/// <summary>
	/// After a Play call that passes the bgm check, the other category's object is null.
	/// </summary>
	GameObject bgmLobbyObj;
	GameObject bgmIngameObj;

    /// <summary>
    /// Created on the first Play call and reused afterwards; null until then.
    /// </summary>
    SoundCtl gun;
    SoundCtl boosterUp;
	SoundCtl autoCannon;
	AudioSource motor;

	/// <summary>
	/// Index of the last track started, or -1 for none. A Play call that draws the same index
	/// doesn't restart the track.
	/// </summary>
	int bgmLobbyIdxBackup  = -1;
	int bgmIngameIdxBackup = -1;

	// 진동 미지원 모델 : SHV-E160L, SHV-E160S, SHV-E210L, SHV-E210S
	public void Vibrate()
	{
		if (TableMgr.vivration == 1)
			Handheld.Vibrate();
	}

	public void Init()
	{
		// Resets only the indices and destroys nothing, so the next Play call rebuilds its track
		// even if it draws the same index.
		bgmLobbyIdxBackup  = -1;
		bgmIngameIdxBackup = -1;
	}

	public void PlaySoundMotor()
	{
		// A value of 0 turns effects off. Stop methods aren't gated, so sounds already playing can
		// still be stopped.
		if(TableMgr.soundEffect == 0)
			return;

		if(motor == null) {
			// The motor sound always uses slot TYPE_015.
			var obj = Instantiate(Objects[(int)SoundMgr.TYPE.TYPE_015]);
			motor = obj.GetComponent<AudioSource>();
			motor.loop = true;
		}

		if (!motor.isPlaying) {
			motor.Play ();
		}
	}

    public void PlaySoundGun(int idx)
    {
		if(TableMgr.soundEffect == 0)
			return;

		// idx matters only when gun is first created; later calls with a different idx keep
		// playing the first prefab.
		if (gun == null) {
			var obj = Instantiate (Objects [idx]);
			gun = obj.GetComponent<SoundCtl> ();
			gun.GetComponent<AudioSource> ().loop = true;
		}

		if (!gun.GetComponent<AudioSource> ().isPlaying) {
			gun.GetComponent<AudioSource>().Play ();
		}
    }

	public void PlaySoundAutoCannon(int idx)
	{
		if(TableMgr.soundEffect == 0)
			return;

		// A negative idx does nothing, but there is no upper check, so idx must be below
		// Objects.Length. As with gun, only the first idx is used.
		if(idx < 0)
			return;

		if (autoCannon == null) {
			var obj = Instantiate (Objects [idx]);
			autoCannon = obj.GetComponent<SoundCtl> ();

			autoCannon.GetComponent<AudioSource> ().loop = true;
		}

		if (!autoCannon.GetComponent<AudioSource> ().isPlaying) {
			autoCannon.GetComponent<AudioSource>().Play ();
		}
	}

    public void StopSoundGun()
    {
		// Stopping keeps the cached instance, so the next Play call restarts that same object.
		if (gun != null && gun.GetComponent<AudioSource>().isPlaying) {
			gun.GetComponent<AudioSource>().Stop();
		}
    }

	public void StopSoundAutoCannon()
	{
		if (autoCannon != null && autoCannon.GetComponent<AudioSource>().isPlaying) {
			autoCannon.GetComponent<AudioSource>().Stop();
		}
	}

	public void PlaySoundBoosterUp()
	{
		if(TableMgr.soundEffect == 0)
			return;

		if (boosterUp == null) {
			var obj = Instantiate(Objects[(int)SoundMgr.TYPE.TYPE_055]);
            boosterUp = obj.GetComponent<SoundCtl>();

			boosterUp.GetComponent<AudioSource>().loop = true;
		}

        if (!boosterUp.GetComponent<AudioSource>().isPlaying) {
            boosterUp.GetComponent<AudioSource>().Play();
		}
	}

    public void StopSoundBoosterUp()
    {
        if (boosterUp != null && boosterUp.GetComponent<AudioSource>().isPlaying) {
            boosterUp.GetComponent<AudioSource>().Stop();
        }
    }

    public void PlaySoundEff(int idx)
	{
		if(TableMgr.soundEffect == 0)
			return;

		// 적절한 값인지 이중 확인
		if (idx < Objects.Length && idx > -1)
		{
			// Null slots are skipped without a log. Each call spawns a new instance, so
			// overlapping calls stack.
			if(Objects[idx])
				Instantiate(Objects[idx]);
		}
		else {
			Debug.Log("Sound Create Idx Error!:::: " + idx);
		}
	}

	public void StopSoundBGMLoby()
	{
		// 만일 켜져 있다면 끄도록
		if(null != bgmLobbyObj) {
			DestroyObject(bgmLobbyObj);
			bgmLobbyObj = null;
		}
        bgmLobbyIdxBackup = -1;
    }

	public void PlaySoundBGMLoby()
	{
		// 배경 사운드 미선택
		if(TableMgr.bgm == 0)
			return;

		// Integer Random.Range excludes 100, so 0–49 picks TYPE_000 and 50–99 picks TYPE_001, an
		// even split. With bgm at 0 the method returns earlier, so any in-game track keeps
		// playing.
		int rand = Random.Range(0, 100);
		if (rand < 50) {
			rand = (int)SoundMgr.TYPE.TYPE_000;
		}else {
			rand = (int)SoundMgr.TYPE.TYPE_001;
		}

		// 만일 켜져 있다면 끄도록
		if(null != bgmIngameObj) {
			DestroyObject(bgmIngameObj);
			bgmIngameObj = null;
		}
		bgmIngameIdxBackup = -1;

		// 적절한 값인지 이중 확인
		if (rand < Objects.Length && rand > -1 && bgmLobbyIdxBackup != rand)
		{
			// 만일 켜져 있다면 끄도록
			if(null != bgmLobbyObj) {
				DestroyObject(bgmLobbyObj);
				bgmLobbyObj = null;
			}

			if(Objects[rand])
				bgmLobbyObj = Instantiate(Objects[rand]);
			// Recorded even when the slot is null, so that index isn't retried until a Stop or
			// Init call.
			bgmLobbyIdxBackup = rand;
		}
		else {
			Debug.Log("PlaySoundBGMLoby Sound Create Idx Error!::: " + rand);
		}
	}

	public void StopSoundBGMIngame()
	{
		// 만일 켜져 있다면 끄도록
		if(null != bgmIngameObj) {
			DestroyObject(bgmIngameObj);
			bgmIngameObj = null;
		}
        bgmIngameIdxBackup = -1;
    }

	public void PlaySoundBGMIngame()
	{
		// 배경 사운드 미선택
		if(TableMgr.bgm == 0)
			return;

		// Same as PlaySoundBGMLoby with the roles swapped: tracks TYPE_002/TYPE_003, and the lobby
		// track is cleared first.
		int rand = Random.Range(0, 100);
		if (rand < 50) {
			rand = (int)SoundMgr.TYPE.TYPE_002;
		}else {
			rand = (int)SoundMgr.TYPE.TYPE_003;
		}

		// 만일 켜져 있다면 끄도록
		if(bgmLobbyObj != null)
		{
			DestroyObject(bgmLobbyObj);
			bgmLobbyObj = null;
		}
		bgmLobbyIdxBackup = -1;

		// 적절한 값인지 이중 확인
		if (rand < Objects.Length && rand > -1 && bgmIngameIdxBackup != rand)
		{
			// 만일 켜져 있다면 끄도록
			if(null != bgmIngameObj) {
				DestroyObject(bgmIngameObj);
				bgmIngameObj = null;
			}

			if(Objects[rand])
				bgmIngameObj = Instantiate(Objects[rand]);

			bgmIngameIdxBackup = rand;
		}
		else {
			Debug.Log("PlaySoundBGMIngame Sound Create Idx Error!::: " + rand);
		}
	}
}
