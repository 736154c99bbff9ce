/*
 * Runs one player aircraft in both single-player and networked dog-fight play. Start reads the
 * fighter table entry at tableIndex, adds research bonuses, and caps each result at the table
 * maximum to set weapon loads, damage, fire intervals, HP and speed. Each Update, the locally
 * driven copy turns tilt and arrow keys into m_vRot, fires the weapons whose flags are set,
 * updates smoke and altitude limits, and flies forward; remote copies instead ease toward the pose
 * received in OnPhotonSerializeView. Networked shots go through the [PunRPC] *Net methods, which
 * spawn projectiles on every client but spend ammo only on the owner. Hits arrive through
 * CollisionEnter or CollisionNet, and hp at or below zero leads to GameOver or to a Respone that
 * re-runs Start.
 */
using UnityEngine;

public class AirplaneCtl : MonoBehaviour
{
 	[System.NonSerialized]
	public string		photonUserId = string.Empty;
 	/// <summary>
 	/// Index into TableMgr.fighter and the research data. Start indexes the table with it at once,
 	/// so it must hold a valid entry before Start runs.
 	/// </summary>
 	public int 			tableIndex = -1;

	/// <summary>
	/// Forward speed in units per second, used by Translate in Update. Start overwrites it with
	/// MoveSpeed().
	/// </summary>
	public float 		speed = 15.0f;
	/// <summary>
	/// Start overwrites this from the table. It scales tilt input (×2.5 for pitch, ×2 for yaw) and
	/// is the raw turn rate, in degrees per second, used for the arrow keys.
	/// </summary>
	public float 		TurnRate = 50.0f;	
	/// <summary>
	/// Minimum clearance above the height that GetHeigth returns. It is also the upward offset of
	/// the downward rays in GetHeigth and UpdateBombAmi.
	/// </summary>
	public float 		m_fMinLength = 20.0f;
	/// <summary>
	/// Absolute world-space ceiling on y. Above it, Update eases the plane back down and levels its
	/// pitch.
	/// </summary>
	public float 		m_fMaxLength = 500.0f;	
	
 												// 기관총
	[System.NonSerialized]
	public bool			isLeftRight;
	/// <summary>
	/// Held-fire flag. While it is set, the gun button is ready and rounds remain, Update fires
	/// once each time gunDelayTimeCur drops below zero.
	/// </summary>
	[System.NonSerialized]
	public bool			isGun;
	/// <summary>
	/// Start replaces this with 1 / RateOfFire, so a RateOfFire of 5 gives 0.2 s between rounds.
	/// </summary>
	public float 		gunDelayTime	= 0.3f;
	/// <summary>
	/// Countdown that Update lowers every frame, even when not firing. A shot is allowed once it is
	/// negative, and each shot resets it to gunDelayTime.
	/// </summary>
	[System.NonSerialized]
	private float 		gunDelayTimeCur	= 0;
	/// <summary>
	/// Start replaces this with BulletReloadTime. It becomes the gun button's cooldown after a clip
	/// boundary is crossed.
	/// </summary>
	public float 		gunCoolTime		= 1.0f;
	[System.NonSerialized]
	private float 		gunCoolTimeCur	= 0;
	/// <summary>
	/// Rounds left. GunNet or Gun lowers it by one per shot, and the clip check works from this
	/// value.
	/// </summary>
	[System.NonSerialized]
	public int 			gunCntCur		= 120;
	/// <summary>
	/// Capped bullet load from Start. Divided by BtnGun.CLIP_CNT, it gives the clip size.
	/// </summary>
	[System.NonSerialized]
	public int 			gunCntMax		= 120;
	[System.NonSerialized]
	private int			gunPower;
	/// <summary>
	/// Start caps the table value plus research at MaxBulletDPower and copies it to gunPower, which
	/// becomes each bullet's subHp.
	/// </summary>
	[System.NonSerialized]
	private int			gunDamage;
	
 												// 부스터
	[System.NonSerialized]
	public bool			isBoosterUp;
	public float 		boosterUpAdd 	= 20.0f;
	public float 		boosterCoolTime	= 5.0f;
	
												// 로켓
	[System.NonSerialized]
	public bool			isMissile;
	/// <summary>
	/// Start replaces this with RocketCoolTime. It is applied to the missile button after every
	/// launch.
	/// </summary>
	public float 		missileCoolTime	= .5f;
	/// <summary>
	/// Rocket load after research, capped at MaxRocketLoad. Start copies it into missileCnt.
	/// </summary>
	[System.NonSerialized]
	public int 			rocketLoad;
	/// <summary>
	/// Rockets left. Its parity picks the launch wing: even counts fire from the right trail point,
	/// odd counts from the left.
	/// </summary>
	public int 			missileCnt		= 50;
	
												// 폭탄
	[System.NonSerialized]
	public int 			bombLoad;
	/// <summary>
	/// Set by InitBomb when bombs remain. While it is set, Update repositions the bomb aim marker
	/// every frame.
	/// </summary>
	[System.NonSerialized]
	public bool			isBomb;
	public float 		bombCoolTime	= 3.0f;	
	public int 			bombCnt			= 20;
	/// <summary>
	/// Capped bomb damage. It is used as subHp for bombs from Bomb() and as the power sent through
	/// BombNet.
	/// </summary>
	[System.NonSerialized]
	private int 		bombPower;
	[System.NonSerialized]
	private int 		bombDamage;	
	
												// 대공포
	[System.NonSerialized]
	public bool			isAutoCannon;
	/// <summary>
	/// Start replaces this with the capped FireRateOfFire plus research, then inverts it into
	/// seconds per round.
	/// </summary>
	[System.NonSerialized]
	public float 		autoCannonDelayTime = .3f;
	[System.NonSerialized]
	private float 		autoCannonDelayTimeCur = 0;
	/// <summary>
	/// Start replaces this with FireReloadTime minus a tenth of the FIRE_RELOAD research value. It
	/// applies once the cannon magazine is empty.
	/// </summary>
	[System.NonSerialized]
	public float 		autoCannonCoolTime = 1.0f;
	[System.NonSerialized]
	private float 		autoCannonCoolTimeCur = 0;
	/// <summary>
	/// Rounds left in the cannon. Nothing in this class refills it except Start.
	/// </summary>
	[System.NonSerialized]
	public int 			autoCannonCntCur = 120;
	[System.NonSerialized]
	public int 			autoCannonCntMax = 120;
	[System.NonSerialized]
	private int			autoCannonPower;	
	[System.NonSerialized]
	private int			autoCannonDamage;	
	/// <summary>
	/// Evasive roll charges. Each use takes one; at zero the count refills to FlechetteLoad and the
	/// button goes on dummyCoolTime.
	/// </summary>
	public int 			dummyCnt = 0;
	public float 		dummyCoolTime	= 3.0f;
	/// <summary>
	/// Maximum HP: the table HP plus research, capped at MaxHp. The smoke thresholds and the HP bar
	/// are measured against it.
	/// </summary>
	[System.NonSerialized]
	public int 			tHP;
	/// <summary>
	/// Euler angles written to transform.rotation each Update. SetRotX keeps x within ±89, and
	/// SetRotY keeps z within ±25.
	/// </summary>
	public Vector3 		m_vRot = new Vector3(0, 0, 0);

	/// <summary>
	/// Scratch object created on first use and named BOMB_TARGET. It holds the last bomb aim point
	/// with yaw-only rotation.
	/// </summary>
	[System.NonSerialized]
	public	GameObject bombTargetBackup;
	/// <summary>
	/// Gesture recognizer. Start hooks its callback to OnDelegateGestureEvent.
	/// </summary>
	private CGesture	gesture		= new CGesture();
	/// <summary>
	/// Current HP. OnPhotonSerializeView writes it from the owner and overwrites it on remote
	/// copies.
	/// </summary>
	public int 			hp			= 200;
	public Transform 	pilot01;
	public Transform[] 	propeller;
	public Transform 	w1_front_L_wing00;
	public Transform 	w1_front_L_wing01;
	public Transform 	w1_front_L_wing02;	
	public Transform 	w1_front_R_wing00;
	public Transform 	w1_front_R_wing01;
	public Transform 	w1_front_R_wing02;	
	public Transform 	w1_plane_dy_fire01;
	public Transform 	w1_plane_dy_fire02;
	public Transform 	w1_plane_dy_L_trail01;
	public Transform[] 	w1_plane_dy_propeller;
	public Transform 	w1_plane_dy_R_trail01;
	public Transform 	w1_plane_dy_smoke01;
	public Transform 	w1_plane_dy_smoke02;
	public Transform 	w1_tail_center;
	public Transform 	w1_tail_L_wing00;
	public Transform 	w1_tail_R_wing00;
	public float 		camLeftRight = 0f;
	public float 		bombAimForward = 40.0f;
	public float 		camForward = -9.0f;
	/// <summary>
	/// Muzzle effect, shown while the gun is firing. Start also copies its local pose onto
	/// autoCannonEff01.
	/// </summary>
	public GameObject 	gunEff01;
	public GameObject 	autoCannonEff01;
	/// <summary>
	/// Bomb aim marker from EtcMgr.Create(1), made by InitBomb. UpdateBombAmi needs it to exist.
	/// </summary>
	[System.NonSerialized]
	public GameObject 	bombBar;
	/// <summary>
	/// Effect created by CollisionStay while touching a fence. Update hides it once the plane is
	/// more than 40 units away.
	/// </summary>
	[System.NonSerialized]
	public GameObject 	hideWall;
	
	/// <summary>
	/// Smoke shown at or below the 50 threshold. BWF_ef_cha02 takes over at the 20 threshold, and
	/// BWF_ef_cha07 is created by GameOver.
	/// </summary>
	[System.NonSerialized]
	public GameObject 	BWF_ef_cha01;
	[System.NonSerialized]
	public GameObject 	BWF_ef_cha02;
	[System.NonSerialized]
	public GameObject 	BWF_ef_cha07;
	
	/// <summary>
	/// Running costs for spent clips, cannon magazines, bombs and rockets. GetCost adds up all of
	/// them except flechCost.
	/// </summary>
	[System.NonSerialized]
	public int 			bulletCost;
	[System.NonSerialized]
	public int 			FireCost;			//For Auto Cannon
	[System.NonSerialized]
	public int 			bombCost;
	[System.NonSerialized]
	public int 			rocketCost;
	[System.NonSerialized]
	public int 			flechCost;
	
	/// <summary>
	/// Invulnerability flag. While it is set, CollisionNet and CollisionEnter ignore hits, and
	/// Update counts AvoidabilityTime down.
	/// </summary>
	[System.NonSerialized]
	public bool			isAvoidabilityTime;
	/// <summary>
	/// Seconds of invulnerability left. Start copies the inspector value into both backups, then
	/// sets this to 0 so a fresh spawn is not invulnerable.
	/// </summary>
	public float 		AvoidabilityTime = 2f;
	[System.NonSerialized]
	public float 		AvoidabilityTimeBackup;
	private float 		btnAvoidabilityTimeBackup;
	[System.NonSerialized]
	public GameObject 	AvoidabilityEffObj;
	[System.NonSerialized]
	public Rigidbody 	rigidbody;
	/// <summary>
	/// Clip names passed to the Animation component. They must match the clips on the model.
	/// </summary>
	private 	string 	ANI_IDLE 		= "Idle";
	private		string 	ANI_L30 		= "L30";
	private		string 	ANI_R30 		= "R30";
	private		string 	ANI_L360 		= "L360";
	private		string 	ANI_R360 		= "R360";
	private		string 	ANI_GAMEOVER 	= "Gameover";
	
	/// <summary>
	/// Guard that makes the setup block of GameOver run only once per life. Start resets it.
	/// </summary>
	private	bool		isGameOver = false;
	[System.NonSerialized]
	private Renderer[] 	rend;
	/// <summary>
	/// End time, in realtimeSinceStartup, of the current damage-sum window used by CollisionEnter.
	/// </summary>
	private	float 		damagetime = 0f;

	/// <summary>
	/// Acceleration at calibration time. Booster mode measures tilt relative to it.
	/// </summary>
	private	Vector3 	_GyroCorrection;
	private	Vector3 	_GyroMove;
	
	/// <summary>
	/// Reused by AmiCtl for the ray from the camera through the aim bar.
	/// </summary>
	private	Ray 		ray = new Ray();
	private	RaycastHit[] hit;
	/// <summary>
	/// Aim point chosen by AmiCtl. The local AutoCannon and Missile paths turn their projectiles
	/// toward it.
	/// </summary>
	private	Vector3 	_Target = Vector3.zero;

 	public PhotonView 	photonView;											//포톤뷰
 	/// <summary>
 	/// Minimap marker, created by CreatePlayerMark or in FixedUpdate and destroyed in OnDestroy.
 	/// </summary>
 	private GameObject 	mapMark;
   	/// <summary>
   	/// Static, so every instance in this process adds to one ReStartRedy tally.
   	/// </summary>
   	public static	int playerRestartAgreeyCnt = 0;
   					
 	/// <summary>
 	/// Flags checked by FixedUpdate before it offers an ad button. They are set outside this class.
 	/// </summary>
 	[System.NonSerialized]
	public bool 		isAdhp;
 	[System.NonSerialized]
	public bool 		isAdTime;
 	[System.NonSerialized]
	public bool 		isAdReload;
 	[System.NonSerialized]
	public bool 		isAdShild;
	/// <summary>
	/// Damage summed over the current one-second window. CollisionEnter maintains it and
	/// GetAddDamage returns it.
	/// </summary>
	private	int 		addDamage = 0;
	/// <summary>
	/// Spawn slot saved by SetPosRot and reused by Respone to pick the start point.
	/// </summary>
	private	int 		playerLoadingInx;

	public void InitUpgrade()
	{
	}
	private Animation 	animation;
	/// <summary>
	/// Latest pose received from the owner, which remote copies ease toward in Update. The position
	/// starts at (1, 1, 1) until the first packet arrives.
	/// </summary>
	private Vector3 	m_NetworkPosition 	= Vector3.one;
	private Quaternion 	m_NetworkRotation 	= Quaternion.identity;
	
	/// <summary>
	/// Countdown from the GameOver setup to the landing screen.
	/// </summary>
	private float 		gameOverTimer 		= 2.8f;
	/// <summary>
	/// Moves the plane without touching m_vRot, so the next Update still applies the same rotation.
	/// </summary>
	public void SetPos(Vector3 p)
	{
		transform.position = p;
	}
 	//캐릭터 생성될때  포톤 콜백
	void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		// Only logs in debug builds; the instantiation data is not read.
		if (Debug.isDebugBuild)
		{
            Debug.Log("OnPhotonInstantiate");
		}
	}

	/// <summary>
	/// The owner writes hp, then position, then rotation, and readers must take them back in the
	/// same order. On remote copies hp is replaced outright by the owner's value.
	/// </summary>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
	    {
	      stream.SendNext(this.hp);
	    }
	    else
	    {
	      this.hp = (int) stream.ReceiveNext();
	    }
		
		this.SerializeState(stream, info);
	}
	
	/// <summary>
	/// Received values are only targets. Update lerps toward them, and nothing is applied directly
	/// here.
	/// </summary>
	void SerializeState(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
		}
		else
		{
			m_NetworkPosition = (Vector3)stream.ReceiveNext();
			m_NetworkRotation = (Quaternion)stream.ReceiveNext();
		}
	}
	/// <summary>
	/// -1000 means the enemy layer has not been resolved yet. AmiCtl resolves it once, and keeps
	/// retrying while the fighter belongs to neither group 1 nor group 2.
	/// </summary>
	private	int		layer = -1000;
	/// <summary>
	/// Name given to every projectile this plane spawns. CollisionEnter skips damage when this
	/// plane's own object name equals it.
	/// </summary>
	private	string	bulletName = "A";
	
    /// <summary>
    /// Rebuilds the plane's state from the fighter table, and also runs again from Respone. Each
    /// value is the table base plus the research bonus, clamped to the table maximum. Fire rates
    /// are then turned into seconds per round.
    /// </summary>
    void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("AIRPLANE");
        rigidbody 				= gameObject.GetComponent<Rigidbody>();
        rend 					= gameObject.GetComponentsInChildren<Renderer>();
		
		bulletCost 				= 0;
		FireCost 				= 0;
		bombCost 				= 0;
		rocketCost 				= 0;
		flechCost 				= 0;
		
		// Chained assignment: both backups take the inspector duration before AvoidabilityTime is
		// cleared.
		btnAvoidabilityTimeBackup = AvoidabilityTimeBackup = AvoidabilityTime;
		AvoidabilityTime 		= 0;
		
											// 기관총
		gunDelayTimeCur 		= gunDelayTime = 1.0f / TableMgr.fighter[tableIndex].RateOfFire;
		
		// Base load plus research, clamped in the next line. For example, 100 + 30 with a maximum
		// of 120 gives 120.
		gunCntMax 				= TableMgr.fighter[tableIndex].BulletLoad + TableMgr.GetResearchInstituteData(tableIndex, TableMgr.eRESEARCH_TYPE.BULLET_LOAD);
		gunCntMax 				= gunCntMax <= TableMgr.fighter[tableIndex].MaxBulletLoad ? gunCntMax : TableMgr.fighter[tableIndex].MaxBulletLoad;
		gunCntCur 				= gunCntMax;
		
		gunDamage 				= TableMgr.fighter[tableIndex].BulletDPower + TableMgr.GetResearchInstituteData(tableIndex, TableMgr.eRESEARCH_TYPE.BULLET_POWER);
		gunDamage 				= gunDamage <= TableMgr.fighter[tableIndex].MaxBulletDPower ? gunDamage : TableMgr.fighter[tableIndex].MaxBulletDPower;
		gunPower 				= gunDamage;	
		
											// 로켓
		rocketLoad 				= TableMgr.fighter[tableIndex].RocketLoad + TableMgr.GetResearchInstituteData(tableIndex, TableMgr.eRESEARCH_TYPE.ROCKET_LOAD);
		rocketLoad 				= rocketLoad <= TableMgr.fighter[tableIndex].MaxRocketLoad ? rocketLoad : TableMgr.fighter[tableIndex].MaxRocketLoad;
		missileCnt 				= rocketLoad;
		
											// 폭탄
		bombLoad 				= TableMgr.fighter[tableIndex].BombLoad + TableMgr.GetResearchInstituteData(tableIndex, TableMgr.eRESEARCH_TYPE.BOMB_LOAD);
		bombLoad 				= bombLoad <= TableMgr.fighter[tableIndex].MaxBombLoad ? bombLoad : TableMgr.fighter[tableIndex].MaxBombLoad;
		bombCnt 				= bombLoad;		
		bombDamage 				= TableMgr.fighter[tableIndex].BombDPower + TableMgr.GetResearchInstituteData(tableIndex, TableMgr.eRESEARCH_TYPE.BOMB_POWER);
		bombDamage 				= bombDamage <= TableMgr.fighter[tableIndex].MaxBombDPower ? bombDamage : TableMgr.fighter[tableIndex].MaxBombDPower;
		bombPower 				= bombDamage;	

											// 대공포
 		autoCannonDelayTime 	= TableMgr.fighter[tableIndex].FireRateOfFire + TableMgr.GetResearchInstituteData(tableIndex, TableMgr.eRESEARCH_TYPE.FIRE_RATE);
		autoCannonDelayTime 	= autoCannonDelayTime > TableMgr.fighter[tableIndex].MaxFireRateOfFire ? TableMgr.fighter[tableIndex].MaxFireRateOfFire : autoCannonDelayTime;
		autoCannonDelayTimeCur 	= autoCannonDelayTime = 1.0f / autoCannonDelayTime;
		
 		autoCannonCntMax 		= TableMgr.fighter[tableIndex].FireLoad + TableMgr.GetResearchInstituteData(tableIndex, TableMgr.eRESEARCH_TYPE.FIRE_LOAD);
		autoCannonCntMax 		= autoCannonCntMax <= TableMgr.fighter[tableIndex].MaxFireLoad ? autoCannonCntMax : TableMgr.fighter[tableIndex].MaxFireLoad;
		autoCannonCntCur 		= autoCannonCntMax;
		
 		autoCannonDamage 		= TableMgr.fighter[tableIndex].FireDPower + TableMgr.GetResearchInstituteData(tableIndex, TableMgr.eRESEARCH_TYPE.FIRE_POWER);
		autoCannonDamage 		= autoCannonDamage <= TableMgr.fighter[tableIndex].MaxFireDPower ? autoCannonDamage : TableMgr.fighter[tableIndex].MaxFireDPower;
		autoCannonPower 		= autoCannonDamage;
		
		gesture.SetDelegateGesture(OnDelegateGestureEvent);
		animation		 		= GetComponent<Animation>();
		animation.CrossFade(ANI_IDLE);

		tHP 					= TableMgr.fighter[tableIndex].HP + TableMgr.GetResearchInstituteData(tableIndex, TableMgr.eRESEARCH_TYPE.HP);
		tHP 					= tHP <= TableMgr.fighter[tableIndex].MaxHp ? tHP : TableMgr.fighter[tableIndex].MaxHp;
		hp 						= tHP;
		// MoveSpeed adds a twelfth of the SPEED research value to TopSpeed and caps the sum.
		speed 					= MoveSpeed();
		TurnRate 				= TableMgr.fighter[tableIndex].TurnRate;
		
		gunCoolTime 			= TableMgr.fighter[tableIndex].BulletReloadTime;
		missileCoolTime 		= TableMgr.fighter[tableIndex].RocketCoolTime;
		bombCoolTime 			= TableMgr.fighter[tableIndex].BombCoolTime;
		// Research shortens the reload by a tenth of its value; a research value of 5 gives 0.5 s
		// less.
		autoCannonCoolTime		= TableMgr.fighter[tableIndex].FireReloadTime - TableMgr.GetResearchInstituteData(tableIndex, TableMgr.eRESEARCH_TYPE.FIRE_RELOAD) / 10.0f;
		isGameOver 				= false;
		// Hides the fire point object, which is also the parent of autoCannonEff01. Only the
		// dog-fight owner turns it back on below.
		GunAmiOnOff(false);
		
		dummyCoolTime			= TableMgr.fighter[tableIndex].FlechCoolTime;
		dummyCnt 				= TableMgr.fighter[tableIndex].FlechetteLoad;
		
		InitAcceleration();
		
		// Opens a one-second damage window at spawn, so hits in that first second are added to
		// addDamage.
		damagetime 				= Time.realtimeSinceStartup + 1.0f;
		InitBomb();
		
		// Spawns the table's cannon effect with gunEff01's local pose. SetParent with
		// worldPositionStays false keeps that pose relative to the fire point.
		autoCannonEff01 		= TagMgr.EffectMgr.Create(TableMgr.fighter[tableIndex].FireFireEffect, gunEff01.transform.localPosition, gunEff01.transform.localRotation); 
		autoCannonEff01.transform.SetParent(w1_plane_dy_fire01, false);
		autoCannonEff01.SetActive(false);
		
				
										// 포톤 뷰 
		photonView 				= gameObject.GetComponent<PhotonView>();		
		// In a dog fight only the owner registers as TagMgr.AirplaneCtl and shows its fire point.
		// Every copy resets its fire and trail points and its buttons.
		if (PhotonMgr.isDogFight)			// 도그 파이트
		{
			w1_plane_dy_fire01.localRotation = Quaternion.identity;
			w1_plane_dy_R_trail01.localRotation = Quaternion.identity;
			w1_plane_dy_L_trail01.localRotation = Quaternion.identity;
		 
			if (photonView.isMine)
			{
				TagMgr.AirplaneCtl = this;
				if (Debug.isDebugBuild)
				{			
					Debug.Log("+++++++ photonView Init ");
				}
				GunAmiOnOff(true);
			}
			else
			{
				GunAmiOnOff(false);
			}
			
			InitBtn();
		}
		else
		{
			// Outside dog fight this instance always becomes the globally referenced plane.
			TagMgr.AirplaneCtl = this;
		}
		
	}
	/// <summary>
	/// Clears every held-fire flag and stops the looping weapon and booster sounds. The manager
	/// null checks allow it to run before the UI exists.
	/// </summary>
	public void InitBtn()
	{
		isGun = false;
		if (TagMgr.BtnGun != null)
		{
        	TagMgr.BtnGun.SetGunAction(false);
        }
		isMissile = false;
		isBomb = false;
		isBoosterUp = false;
		
        isAutoCannon = false;
        
        if(TagMgr.SoundMgr != null)
        {
			TagMgr.SoundMgr.StopSoundGun();
        	TagMgr.SoundMgr.StopSoundAutoCannon();
        	TagMgr.SoundMgr.StopSoundBoosterUp();
        }
	}
	/// <summary>
	/// Each call adds one to the static tally. Once it reaches 2, whatever the player count that is
	/// only logged, the tally resets and the networked countdown starts.
	/// </summary>
	[PunRPC]
	public void ReStartRedy(int plaerLoadingInx)
	{
		playerRestartAgreeyCnt++;
		if (Debug.isDebugBuild)
		{	
			Debug.Log("playerRestartAgreeyCnt: " + playerRestartAgreeyCnt);
			Debug.Log("PhotonNetwork.playerList.Lengtht: " + PhotonNetwork.playerList.Length);
		}
		
		if (playerRestartAgreeyCnt >= 2)
        {
        	playerRestartAgreeyCnt = 0;	
        	TagMgr.PhotonMgr.CountDownStartNet();
        	
        }
	}
	/// <summary>
	/// Re-runs Start, so loads, HP, timers and effects return to their table values. It then hides
	/// the smoke, moves the plane to its saved spawn slot and resets the owner's buttons and
	/// camera. Setting isRespone again allows the next death sequence.
	/// </summary>
	[PunRPC]
	public void Respone()
	{
		Start();
		
		if (null != BWF_ef_cha01)
		{
			BWF_ef_cha01.SetActive(false);
		}
		if (null != BWF_ef_cha02)
		{
			BWF_ef_cha02.SetActive(false);
		}
		
	 	SetPosRot(TagMgr.GameMgr.startPointNet[playerLoadingInx], playerLoadingInx);
		if (photonView.isMine)
		{
		 	TagMgr.CameraCtl.SetPosRot(TagMgr.GameMgr.startPointNet[playerLoadingInx]);

	        TagMgr.BtnGun.GunReSet();
	        TagMgr.BtnBomb.BombReSet();
	        TagMgr.BtnMissile.MissileReSet();
	        TagMgr.BtnDummy.DummyReSet();

	        if (TagMgr.BtnAutoCannon != null)
	        {
	        	TagMgr.BtnAutoCannon.AutoCannonReSet();
	        }
		
			TagMgr.AirPlaneHP.HPReSet();
			TagMgr.CameraCtl.PlayAniStart(CameraCtl.ANI_DAMAGE);
		}
		animation.Stop();
		animation.Play(ANI_IDLE);
        isRespone = true;
	}

	public void CreatePlayerMark()
	{
        // The second argument tells the map whether this marker belongs to the local owner.
        mapMark = TagMgr.Map.CreatePlayerMark(gameObject.transform, photonView.isMine);
	}
  	
	/// <summary>
	/// Takes the current device tilt as neutral. m_fAccX uses the same scale as Update's pitch
	/// input, and SetRotX subtracts it, so holding the calibration pose gives zero pitch rate. Yaw
	/// has no baseline because m_fAccY is zero.
	/// </summary>
	public void InitAcceleration()
	{
		m_vRot 			= new Vector3(0, m_vRot.y, m_vRot.z);
		m_fAccX 		= (Input.acceleration.y) * (TurnRate * 2.5f);
		m_fAccY 		= 0;
		m_fAccZ 		= 0;
		_GyroCorrection = Input.acceleration;
	}
	
	/// <summary>
	/// For example, TopSpeed 30 with SPEED research 24 gives 30 + 2 = 32, which is then capped at
	/// MaxTopSpeed.
	/// </summary>
	public float MoveSpeed()
	{
		float a = TableMgr.fighter[tableIndex].TopSpeed + TableMgr.GetResearchInstituteData(tableIndex, TableMgr.eRESEARCH_TYPE.SPEED) / 12f;
		a = a > TableMgr.fighter[tableIndex].MaxTopSpeed ? TableMgr.fighter[tableIndex].MaxTopSpeed : a;
		return a;
	}  
  
	/// <summary>
	/// Adds to whatever time is left instead of replacing it, so a roll during invulnerability
	/// lengthens it. A small negative leftover from an expired period lowers the new total
	/// slightly.
	/// </summary>
	public void StartAvoidability()
	{
		isAvoidabilityTime = true;
		AvoidabilityTime = AvoidabilityTime + AvoidabilityTimeBackup;
	}

	/// <summary>
	/// Sets _shild_on_off to 1 or 0 on each child renderer's material. Renderer.material gives each
	/// renderer its own material instance.
	/// </summary>
	public void SetShild(bool s)
	{
		if (s == true)
		{
			for (int i = 0; i < rend.Length; i++)
			{
				rend[i].material.SetFloat("_shild_on_off", 1);
			}
		}
		else
		{
			for (int i = 0; i < rend.Length; i++)
			{
				rend[i].material.SetFloat("_shild_on_off", 0);
			}
		}
	}

	public void CreateAvoidabilityEffect()
	{
		SetShild(true);
	}
	
	/// <summary>
	/// Returns false whenever TagMgr.fighter is null; otherwise it compares the fighter's Group
	/// with the argument.
	/// </summary>
	public bool isGroup(int group)
	{
		if (TableMgr.fighter != null && group == TableMgr.fighter[tableIndex].Group)
		{
			return true;
		}
		
		return false;
	}
   
	/// <summary>
	/// flechCost is not part of this sum.
	/// </summary>
	public int GetCost()
	{
		return bulletCost + FireCost + bombCost + rocketCost;
	}
	
 	/// <summary>
 	/// Toggles the fire point object. Spawn positions are still read from its transform while it is
 	/// hidden.
 	/// </summary>
 	public void GunAmiOnOff(bool onoff)
 	{
     	w1_plane_dy_fire01.gameObject.SetActive(onoff);
 	}

 	public void BombAmiOnOff(bool onoff)
 	{
		if (bombBar != null)
  		{
           bombBar.SetActive(onoff);
 		}
 	}	
	
  	
    /// <summary>
    /// Removes the minimap marker. The owner also destroys the networked object and clears
    /// photonView so later code does not use it.
    /// </summary>
    public void OnDestroy()
    {
    	if (mapMark != null)
		{
    		DestroyObject(mapMark);
    	}
    	
    	if (photonView != null && photonView.isMine == true)
    	{
			// Destroy over network
			PhotonNetwork.Destroy(photonView);
			photonView = null;
    	}
    }
    
    /// <summary>
    /// Called every frame from Update while hp is at or below zero outside dog fight. Update
    /// returns before its isPause check, so the countdown keeps running after the pause set here.
    /// The first call plays the crash animation, pauses the game, hides the in-game UI and starts
    /// the timer.
    /// </summary>
    void GameOver()
    {
		if (isGameOver == false)
		{
			if (BWF_ef_cha01 != null)
			{
				DestroyObject(BWF_ef_cha01);
			}
			if (BWF_ef_cha02 != null)
			{
				DestroyObject(BWF_ef_cha02);
			}

			if (null == BWF_ef_cha07)
			{
				BWF_ef_cha07					= TagMgr.EffectMgr.Create(24, transform.position);
				BWF_ef_cha07.transform.parent 	= w1_plane_dy_smoke01;
				BWF_ef_cha07.transform.localRotation = Quaternion.identity;
				BWF_ef_cha07.transform.localPosition = Vector3.zero;
			}
			GetComponent<Animation>().Stop();
			GetComponent<Animation>().Play(ANI_GAMEOVER);
			TagMgr.CameraCtl.PlayAni(CameraCtl.ANI_GAMEOVER);
			
			isGameOver = true;
			TagMgr.GameMgr.isPause = true;
			TagMgr.GameUIMgr.npcHP.SetActive(false);
			TagMgr.GameUIMgr.inGame.SetActive(false);
			
			gameOverTimer = 2.8f;
		}
		
		gameOverTimer -= Time.deltaTime;
		
		// After 2.8 s the landing screen opens once. Landing.isComplete copies whether
		// inGame_touchMe is active. Setting the timer to -2 then keeps it out of this window.
		if (gameOverTimer <= 0.0f && gameOverTimer >= -1.0f)
		{
			if(TagMgr.GameUIMgr.inGame_touchMe.activeSelf == true)
			{
				TagMgr.GameUIMgr.isResult = true;
				Landing.isComplete = true;
				TagMgr.GameUIMgr.InGame_GoLanding();
			}
			else
			{
				TagMgr.GameUIMgr.isResult = true;
				Landing.isComplete = false;
				TagMgr.GameUIMgr.InGame_GoLanding();
			}
			
			gameOverTimer = -2.0f;
		}
    }
    
 	/// <summary>
 	/// Guard so that one death sequence triggers only one respawn. It is cleared when the respawn
 	/// is triggered and set again by Respone.
 	/// </summary>
 	private bool isRespone = true;
    /// <summary>
    /// A dead plane only runs its death handling and returns. Otherwise the owner, or any plane
    /// outside dog fight, reads input, fires, updates effects and limits, and moves. Remote
    /// dog-fight copies only interpolate. The minimap then updates every third frame.
    /// </summary>
    void Update()
    {
		// Hit Point --------------------------------
		if (hp <= 0)
		{					// DOG FIGHT		DESTROY
			if (PhotonMgr.isDogFight)
			{
				if (isRespone)
				{
					// Starts the crash clip once, and only the owner's camera plays the crash
					// animation.
					if (animation.IsPlaying(ANI_GAMEOVER) == false)
					{
						animation.Stop();
						animation.Play(ANI_GAMEOVER);
						if (photonView.isMine)
						{
							TagMgr.CameraCtl.PlayAni(CameraCtl.ANI_GAMEOVER);
						}
					}
	
					// At 90 % of the crash clip the respawn fires: directly when offline, by RPC
					// to all clients from the owner online. Other copies wait for that RPC.
					if (animation[ANI_GAMEOVER].normalizedTime >= 0.9f && isRespone)
					{
          				isRespone = false;
						if (PhotonNetwork.offlineMode)
						{
							Respone();	
						}
						else if (photonView.isMine)
						{
							photonView.RPC("Respone", PhotonTargets.All);
						}
					}
				}
			}
			else
			{
				GameOver();
			}
			
			return;
		}
		if (TagMgr.GameMgr.isPause == true) return;
			
		if (photonView.isMine || PhotonMgr.isDogFight == false)
		{
			// Mode 0 steers by tilt; mode 1 uses forward tilt as the booster button; mode 2 reads
			// nothing from tilt here.
			switch (TableMgr.virtualPAD)
			{
			case 0:				// PLAYER 	ROT
		        SetRotX( Input.acceleration.y * (TurnRate * 2.5f) );
		        SetRotY( (Input.acceleration.x * (TurnRate * 2f)) );
				break;
			case 1:				// BOOSTER
				// Change since calibration, scaled by deltaTime. At 60 fps (deltaTime about
				// 0.0167) the z change must reach about 0.09 to pass 0.0015 and press the booster.
				_GyroMove  = -Input.acceleration + _GyroCorrection;
				_GyroMove *= Time.deltaTime;		// Delta-time normalizes the speed on all devices
				if (_GyroMove.sqrMagnitude > 1)
				{
					_GyroMove.Normalize();			// Cap the speed of the CAM
				}
				
				if (_GyroMove.z >= 0.0015f)
				{
					TagMgr.GameUIMgr.InGame_BoosterUpPress();
				}
				else
				{
					TagMgr.GameUIMgr.InGame_BoosterUpRelease();
				}
				
				break;
			case 2:				// GYRO; 
				break;
			}
	        
			// Keys call SetRotY and SetRotX on top of tilt. In mode 0, SetRotX also subtracts the
			// tilt baseline from key input.
			if (Input.GetKey("left"))
			{
				SetRotY( -TurnRate );
			}
			else if (Input.GetKey("right"))
			{
				SetRotY( TurnRate );
			}

			if (Input.GetKey("up"))
			{
				SetRotX(-TurnRate);
			}
			else if (Input.GetKey("down"))
			{
				SetRotX(TurnRate);
			}
			
			// Both countdowns fall every frame, so after an idle spell the next shot fires at
			// once.
			gunDelayTimeCur -= Time.deltaTime;
	        autoCannonDelayTimeCur -= Time.deltaTime;
 			
 			
			// The owner spawns only when the countdown has expired, through GunNet: called
			// directly offline, by RPC online. The else branch runs only outside dog fight and
			// calls Gun, which checks the countdown itself.
			if (isGun && TagMgr.BtnGun.isReay())
	        {
	            if(gunCntCur > 0)
	            {
					if (photonView.isMine)					// 2015.03.31. 기관총 액션
					{
						if (gunDelayTimeCur < 0)
						{
							if (PhotonNetwork.offlineMode)
							{
            					GunNet(w1_plane_dy_fire01.position, CreateGunRotation(), gunPower, TableMgr.fighter[tableIndex].GunBulletEffect);
 							}
							else
							{	
								photonView.RPC("GunNet", PhotonTargets.All, w1_plane_dy_fire01.position, CreateGunRotation(), gunPower, TableMgr.fighter[tableIndex].GunBulletEffect);
								
							}
						}
					}
					else
					{
						Gun();
					}
	            	// The muzzle effect and sound stay on every frame while firing with ammo,
	            	// including between rounds.
	            	gunEff01.SetActive(true);
					TagMgr.SoundMgr.PlaySoundGun(TableMgr.fighter[tableIndex].GunFireSound);
	            }
	        }
	        else
	        {
	            gunEff01.SetActive(false);
				TagMgr.SoundMgr.StopSoundGun();
	        }
	        
	        // Same flow as the gun, using the cannon counters and BtnAutoCannon.
	        if (isAutoCannon && TagMgr.BtnAutoCannon.isReay())
	        {
	            if (autoCannonCntCur > 0 )
	            {
					if (photonView.isMine)
					{
						if (autoCannonDelayTimeCur < 0)
						{
							if (PhotonNetwork.offlineMode)
							{
								AutoCannonNet(w1_plane_dy_fire01.position, CreateAutoCannonRotation(), autoCannonPower, TableMgr.fighter[tableIndex].FireBulletEffect);
							}
							else
							{
								photonView.RPC("AutoCannonNet", PhotonTargets.All, w1_plane_dy_fire01.position, CreateAutoCannonRotation(), autoCannonPower, TableMgr.fighter[tableIndex].FireBulletEffect);
							}
						}
					}
					else
					{
						AutoCannon();
					}		 		
					autoCannonEff01.SetActive(true);
					TagMgr.SoundMgr.PlaySoundAutoCannon(TableMgr.fighter[tableIndex].FireFireSound);
				}
	        }
	        else
	        {				
	            autoCannonEff01.SetActive(false);
				TagMgr.SoundMgr.StopSoundAutoCannon();
	        }
	        
	        if (Input.GetKeyDown(KeyCode.Alpha4))
	        {
	            isBoosterUp = true;
	        }
	        
	        if (Input.GetKeyUp(KeyCode.Alpha4))
	        {
	            isBoosterUp = false;
	        }
	        
	        if (isBoosterUp)
	        {
	            TagMgr.SoundMgr.PlaySoundBoosterUp();
	            TagMgr.CameraCtl.accelEffect.SetActive(true);
	        }
	        else
	        {
	            TagMgr.SoundMgr.StopSoundBoosterUp();
	            TagMgr.CameraCtl.accelEffect.SetActive(false);

	        }
	
	        // Key 2 sets the missile flag while held. Launches then repeat whenever the button
	        // comes off the cooldown that each launch sets.
	        if (Input.GetKeyDown(KeyCode.Alpha2))
	        {
	            isMissile = true;
	        }
	        
	        if (Input.GetKeyUp(KeyCode.Alpha2))
	        {
	            isMissile = false;
	        }
	
	        if (isMissile)
	        {
				if (photonView.isMine)
				{
					if (TagMgr.BtnMissile.isReay() && missileCnt > 0)
		        	{
		            	Vector3 wing_pos;
		            	Quaternion wing_rot;
		            
		           		// Alternates wings as the count drops: for example, 50 fires right, 49
		           		// left, 48 right.
		           		if (missileCnt % 2 == 0)
		            	{
		            		wing_pos = w1_plane_dy_R_trail01.position;
		            		wing_rot = w1_plane_dy_R_trail01.rotation;
		            	}
		            	else
		            	{
		            		wing_pos = w1_plane_dy_L_trail01.position;
		            		wing_rot = w1_plane_dy_L_trail01.rotation;
		            	}
		            
						if (PhotonNetwork.offlineMode)
						{
		            		// The research bonus is looked up with the registered plane's
		            		// tableIndex. The power is sent uncapped and MissileNet caps it
		            		// against MaxRocketDPower.
		            		MissileNet(wing_pos, wing_rot, TableMgr.fighter[tableIndex].RocketDPower + TableMgr.GetResearchInstituteData(TagMgr.AirplaneCtl.tableIndex, TableMgr.eRESEARCH_TYPE.ROCKET_POWER), TableMgr.fighter[tableIndex].RocketRange,
		            					RocketDRadius(), TableMgr.fighter[tableIndex].RoketBulletEffect);
						}
						else
						{
							photonView.RPC("MissileNet", PhotonTargets.All, wing_pos, wing_rot, TableMgr.fighter[tableIndex].RocketDPower + TableMgr.GetResearchInstituteData(TagMgr.AirplaneCtl.tableIndex, TableMgr.eRESEARCH_TYPE.ROCKET_POWER), TableMgr.fighter[tableIndex].RocketRange,
		            					RocketDRadius(), TableMgr.fighter[tableIndex].RoketBulletEffect);
						}
					}
				}
				else
				{
					Missile();
				}
	    	}
	
	        // Pressing key 3 shows the bomb aim, and releasing it drops a bomb through the local
	        // Bomb path.
	        if (Input.GetKeyDown(KeyCode.Alpha3))
	        {
	            InitBomb();
	        }
	        
	        if (Input.GetKeyUp(KeyCode.Alpha3))
	        {
	            Bomb();
	        }
	        
			if(isBomb)
			{
				UpdateBombAmi();
			}
			
			
			// Counts invulnerability down. Once it goes below zero the flag clears, the effect
			// object hides and the shield material turns off; the negative remainder is left as it
			// is.
			if (isAvoidabilityTime == true)
			{
				AvoidabilityTime -= Time.deltaTime;
				if (AvoidabilityTime < 0)
				{
					isAvoidabilityTime = false;
					if (null != AvoidabilityEffObj)
					{
						AvoidabilityEffObj.SetActive(false);
					}
					
					SetShild(false);
				}
				
				if (Debug.isDebugBuild)
				{
					Debug.Log("무적상태이다.");
				}
			}
				
			if (hideWall != null && hideWall.activeInHierarchy == true && 40 < Vector3.Distance(transform.position, hideWall.transform.position))
			{
				hideWall.SetActive(false);
			}
			
			// Smoke thresholds come from Global.GetPercentToValue applied to tHP. When both
			// conditions hold, the second block runs last and hides the first effect, so only the
			// heavier smoke shows.
			if (hp <= Global.GetPercentToValue(tHP, 50))
			{
				if (null == BWF_ef_cha01)
				{
					BWF_ef_cha01					= TagMgr.EffectMgr.CreateDontDelete(14, transform.position);
					BWF_ef_cha01.transform.parent 	= w1_plane_dy_smoke01;
					BWF_ef_cha01.transform.localRotation = Quaternion.identity;
					BWF_ef_cha01.transform.localPosition = Vector3.zero;
				}
				BWF_ef_cha01.SetActive(true);
			}
			else
			if (null != BWF_ef_cha01)
			{
				BWF_ef_cha01.SetActive(false);
			}
			
			if (hp <= Global.GetPercentToValue(tHP, 20))
			{
				if (null == BWF_ef_cha02)
				{
					BWF_ef_cha02					= TagMgr.EffectMgr.CreateDontDelete(15, transform.position);
					BWF_ef_cha02.transform.parent 	= w1_plane_dy_smoke02;	
					BWF_ef_cha02.transform.localRotation = Quaternion.identity;
					BWF_ef_cha02.transform.localPosition = Vector3.zero;
				}
				BWF_ef_cha02.SetActive(true);
				
				if (null != BWF_ef_cha01)
				{
					BWF_ef_cha01.SetActive(false);
				}
			}
			else
			if (null != BWF_ef_cha02)
			{
				BWF_ef_cha02.SetActive(false);
			}
			
			// Ground height under the plane, or 0 when the ray finds no ground.
			float _h = GetHeigth();
			
			// Below the floor the plane eases back to clearance. Pitch is eased to level only when
			// m_vRot.x is zero or positive, so a climb is left alone. All control surfaces snap to
			// neutral.
			if (transform.position.y <= (_h + m_fMinLength))
			{
				if (m_vRot.x >= 0)
				{
					m_vRot.x = Mathf.Lerp(m_vRot.x, 0, Time.deltaTime * 4.8f);
				}
				
				transform.position = Vector3.Lerp(
						transform.position
						, new Vector3(transform.position.x, _h + m_fMinLength, transform.position.z), Time.deltaTime * 4.8f);
		
				
				w1_front_L_wing00.localRotation = Quaternion.identity;
				w1_front_L_wing01.localRotation = Quaternion.identity;
				if (w1_front_L_wing02 != null)
				{
					w1_front_L_wing02.localRotation = Quaternion.identity;
				}
				w1_front_R_wing00.localRotation = Quaternion.identity;
				w1_front_R_wing01.localRotation = Quaternion.identity;
				if (w1_front_R_wing02 != null)
				{
					w1_front_R_wing02.localRotation = Quaternion.identity;
				}
				w1_tail_L_wing00.localRotation = Quaternion.identity;
				w1_tail_R_wing00.localRotation = Quaternion.identity;
			}
			
			// At the ceiling, pitch eases toward level whatever its sign, and the plane eases back
			// to m_fMaxLength.
			if (transform.position.y >= m_fMaxLength)
			{
		
				m_vRot.x = Mathf.Lerp(m_vRot.x, 0, Time.deltaTime * 4.8f);
				transform.position = Vector3.Lerp(
						transform.position
						, new Vector3(transform.position.x, m_fMaxLength, transform.position.z), Time.deltaTime * 4.8f);
				w1_front_L_wing00.localRotation = Quaternion.identity;
				w1_front_L_wing01.localRotation = Quaternion.identity;
				if (w1_front_L_wing02 != null)
				{
					w1_front_L_wing02.localRotation = Quaternion.identity;
				}

				w1_front_R_wing00.localRotation = Quaternion.identity;
				w1_front_R_wing01.localRotation = Quaternion.identity;
				if (w1_front_R_wing02 != null)
				{
					w1_front_R_wing02.localRotation = Quaternion.identity;
				}

				w1_tail_L_wing00.localRotation = Quaternion.identity;
				w1_tail_R_wing00.localRotation = Quaternion.identity;
			}
				
			// Translation comes before the rotation is written, so this frame moves along last
			// frame's heading.
			transform.Translate(Vector3.forward * Time.deltaTime * speed);
	        transform.rotation = Quaternion.Euler(m_vRot);
 		}
 		else
 		{
			// Remote copies close the gap to the received pose at a rate of 5 × deltaTime per
			// frame.
			transform.position = Vector3.Lerp(transform.position, m_NetworkPosition, Time.deltaTime * 5);
			transform.rotation = Quaternion.Lerp(transform.rotation, m_NetworkRotation, Time.deltaTime * 5);
				
 		}

 		if(mapMark != null)
 		{ 		// 프레임 3 공용
 			if (Time.frameCount % 3 == 0)
 			{
				TagMgr.Map.UpdatePlayerPos(mapMark, transform, photonView.isMine);
			} 			
 		}
 	}
 
 	/// <summary>
 	/// Skipped while paused. In dog fight it makes the map marker if needed and refreshes scores
 	/// every third frame. Outside dog fight it may offer one ad button, runs AmiCtl every third
 	/// frame, and always clears the rigidbody's velocity.
 	/// </summary>
 	public void FixedUpdate()
    {
		if (TagMgr.GameMgr.isPause == true) return;
		 		// DOG FIGHT
		if (PhotonMgr.isDogFight)
		{
	    	if(mapMark == null)
	    	{
	        	mapMark = TagMgr.Map.CreatePlayerMark(transform, photonView.isMine);
	    	}
	    	
	    	if (Time.frameCount % 3 == 0)	// 프레임 3에 한번씩 score Update
			{
			    // Loops up to the room's player cap but reads only existing entries. The player
			    // whose nickname matches the registered plane's owner shows as blue, and each
			    // other score overwrites red, so the last one read wins.
			    for(int i=0; i<PhotonNetwork.room.MaxPlayers; ++i)
			    {
			    	if (i < PhotonNetwork.playerList.Length)
			    	{
						if (PhotonNetwork.playerList[i].NickName.Equals(TagMgr.AirplaneCtl.photonView.owner.NickName) == true)
						{
			            	TagMgr.MissionTimer.SetScoreBlue(PhotonNetwork.playerList[i].GetScore());		// 자신의 점수는 블루
						}
						else
						{
			            	TagMgr.MissionTimer.SetScoreRed(PhotonNetwork.playerList[i].GetScore());			// 다른 플레이어 점수는 레드
						}
			    	}
			    }
			}
		}

    	// 응급처치 HP
		if (GameUIMgr.addItemConsumableInofIdx == -1 && PhotonMgr.isDogFight == false)
		{
			if (isAdhp == false && TagMgr.AirplaneCtl.hp <= Global.GetPercentToValue(tHP, 20) )
			{
				TagMgr.GameUIMgr.CreateAdButton(ObjectLoad.ID.PLAYER_ADCALL);
			}
			else if (TagMgr.MissionClear.Protect_OnOff == false && isAdTime == false && TagMgr.SpotCtl.LimitedTime <= 30.0f)
			{
				if (0.0f < TagMgr.SpotCtl.LimitedTime)
				{
					TagMgr.GameUIMgr.CreateAdButton(ObjectLoad.ID.PLAYER_SHIELD);
				}
			}
			else if (isAdReload == false && (TagMgr.AirplaneCtl.missileCnt <= 0 || TagMgr.AirplaneCtl.bombCnt <= 0) )
			{
				TagMgr.GameUIMgr.CreateAdButton(ObjectLoad.ID.PLAYER_RELOAD);
			}
		}
		
		// frameCount is per rendered frame, so on a qualifying frame this runs as many times as
		// FixedUpdate does, possibly zero.
		if (Time.frameCount % 3 == 0)
		{
			AmiCtl();
		}
    	
		// Zeroes physics velocity so collisions leave no drift; all motion comes from the
		// transform writes in Update.
		rigidbody.velocity = Vector3.zero;
    }
	
	/// <summary>
	/// Projects the aim bar to the screen and casts back along that camera ray. The first hit that
	/// is neither a plane nor a bullet becomes _Target. An enemy-layer hit within 1000 units of the
	/// camera overrides it and turns the aim colour on. RaycastAll returns hits in no guaranteed
	/// order, so "first" means array order.
	/// </summary>
	private void AmiCtl()
	{
		if (TagMgr.CameraCtl.planeCamera == null) return;
		
		Transform aim	= TagMgr.AimbarCtl.transform;
		Vector3 screen 	= TagMgr.CameraCtl.planeCamera.WorldToScreenPoint(aim.position);		
		ray 			= TagMgr.CameraCtl.planeCamera.ScreenPointToRay(screen);
		hit 			= Physics.RaycastAll(ray, float.PositiveInfinity);
		
		bool check		= false;
		_Target			= aim.position;
		for (int i = 0; i < hit.Length; i++)
		{
			if (hit[i].transform.tag != "AirplaneCtl" && hit[i].transform.tag != "BulletCtl")
			{
				_Target = hit[i].point;
				break;
			}
		}
		
	
		// Group 1 aims at the GROUP_2 layer and group 2 at GROUP_1.
		if (layer == -1000)
		{
			if (isGroup(1) == true)
			{
				layer	= LayerMask.NameToLayer("GROUP_2");
			}
			else
			if (isGroup(2) == true)
			{
				layer	= LayerMask.NameToLayer("GROUP_1");
			}			
		}
		
		for (int i = 0; i < hit.Length; ++i)
		{
			if (hit[i].transform.gameObject.layer == layer && Vector3.Distance(hit[i].transform.position, TagMgr.CameraCtl.planeCamera.transform.position) <= 1000)
			{
				check		= true;
				_Target	= hit[i].point;
				break;
			}
		}

		TagMgr.AimbarCtl.SetAimColor(check);
	}

	/// <summary>
	/// Other clients' copy of a hit that the owner already applied in CollisionNet. It lowers hp
	/// and adds the hit effect, with no invulnerability check and no HP bar update.
	/// </summary>
	[PunRPC]
	public void PlayerDamageNet(int HP)
	{
		if (photonView == null)
		{
			return;
		}
		
 		hp -= HP;
		GameObject o = TagMgr.EffectMgr.Create(17, w1_plane_dy_smoke01.transform.position);
		if (o != null)
		{
			o.transform.parent = w1_plane_dy_smoke01.transform;
		}
	}

	/// <summary>
	/// Skipped once dead or while invulnerable. Otherwise it lowers hp, credits the shooter's owner
	/// according to the bullet's table index, adds a 100-point kill bonus when hp reaches zero, and
	/// sends the same damage to the other clients.
	/// </summary>
	public void CollisionNet(BulletCtl bulletCtl)
	{
		if (hp <= 0)
		{
			return;
		}
		
		if (isAvoidabilityTime == false)
		{
			int subHp = bulletCtl.subHp;
			hp -= subHp;
			TagMgr.AirPlaneHP.SetBar(hp, tHP);
			
			Debug.Log("BULLET TYPE : " + bulletCtl.tableIndex);
			// Bullet indices 001 and 002 give no score; the others give 10, 100, 200 or 150 to
			// both score and damage.
			switch ((BulletCtl.TABLEINDEX)bulletCtl.tableIndex)
			{
			case BulletCtl.TABLEINDEX.BULLET_000:
				bulletCtl.AirplaneCtl.photonView.owner.AddScore(10);
				bulletCtl.AirplaneCtl.photonView.owner.AddDamage(10);
				break;
			case BulletCtl.TABLEINDEX.BULLET_001:
				break;
			case BulletCtl.TABLEINDEX.BULLET_002:
				break;
			case BulletCtl.TABLEINDEX.BULLET_003:
				bulletCtl.AirplaneCtl.photonView.owner.AddScore(100);
				bulletCtl.AirplaneCtl.photonView.owner.AddDamage(100);
				break;
			case BulletCtl.TABLEINDEX.BULLET_004:
				bulletCtl.AirplaneCtl.photonView.owner.AddScore(200);
				bulletCtl.AirplaneCtl.photonView.owner.AddDamage(200);
				break;
			case BulletCtl.TABLEINDEX.BULLET_005:
				bulletCtl.AirplaneCtl.photonView.owner.AddScore(150);
				bulletCtl.AirplaneCtl.photonView.owner.AddDamage(150);
				break;
			}
			
			if (hp <= 0)
			{
				bulletCtl.AirplaneCtl.photonView.owner.AddScore(100);
				bulletCtl.AirplaneCtl.photonView.owner.AddShoot(100);
				TagMgr.SoundMgr.PlaySoundEff(57);
				TagMgr.SoundMgr.Vibrate();
				TagMgr.CameraCtl.PlayAni(CameraCtl.ANI_DAMAGE3);
			}
			else
			{
				GameObject o = TagMgr.EffectMgr.Create(17, w1_plane_dy_smoke01.transform.position);
				if (o != null)
				{
					o.transform.parent = w1_plane_dy_smoke01.transform;
				}

				TagMgr.SoundMgr.PlaySoundEff(57);
				TagMgr.SoundMgr.Vibrate();
				TagMgr.CameraCtl.PlayAni(CameraCtl.ANI_DAMAGE);
			}

			if (PhotonNetwork.offlineMode == false)
			{
				photonView.RPC("PlayerDamageNet", PhotonTargets.Others, subHp);
			}
		}
	}
	
	/// <summary>
	/// In dog fight nothing happens here, because damage arrives through CollisionNet. Otherwise a
	/// bullet hit lowers hp, updates addDamage and plays a camera shake.
	/// </summary>
	protected void CollisionEnter(string name, GameObject o)
	{
		if (PhotonMgr.isDogFight == true)
		{
		}
		else
		if (TagMgr.isBullet(name) == true)
		{
			if (isAvoidabilityTime == false && bulletName != gameObject.name)
			{
				BulletCtl 	bulletCtl 	= o.GetComponent<BulletCtl>();
				// Hits before damagetime are added to the sum. A later hit opens a new one-second
				// window. For example, 10 at t = 5 with an expired window opens a window to t = 6
				// with a sum of 10; 15 at t = 5.5 brings the sum to 25; a hit at t = 6.2 starts
				// over.
				if (damagetime >= Time.realtimeSinceStartup)
				{
					addDamage += bulletCtl.subHp;
				}
				else
				{
					damagetime = Time.realtimeSinceStartup + 1.0f;
					addDamage = bulletCtl.subHp;
				}
				
				hp -= bulletCtl.subHp;
				TagMgr.AirPlaneHP.SetBar(hp, tHP);
				
				if (hp <= 0)
				{
				}
				else
				{
					GameObject _o = TagMgr.EffectMgr.Create(17, w1_plane_dy_smoke01.transform.position);
					_o.transform.parent = w1_plane_dy_smoke01.transform;
				}
				
				// Range(0, 100) gives 0–99: 90 % play the light shake, 90–94 (5 %) the second, and
				// 95–99 (5 %) the third.
				int tVal = UnityEngine.Random.Range(0, 100);
				if (tVal < 90)
				{			
					TagMgr.CameraCtl.PlayAni(CameraCtl.ANI_DAMAGE);
				}
				else
				if (tVal < 95)
				{
					TagMgr.CameraCtl.PlayAni(CameraCtl.ANI_DAMAGE2);
				}
				else
				{
					TagMgr.CameraCtl.PlayAni(CameraCtl.ANI_DAMAGE3);
				}
			}
		}
	}

	public int GetAddDamage()
	{
		return addDamage;
	}

	protected void OnTriggerEnter(Collider other) 
	{
		// Trigger and solid contacts share the same handling, keyed by the other object's tag.
		CollisionEnter(other.transform.tag, other.transform.gameObject);
	}

	protected void OnCollisionEnter(Collision other) 
	{
		CollisionEnter(other.transform.tag, other.transform.gameObject);
	}
	
	/// <summary>
	/// While touching a fence, the plane creates the effect on first use, eases it toward one unit
	/// ahead of the plane, matches the fence's rotation and keeps it active. Update hides it again
	/// past 40 units.
	/// </summary>
	protected void CollisionStay(string name, GameObject o)
	{
		if (TagMgr.isFence(name) == true)
		{
			if (hideWall == null)
			{
				hideWall = TagMgr.EffectMgr.CreateDontDelete(20, transform.position + transform.forward);
			}
			hideWall.transform.position = Vector3.Lerp(hideWall.transform.position, transform.position + transform.forward, Time.deltaTime * 2.0f);
			hideWall.transform.rotation = o.transform.rotation;
			
			if (hideWall.activeSelf == false)
			{
				hideWall.SetActive(true);
			}

		}
	}

	// 지형물 충동 체크
	protected void OnTriggerStay(Collider other) 
	{
		// Called every physics step while overlapping, so the effect keeps following the plane
		// along the fence.
		CollisionStay(other.transform.tag, other.transform.gameObject);
	}

	protected void OnCollisionStay(Collision other) 
	{
		CollisionStay(other.transform.tag, other.transform.gameObject);
	}
	
 	/// <summary>
 	/// Does nothing when no bombs are left. Otherwise it creates the aim marker if needed, sets
 	/// isBomb and shows the marker.
 	/// </summary>
 	public void InitBomb()
	{
		if (bombCnt > 0)
		{
			if (null == bombBar)
			{
				bombBar = TagMgr.EtcMgr.Create(1);
			}
			
			isBomb = true;
			BombAmiOnOff(true);
		}
	}
	/// <summary>
	/// Ignored once dead. Animation is fetched again if null, because Start assigns it. The chosen
	/// roll plays at once, and Idle is queued to follow when the others finish.
	/// </summary>
	public void OnDelegateGestureEvent(int iType)
	{
		if (hp <= 0)
		{
			return;
		}
		
		if (animation == null)
		{
			animation		 		= GetComponent<Animation>();
		}
		
		switch((enGesture)iType)
	    {
        case enGesture.enGesture_LEFT_LINE:
            animation.CrossFade(ANI_L30, 0);
            break;
        case enGesture.enGesture_RIGHT_LINE:
            animation.CrossFade(ANI_R30, 0);
            break;
        case enGesture.enGesture_LEFT_ANGLE:
            animation.CrossFade(ANI_L360, 0);
            break;
        case enGesture.enGesture_RIGHT_ANGLE:
            animation.CrossFade(ANI_R360, 0);
            break;
	    }

		animation.CrossFadeQueued(ANI_IDLE, 0.0f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
	}
	/// <summary>
	/// Adds fX × deltaTime to the pitch and clamps it to ±89. The control surfaces follow the pitch
	/// clamped to ±25 and return to neutral at the ±89 limits, with the tail deflected the opposite
	/// way. For example, a pitch of 40 gives surfaces at 25 and the tail at -25.
	/// </summary>
	public void SetRotX(float fX)						// 기수와 꼬리를 회전시키는 방법은 키보드와 부드럽게 에니메이션을 실시한다.
	{
		float x;
		
		switch (TableMgr.virtualPAD)
		{
		case 0:				// PLAYER 	ROT
			// The two lines reduce to fX - m_fAccX, the input minus the calibrated baseline.
			fX = -1.0f * fX - m_fAccX * -1; 	// 감도 * (실제 기본값) - (조정을 위한 값)		// 감도 * 입력 - (실제 기본값) - (조정을 위한 값)
			fX = fX * -1.0f;
			break;
		case 1:				// BOOSTER
			break;
		case 2:				// GYRO; 
			break;
		}

		m_vRot.x += Time.deltaTime * fX;							// 감도 * 입력
		if (m_vRot.x > 89.0f)	m_vRot.x = 89; 	// 기수를 상하로 최대의 회전각은 89도가 한계이다. +-89도를 보정한다.
		if (m_vRot.x < -89.0f)	m_vRot.x = -89; // 기수를 상하로 최대의 회전각은 89도가 한계이다. +-89도를 보정한다.

		x = m_vRot.x;
		if (m_vRot.x > 25.0f)	x = 25.0f;
		if (m_vRot.x < -25.0f)	x = -25.0f;
		
		if (m_vRot.x >= 89.0f)	x = 0.0f;
		if (m_vRot.x <= -89.0f)	x = 0.0f;
		
		w1_front_L_wing00.localRotation = Quaternion.Euler(x, 0, 0);
		w1_front_L_wing01.localRotation = Quaternion.Euler(x, 0, 0);
		if (w1_front_L_wing02 != null)
		{
			w1_front_L_wing02.localRotation = Quaternion.Euler(x, 0, 0);
		}

		w1_front_R_wing00.localRotation = Quaternion.Euler(x, 0, 0);
		w1_front_R_wing01.localRotation = Quaternion.Euler(x, 0, 0);
		if (w1_front_R_wing02 != null)
		{
			w1_front_R_wing02.localRotation = Quaternion.Euler(x, 0, 0);
		}
		
		w1_tail_L_wing00.localRotation = Quaternion.Euler(x*-1, 0, 0);
		w1_tail_R_wing00.localRotation = Quaternion.Euler(x*-1, 0, 0);
	}
	
	/// <summary>
	/// Tilt baselines set by InitAcceleration. Only m_fAccX is ever non-zero.
	/// </summary>
	private	float 	m_fAccX;
	private float 	m_fAccY;
	private	float 	m_fAccZ;

	/// <summary>
	/// Integrates yaw and eases the roll in m_vRot.z with a dead zone of ±3. In mode 0 the roll
	/// eases toward the negated input. In modes 1 and 2 it eases toward the small input itself, or
	/// toward ±40 outside the dead zone (negative input gives +40). The ±25 clamp after the switch
	/// stops that ±40 at 25. The tail rudder copies the roll.
	/// </summary>
	public void SetRotY(float fY)
	{
   		float t = fY;
		switch (TableMgr.virtualPAD)
		{
		case 0:				// PLAYER 	ROT
			// Writes a diagnostic string to FPS.str on every mode-0 call.
			FPS.str = "ACX: " + Input.acceleration.x  + " ACY: " + Input.acceleration.y + " ACZ: " + Input.acceleration.x + "\nm_fAccY: " + m_fAccY + " fY: " + fY;
		
			fY = (fY - m_fAccY); 	// 감도 * (실제 기본값) - (조정을 위한 값)	// 감도 * 입력 - (실제 기본값) - (조정을 위한 값)
	        m_vRot.y += Time.deltaTime * fY;
			
			if (fY <= 3 && fY >= -3)
			{
				isLeftRight	= false;
				m_vRot.z = Mathf.Lerp(m_vRot.z, 0, Time.deltaTime * 4.8f);
			}
			else
			{
				isLeftRight	= true;
				m_vRot.z = Mathf.Lerp(m_vRot.z, t * -1, Time.deltaTime * 4.8f);
			}
			break;
		case 1:				// BOOSTER
		case 2:				// GYRO; 
	        m_vRot.y += Time.deltaTime * fY;
			
			if (fY <= 3 && fY >= -3)
			{
				isLeftRight	= false;
				m_vRot.z = Mathf.Lerp(m_vRot.z, t, Time.deltaTime * 4.8f);
			}
			else if (fY < 0)
			{
				isLeftRight	= true;
				m_vRot.z = Mathf.Lerp(m_vRot.z, 40, Time.deltaTime * 4.8f);
			}
			else if (fY > 0)
			{
				isLeftRight	= true;
				m_vRot.z = Mathf.Lerp(m_vRot.z, -40, Time.deltaTime * 4.8f);
			}
			break;
		}

        if (m_vRot.z > 25.0f) m_vRot.z = 25;
        if (m_vRot.z < -25.0f) m_vRot.z = -25;
        w1_tail_center.localRotation = Quaternion.Euler(0, m_vRot.z, 0);
	}
	
 
	/// <summary>
	/// Keeps only the spawn transform's yaw, levelling pitch and roll. A null spawn point logs and
	/// returns without saving loadIdx.
	/// </summary>
	public void SetPosRot(Transform t, int loadIdx = 0)
	{
		if (t == null)
		{
			Debug.Log("플레이어 포지션 없다");
			return;
		}
		
      	m_vRot 		= Global.FromQ2(t.rotation);
      	m_vRot.x    = 0; 
      	m_vRot.z    = 0;

		transform.rotation 	= Quaternion.Euler(m_vRot);
      	transform.position 	= t.position;
		playerLoadingInx = loadIdx;
	}
	
	/// <summary>
	/// Last terrain point found by GetHeigth.
	/// </summary>
	Vector3 DownPos = new Vector3();
	public Vector3 GetDownPos()
	{
		return DownPos;
	}
    
   	/// <summary>
   	/// Casts from m_fMinLength above the plane down to m_fMaxLength below it. A terrain hit sets
   	/// DownPos and a ground hit sets the returned height; the loop stops once both are found. Among
   	/// several ground hits, the last one read before that wins.
   	/// </summary>
   	float GetHeigth()
	{
		float h = 0;
		RaycastHit[] hit = Physics.RaycastAll(transform.position - Vector3.down * m_fMinLength, Vector3.down, m_fMaxLength + m_fMinLength);
		bool check = false, check2 = false;
		for (int i = 0; i < hit.Length; ++i)
		{
			if (TagMgr.isTerrain((hit[i].transform.gameObject).tag))
			{
				DownPos = hit[i].point;
				check2 = true;
			}
			if (TagMgr.isGround((hit[i].transform.gameObject).tag))
			{
				h = hit[i].point.y;
				check = true;
			}
			if (check == true && check2 == true)
			{
				break;
			}
		}
		return h;
	}
	/// <summary>
	/// Casts 5 units ahead from one unit behind the plane. The first fence hit eases the yaw toward
	/// the fence's yaw.
	/// </summary>
	private void isFrward()
	{
		RaycastHit[] hit = Physics.RaycastAll(transform.position - transform.forward, transform.forward, 5f);
 
		for (int i = 0; i < hit.Length; ++i)
		{
			if (TagMgr.isFence((hit[i].transform.gameObject).tag))
			{
 				m_vRot.y = Mathf.Lerp(m_vRot.y, Global.FromQ2(hit[i].transform.rotation).y, Time.deltaTime * 4.8f);
				break;
			}
		}
	}

	/// <summary>
	/// Casts down from a point bombAimForward ahead of the fire point and m_fMinLength above it.
	/// The marker goes 3 units above the first terrain hit. With no terrain hit the marker stays
	/// where it was, and its position is returned either way.
	/// </summary>
	Vector3 UpdateBombAmi()
	{
		RaycastHit[] hit = Physics.RaycastAll(
												w1_plane_dy_fire01.position + w1_plane_dy_fire01.forward * bombAimForward - Vector3.down * m_fMinLength	// 폭탄 시작지점은 radar 앞 bombAimForward에서 위로 20만큼위에서 시작;
												, Vector3.down, m_fMaxLength + m_fMinLength
												);
		for (int i = 0; i < hit.Length; ++i)
		{
			if (TagMgr.isTerrain((hit[i].transform.gameObject).tag))
			{
				bombBar.transform.position = hit[i].point + Vector3.up * 3;
				break;
			}
		}
		return bombBar.transform.position;
	}
	
	
    
	/// <summary>
	/// The same random offset, up to ±0.5° on each axis, is applied twice: once through the
	/// quaternion product and again by adding it to the resulting Euler angles. The owner computes
	/// it and sends it, so every client spawns the same direction.
	/// </summary>
	private Quaternion CreateGunRotation()
	{
		Quaternion angle;

		Vector3 rotationOffset = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f), 0.0f);
		angle = w1_plane_dy_fire01.rotation * Quaternion.Euler(rotationOffset);
        Vector3 range = angle.eulerAngles;
        range += rotationOffset;
        angle = Quaternion.Euler(range);
        return angle;
	}

	
	/// <summary>
	/// Runs on every client: spawns the bullet on the Default layer, sets its damage and links it
	/// back to this plane, so that CollisionNet can credit the shooter's owner. Only the owner then
	/// spends the round, updates the label, checks the clip and restarts the fire delay.
	/// </summary>
	[PunRPC]
	public void GunNet(Vector3 pos, Quaternion rot, int damagePower, int GunBulletEffecntIdx)
	{
        if (photonView != null)
        {
			GameObject _o = TagMgr.BulletMgr.Create(GunBulletEffecntIdx, pos, rot);
			_o.name = bulletName;
			_o.layer = LayerMask.NameToLayer("Default");
			BulletCtl _bullet = _o.GetComponent<BulletCtl>();
			_bullet.subHp = damagePower;
			_bullet.SetAirplane(this);
        }

		//RPC EVERY
		if (photonView.isMine)
		{	
			TagMgr.CameraCtl.SetShakeUpDown(0.05f);
			gunCntCur -= 1;
			TagMgr.BtnGun.cnt.text = TagMgr.AirplaneCtl.gunCntCur.ToString();
			// Integer clip size. If gunCntMax is 120 and CLIP_CNT is 4, the size is 30, so
			// SetGunNext is tried at 90, 60, 30 and 0. A true result adds BulletCost and starts
			// the reload cooldown. gunCntMax must be at least CLIP_CNT or the divisor is zero.
			if (gunCntCur % (gunCntMax / BtnGun.CLIP_CNT) == 0)
			{
				if (TagMgr.BtnGun.SetGunNext() == true)
				{
					bulletCost = bulletCost + TableMgr.fighter[tableIndex].BulletCost;
					TagMgr.BtnGun.SetCoolTime(gunCoolTime);
				}
			}
			
			gunDelayTimeCur = gunDelayTime;
			
			if (TagMgr.BtnGun.isReay() == false)
			{						// 총알 디자인 블링블링				
				TagMgr.GameUIMgr.Activegun_empty_text();
			}
		}
	}
	
    // 기관총을 사격한다.
	public void Gun()
	{
        // Local path used outside dog fight. It places bullets on the AIRPLANE layer with no
        // SetAirplane link, and uses the same clip, cost and delay rules as GunNet.
        if (gunDelayTimeCur < 0)
        {
			Vector3 rotationOffset = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f), 0.0f);
			GameObject _o = TagMgr.BulletMgr.Create(
					TableMgr.fighter[tableIndex].GunBulletEffect
					, w1_plane_dy_fire01.position
					, w1_plane_dy_fire01.rotation * Quaternion.Euler(rotationOffset)
					);
			
            Vector3 range = _o.transform.rotation.eulerAngles;
            range += rotationOffset;
            _o.transform.rotation = Quaternion.Euler(range);
			
			_o.name = bulletName;
			_o.layer = LayerMask.NameToLayer("AIRPLANE");
			BulletCtl _bullet = _o.GetComponent<BulletCtl>();
			
			_bullet.subHp = gunPower;
			TagMgr.CameraCtl.SetShakeUpDown(0.05f);
			
			gunCntCur -= 1;
			TagMgr.BtnGun.cnt.text = TagMgr.AirplaneCtl.gunCntCur.ToString();
			if (gunCntCur % (gunCntMax / BtnGun.CLIP_CNT) == 0)
			{
				if (TagMgr.BtnGun.SetGunNext() == true)
				{
					bulletCost = bulletCost + TableMgr.fighter[tableIndex].BulletCost;
					TagMgr.BtnGun.SetCoolTime(gunCoolTime);
				}
			}
			
			gunDelayTimeCur = gunDelayTime;
		}
		
		if (TagMgr.BtnGun.isReay() == false)
		{						// 총알 디자인 블링블링				
			TagMgr.GameUIMgr.Activegun_empty_text();
		}
	}


	/// <summary>
	/// Same jitter as CreateGunRotation, starting from the fire point's facing; unlike the local
	/// AutoCannon, it does not aim at _Target.
	/// </summary>
	private Quaternion CreateAutoCannonRotation()
	{
		Quaternion angle;

		Vector3 rotationOffset = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f), 0.0f);
		angle = w1_plane_dy_fire01.rotation * Quaternion.Euler(rotationOffset);
        Vector3 range = angle.eulerAngles;
        range += rotationOffset;
        angle = Quaternion.Euler(range);
        return angle;

	}


	/// <summary>
	/// The cannon has no clips: its cost and cooldown apply only once the count reaches zero.
	/// </summary>
	[PunRPC]
	public void AutoCannonNet(Vector3 pos, Quaternion rot, int AutoCannonPower, int FireBulletEffectIdx)
	{
        if (photonView != null)
        {
			GameObject _o = TagMgr.BulletMgr.Create(FireBulletEffectIdx, pos, rot);
			_o.name = bulletName;
			_o.layer = LayerMask.NameToLayer("Default");
			BulletCtl _bullet = _o.GetComponent<BulletCtl>();
			_bullet.subHp = AutoCannonPower;
			_bullet.SetAirplane(this);
        }
        
		//RPC EVERY
        if (photonView.isMine)
        {
			TagMgr.CameraCtl.SetShakeUpDown(0.05f);
			autoCannonCntCur -= 1;
			TagMgr.BtnAutoCannon.cnt.text = TagMgr.AirplaneCtl.autoCannonCntCur.ToString();
			if (autoCannonCntCur <= 0)
			{
				FireCost = FireCost + TableMgr.fighter[tableIndex].FireCost;
				TagMgr.BtnAutoCannon.SetCoolTime(autoCannonCoolTime);
			}
				
			autoCannonDelayTimeCur = autoCannonDelayTime;
			
			if (TagMgr.BtnAutoCannon.isReay() == false)
			{						// 총알 디자인 블링블링				
				TagMgr.GameUIMgr.ActiveAutoCannon_empty_text();
			}
        }
	}
	
    // 대공포
	public void AutoCannon()
	{
        // Turns the round toward _Target before the jitter is added, so local cannon fire follows
        // the aim point.
        if (autoCannonDelayTimeCur < 0)
        {
			Vector3 rotationOffset = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f), 0.0f);
			GameObject _o = TagMgr.BulletMgr.Create(
					TableMgr.fighter[tableIndex].FireBulletEffect
					, w1_plane_dy_fire01.position
					, w1_plane_dy_fire01.rotation * Quaternion.Euler(rotationOffset)
					);
			_o.transform.LookAt(_Target);
            Vector3 range = _o.transform.rotation.eulerAngles;
            range += rotationOffset;
            _o.transform.rotation = Quaternion.Euler(range);

			_o.name = bulletName;
			_o.layer = LayerMask.NameToLayer("AIRPLANE");
			BulletCtl _bullet = _o.GetComponent<BulletCtl>();

			_bullet.subHp = autoCannonPower;
			
	
			TagMgr.CameraCtl.SetShakeUpDown(0.05f);
			
			autoCannonCntCur -= 1;
			TagMgr.BtnAutoCannon.cnt.text = TagMgr.AirplaneCtl.autoCannonCntCur.ToString();
			if (autoCannonCntCur <= 0)
			{
				FireCost = FireCost + TableMgr.fighter[tableIndex].FireCost;
				TagMgr.BtnAutoCannon.SetCoolTime(autoCannonCoolTime);
			}
				
			autoCannonDelayTimeCur = autoCannonDelayTime;
		}
		
		if (TagMgr.BtnAutoCannon.isReay() == false)
		{						// 총알 디자인 블링블링				
			TagMgr.GameUIMgr.ActiveAutoCannon_empty_text();
		}
	}
	
    // MissileNet
	[PunRPC]
	public void MissileNet(Vector3 pos, Quaternion rot, int rocketDPower, int rocketRange, int rocketDradius
					, int RoketBulletEffectIdx)
	{
        // The power is capped at MaxRocketDPower on each client. The owner then spends the rocket,
        // adds RocketCost and starts the cooldown.
        if (photonView != null)
        {
			GameObject _o = TagMgr.BulletMgr.Create(RoketBulletEffectIdx, pos, rot);
			_o.name = bulletName;
			_o.layer = LayerMask.NameToLayer("Default");
			BulletCtl _bullet = _o.GetComponent<BulletCtl>();
			_bullet.subHp = rocketDPower <= TableMgr.fighter[tableIndex].MaxRocketDPower ? rocketDPower : TableMgr.fighter[tableIndex].MaxRocketDPower;
			_bullet.Range = rocketRange;
			_bullet.radius = rocketDradius;
		   	_bullet.SetAirplane(this);
		   	
		   	if (photonView.isMine)
		   	{
				missileCnt -= 1;
				
				rocketCost = rocketCost + TableMgr.fighter[tableIndex].RocketCost;
				TagMgr.CameraCtl.SetShakeForwardBack(0.2f);
				TagMgr.BtnMissile.SetCoolTime(missileCoolTime);
				TagMgr.SoundMgr.PlaySoundEff(52);
				
				if (missileCnt <= 0)
				{	
					TagMgr.GameUIMgr.Activerocket_empty_text();
				}
			}
        }
	}
	
    // 미사일을 사격한다.
	public void Missile()
	{
       // Local rocket launch. It aims at _Target, then adds -1° on x, which tilts the nose up by
       // one degree.
       if(missileCnt > 0)
       {
			if(TagMgr.BtnMissile.isReay())
			{
				GameObject _o;
				if (missileCnt % 2 == 0)
				{
		            _o = TagMgr.BulletMgr.Create(TableMgr.fighter[tableIndex].RoketBulletEffect, w1_plane_dy_R_trail01.position, w1_plane_dy_R_trail01.rotation);
		        }
		        else
		        {
		            _o = TagMgr.BulletMgr.Create(TableMgr.fighter[tableIndex].RoketBulletEffect, w1_plane_dy_L_trail01.position, w1_plane_dy_L_trail01.rotation);
		        }
								
				_o.transform.LookAt(_Target);
				Vector3 range = _o.transform.rotation.eulerAngles;
				range += new Vector3(-1, 0, 0);
				_o.transform.rotation = Quaternion.Euler(range);

				_o.name = bulletName;
				_o.layer = LayerMask.NameToLayer("AIRPLANE");
				BulletCtl _bullet = _o.GetComponent<BulletCtl>();

				
				_bullet.subHp = TableMgr.fighter[tableIndex].RocketDPower + TableMgr.GetResearchInstituteData(TagMgr.AirplaneCtl.tableIndex, TableMgr.eRESEARCH_TYPE.ROCKET_POWER);
				_bullet.subHp = _bullet.subHp <= TableMgr.fighter[tableIndex].MaxRocketDPower ? _bullet.subHp : TableMgr.fighter[tableIndex].MaxRocketDPower;
				_bullet.Range = TableMgr.fighter[tableIndex].RocketRange;
				_bullet.radius = RocketDRadius();					// 미사일 반경
				
				missileCnt -= 1;
				
				rocketCost = rocketCost + TableMgr.fighter[tableIndex].RocketCost;
				TagMgr.CameraCtl.SetShakeForwardBack(0.2f);
				TagMgr.BtnMissile.SetCoolTime(missileCoolTime);
				TagMgr.SoundMgr.PlaySoundEff(52);
			}
		}
		
		if (missileCnt <= 0)
		{	
			TagMgr.GameUIMgr.Activerocket_empty_text();
		}
	}
	
	/// <summary>
	/// Owner only. With bombs left it sends BombNet with table index 4, or calls it directly when
	/// offline. With none left it hides the aim marker.
	/// </summary>
	public void BombShootNet()
	{
		if (photonView.isMine)
		{
			if (TagMgr.BtnBomb.isReay())
			{
				if (bombCnt > 0)
				{
					if (PhotonNetwork.offlineMode)
					{
		            	BombNet(GetBombPso(w1_plane_dy_fire01.position + w1_plane_dy_fire01.forward * bombAimForward), w1_plane_dy_fire01.rotation, bombPower, 4);
		            }
		            else
		            {
						photonView.RPC("BombNet", PhotonTargets.All, GetBombPso(w1_plane_dy_fire01.position + w1_plane_dy_fire01.forward * bombAimForward), w1_plane_dy_fire01.rotation, bombPower, 4);
		            }
				}
				else
				{
					BombAmiOnOff(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Refreshes the aim marker and stores it in bombTargetBackup with the plane's yaw. If the
	/// target is at or above the drop point, the drop moves to 20 above the target. For example, a
	/// drop at y 50 over a target at y 60 becomes y 80 above the target.
	/// </summary>
	private Vector3 GetBombPso(Vector3 pos)
	{
		Vector3 t = UpdateBombAmi();
		if (null == bombTargetBackup)
		{
			bombTargetBackup = new GameObject("BOMB_TARGET");
		}
		bombTargetBackup.transform.position = t;
		t 									= Global.FromQ2(transform.rotation);
		bombTargetBackup.transform.rotation = Quaternion.Euler(0, t.y, 0);
		
		if (bombTargetBackup.transform.position.y >= pos.y)
		{
			pos = new Vector3(bombTargetBackup.transform.position.x
								, bombTargetBackup.transform.position.y + 20
								, bombTargetBackup.transform.position.z);
		}
		
		return pos;
	}
	
	/// <summary>
	/// Every client spawns the bomb pitched to 90° while keeping the sender's yaw and roll; only
	/// the owner spends it and starts the cooldown.
	/// </summary>
	[PunRPC]
	public void BombNet(Vector3 pos, Quaternion rot, int bombDPower, int bombTableIdx)
	{
        if (photonView != null)
        {
			Vector3 t = Global.FromQ2(rot);
			GameObject _o = TagMgr.BulletMgr.Create(bombTableIdx
													, pos, Quaternion.Euler(90, t.y, t.z));
			_o.name = bulletName;
			_o.layer = LayerMask.NameToLayer("Default");
			BulletCtl _bullet = _o.GetComponent<BulletCtl>();
		   	_bullet.SetAirplane(this);
		   	_bullet.subHp = bombDPower;

		   	if (photonView.isMine)
		   	{
				bombCnt -= 1;
				bombCost = bombCost + TableMgr.fighter[tableIndex].BombCost;
				TagMgr.CameraCtl.SetShakeUpDown(-0.3f);
				TagMgr.BtnBomb.SetCoolTime(bombCoolTime);
			
				if (bombCnt <= 0)
				{	
					TagMgr.GameUIMgr.ActiveBomb_empty_text();
				}
			}
        }
	}
	
    // 폭탄 사격을 한다.
	public void Bomb()
	{
		// Local drop point: bombAimForward ahead of the fire point. It uses the same
		// raise-above-target rule as GetBombPso, applied after spawning.
		if (bombCnt > 0)
		{
			if(TagMgr.BtnBomb.isReay())
			{
				Vector3 t = Global.FromQ2(w1_plane_dy_fire01.rotation);
	            GameObject _o = TagMgr.BulletMgr.Create(
													4			// Bomb와 연결
													, w1_plane_dy_fire01.position + w1_plane_dy_fire01.forward * bombAimForward
													, Quaternion.Euler(90, t.y, t.z));
			
				_o.name = bulletName;
				_o.layer = LayerMask.NameToLayer("AIRPLANE");
				BulletCtl _bullet = _o.GetComponent<BulletCtl>();
				_bullet.subHp = bombPower;
				if (Debug.isDebugBuild)
				{
					Debug.Log("BombDPower : " + _bullet.subHp);
				}
				bombCnt -= 1;
				bombCost = bombCost + TableMgr.fighter[tableIndex].BombCost;
				
	           	Vector3 target = UpdateBombAmi();
	           	
	           	if (null == bombTargetBackup)
				{
					bombTargetBackup = new GameObject("BOMB_TARGET");
				}
	           	bombTargetBackup.transform.position = target;
	           	
	           	target 						= Global.FromQ2(this.transform.rotation);
		  		bombTargetBackup.transform.rotation = Quaternion.Euler(0, target.y, 0);
		  		
	           	if (bombTargetBackup.transform.position.y >= _o.transform.position.y)
	           	{
					_o.transform.position = new Vector3(bombTargetBackup.transform.position.x
													, bombTargetBackup.transform.position.y + 20
													, bombTargetBackup.transform.position.z);
		  		}
				
				TagMgr.CameraCtl.SetShakeUpDown(-0.3f);
				TagMgr.BtnBomb.SetCoolTime(bombCoolTime);
			}
		}
		
		if (bombCnt <= 0)
		{	
			TagMgr.GameUIMgr.ActiveBomb_empty_text();
		}
	}
	
	[PunRPC]
	public void DummyNet()
	{
        // Every client plays the right roll and starts invulnerability with the restored duration.
        // Only the owner spends a charge, and at zero it refills to FlechetteLoad and starts the
        // cooldown.
        if (photonView != null)
        {
				OnDelegateGestureEvent((int)enGesture.enGesture_RIGHT_ANGLE);
				AvoidabilityTimeBackup = btnAvoidabilityTimeBackup;
				StartAvoidability();

			if (photonView.isMine)
			{
				dummyCnt -= 1;
		    	if (dummyCnt <= 0)
		    	{
		    		dummyCnt = TableMgr.fighter[tableIndex].FlechetteLoad;
		    		TagMgr.BtnDummy.SetCoolTime(dummyCoolTime);
		    	}
		    	else
		    	{
		    		TagMgr.BtnDummy.SetCnt(dummyCnt);
		    	}
		    	
				if (TagMgr.BtnDummy.isReay() == false)
				{	
					TagMgr.GameUIMgr.Activerefresh_empty_text();
				}
			}

        }
	}
	
   // 더미버튼 사격을 한다.
	public void Dummy()
	{
		// The owner sends DummyNet, or calls it directly when offline. The non-owner path runs
		// only while Idle is playing, so a roll in progress cannot be retriggered, and it starts
		// invulnerability on the registered plane.
		if (dummyCnt > 0)
		{
			if(TagMgr.BtnDummy.isReay() && isAvoidabilityTime == false)
			{
				if (photonView.isMine)
				{
					if (PhotonNetwork.offlineMode)
					{
						DummyNet();
					
					}
					else
					{
						photonView.RPC("DummyNet", PhotonTargets.All);
					}
				}
				else
				{
                	if (animation.IsPlaying(ANI_IDLE))
                	{
	                	OnDelegateGestureEvent((int)enGesture.enGesture_RIGHT_ANGLE);
	                	AvoidabilityTimeBackup = btnAvoidabilityTimeBackup;
	                	TagMgr.AirplaneCtl.StartAvoidability();
	                	
	                	dummyCnt -= 1;
	                	if (dummyCnt <= 0)
	                	{
	                		dummyCnt = TableMgr.fighter[tableIndex].FlechetteLoad;
	                		TagMgr.BtnDummy.SetCoolTime(dummyCoolTime);
	                	}
	                	else
	                	{
	                		TagMgr.BtnDummy.SetCnt(dummyCnt);
	                	}
	                }
					if (TagMgr.BtnDummy.isReay() == false)
					{	
						TagMgr.GameUIMgr.Activerefresh_empty_text();
					}
				}
			}
		}
	}

	[PunRPC]
	public void GameStartNet()
	{
        // Starts the touch-screen countdown on each client that receives the call.
        TagMgr.TouchScreen.TouchScreen_CountStartNet();
	}
	
	public int BombDRadius()
	{
		// The base radius comes from the registered plane's table entry, while the research bonus
		// and the cap use this plane's tableIndex.
		int i = TableMgr.fighter[TagMgr.AirplaneCtl.tableIndex].BombDRadius + TableMgr.GetResearchInstituteData(tableIndex, TableMgr.eRESEARCH_TYPE.BOMB_RADIUS);
		i = i  <= TableMgr.fighter[tableIndex].MaxBombDRadius ? i : TableMgr.fighter[tableIndex].MaxBombDRadius;
		return i;
	}
	
	public int RocketDRadius()
	{
		// The same rule as BombDRadius: base from the registered plane's entry, capped at this
		// fighter's MaxRocketDRadius.
		int i = TableMgr.fighter[TagMgr.AirplaneCtl.tableIndex].RocketDRadius + TableMgr.GetResearchInstituteData(tableIndex, TableMgr.eRESEARCH_TYPE.ROCKET_RADIUS);
		i = i  <= TableMgr.fighter[tableIndex].MaxRocketDRadius ? i : TableMgr.fighter[tableIndex].MaxRocketDRadius;
		return i;
	}
}
