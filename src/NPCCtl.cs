/*
 * Drives one unit whose stats, weapons and group come from the TableMgr.npc row picked by
 * tableIndex. Start checks that row and sets up physics, layer, the objective icon and
 * registration with the NPC manager. Each LateUpdate places the HP bar, looks for targets through
 * WRange, and steps a state machine that follows a MovePosition chain and fires through Attack and
 * CreateBullet. Bullet hits and a dying unit's splash trigger reach CheckHP, which on death plays
 * effects, removes the UI, grants the drop, scores, and updates objectives and quest counters.
 * SetState records the previous state so that SetStatePre can return to it after an engagement.
 */
using UnityEngine;

using AssemblyCSharp;

public class NPCCtl : MonoBehaviour
{
	/// <summary>
	/// Full state paths passed to Animator.Play. They are only played on human rigs, because Start
	/// disables the animator on every other rig.
	/// </summary>
	public static string ANI_ATTACK = "Base Layer.att";
	public static string ANI_DIE = "Base Layer.die";
	public static string ANI_IDLE = "Base Layer.idle";
	public static string ANI_WALK = "Base Layer.walk";

	/// <summary>
	/// Entries are compared with the table's Class column by casting to int, so their order must
	/// follow the table's numbering. CheckHP also groups kills by contiguous ranges of these values
	/// (IDX00-IDX01, IDX10-IDX13, IDX02-IDX10, IDX14-IDX16), so reordering them moves units into
	/// other quest categories.
	/// </summary>
	public enum CLASS_IDX
	{
		IDX00,	// 보병(연약)
		IDX01,	// 보병(강인)
		IDX02,	// 전차(소)
		IDX03,	// 전차(중)
		IDX04,	// 전차(대)
		IDX05,	// 차량(자주포)
		IDX06,	// 군용 버스
		IDX07,	// 군용 밴
		IDX08,
		IDX09,	// 열차
		IDX10,	// 폭격기
		IDX11,	// 전투기(일반)
		IDX12,
		IDX13,
		IDX14,
		IDX15,	// 대공포(근)
		IDX16,	// 대공포(원)
		CNT
	};

	/// <summary>
	/// Row in TableMgr.npc. Nearly every method indexes the table with it, so it must be set before
	/// Start runs. With the default -1, Start removes the component.
	/// </summary>
	public int tableIndex = -1;
	/// <summary>
	/// Start overwrites this with the table's HP. CheckHP subtracts damage from it, and LateUpdate
	/// draws it against the table maximum.
	/// </summary>
	public int hp = 100;
	/// <summary>
	/// Muzzle transforms passed by ref to Attack. Bullets spawn here, or at the unit's root when
	/// the slot is null.
	/// </summary>
	public Transform weapon1;
	public Transform weapon2;
	/// <summary>
	/// Anchor for death and hit effects. Units attacking this one in UNIT_G_VS_G_STOP also aim at
	/// it when it is set.
	/// </summary>
	public Transform effect1;
	/// <summary>
	/// mat2 is swapped onto every renderer whenever SetItemDropRate runs.
	/// </summary>
	public Material mat1;
	public Material mat2;
	/// <summary>
	/// These count down by deltaTime only inside attack states. A weapon may fire once its value is
	/// below zero, and the caller then resets it to the table cooldown.
	/// </summary>
	private float W1CoolTime = 0;
	private float W2CoolTime = 0;

	/// <summary>
	/// Consumable item granted when this unit dies, or -1 for none. SetItemDropRate sets it, and
	/// CheckHP passes it to UseItemConsumableInGame.
	/// </summary>
	[System.NonSerialized]
	public int item_ConsumableIdx = -1;

	/// <summary>
	/// Current waypoint, advanced through .next. Null means the unit has no path, which changes
	/// UNIT_CHECK_STATE's choice and makes SetStatePre restore statePre instead of resuming MOVE.
	/// </summary>
	[System.NonSerialized]
	public MovePosition nextMovePos = null;
	/// <summary>
	/// Current targets. WRange looks for the plane only while airplaneTarget is null, and for NPCs
	/// only while both are null.
	/// </summary>
	[System.NonSerialized]
	public NPCCtl npcTarget = null;
	[System.NonSerialized]
	public AirplaneCtl airplaneTarget = null;
	/// <summary>
	/// Objective checks in CheckHP and at the end of a path run only while the matching flag is
	/// false. Reaching the end of a path sets isCheckProtect, so that check runs only once there.
	/// </summary>
	[System.NonSerialized]
	public bool isCheckKill = false;
	[System.NonSerialized]
	public bool isCheckProtect = false;
	/// <summary>
	/// Always non-null after Start, either the existing body or a new kinematic, gravity-free one.
	/// CheckHP may destroy it on death.
	/// </summary>
	private Rigidbody rigidbody = null;

	/// <summary>
	/// Static, so it is shared by every unit. SetState(MOVE) assigns it for the listed head
	/// indices. Train cars in MOVE advance only while this head is itself in MOVE.
	/// </summary>
	public static NPCCtl trainHead = null;

	public enum STATE
	{
		IDLE,
		MOVE,
		MOVE_OK,
		ATTACK,

		USER_CHECK_STATE,			// 플레이어한테 공격 or NPC한테 공격 판단
		USER_VS_UNIT_G_BACK,		// 플레이어 추격-지상 후진 공격
		USER_VS_UNIT_G_FORWARD,		// 플레이어 추격-지상 전진 공격
		USER_VS_UNIT_G_STOP,		// 플레이어 추격-지상 멈춤 공격
		USER_VS_TRAIN_G_ATTACK,   // 플레이어 추격-열차 전진 별루

		USER_VS_UNIT_AIR_BACK,      // 플레이어 추격-공중 후진 공격
		USER_VS_UNIT_AIR_FORWARD,   // 플레이어 추격-공중 전진 공격
		UNIT_CHECK_STATE,			// NPC 추격 공격
		UNIT_G_VS_G_STOP,			// NPC vs NPC 정지 공격
		UNIT_G_VS_G_MOVE,			// NPC vs NPC 이동 공격
		UNIT_G_VS_AIR,				// NPC vs Air 이동 공격
		UNIT_VS_UNIT_BOMBER,		// NPC BOMBER 출격

		DIE,
	};
	/// <summary>
	/// SetState copies state into statePre before overwriting it, so statePre always holds the
	/// state that was active just before the latest SetState call.
	/// </summary>
	private STATE state = STATE.IDLE;
	private STATE statePre = STATE.IDLE;

	/// <summary>
	/// Stays enabled only for human rigs, until CheckHP enables it to play the death clip.
	/// </summary>
	private Animator animator = null;


	[System.NonSerialized]
	public GameObject mark = null;

	/// <summary>
	/// Created once, in the first LateUpdate, and destroyed in CheckHP on death.
	/// </summary>
	[System.NonSerialized]
	public GameObject hpbar = null;
	[System.NonSerialized]
	public NpcHpBar npcHpBar = null;
	/// <summary>
	/// Filled on first use by SetDieColor, ChangeMat or SetReander. GetComponentsInChildren runs
	/// only that once, so renderers added later are not affected.
	/// </summary>
	[System.NonSerialized]
	Renderer[] rend = null;
	/// <summary>
	/// Objective marker made by CheckIcon. It is shown and hidden together with the renderers and
	/// destroyed on death.
	/// </summary>
	[System.NonSerialized]
	public GameObject icon = null;
	[System.NonSerialized]
	public GameObject dropItem = null;
	/// <summary>
	/// Its radius sets how high the icon and HP bar sit above the unit. With no sphere collider,
	/// the HP bar is parked off screen.
	/// </summary>
	[System.NonSerialized]
	private SphereCollider sphereCollider = null;
	/// <summary>
	/// Becomes true once an HP bar exists and is never cleared, so the bar is never created twice.
	/// </summary>
	private bool ishpBarInit = false;

	// 특수 기능
	private bool isJackpot = false;
	/// <summary>
	/// When this unit touches a dying unit that has renamed itself to the Jackpot value,
	/// CollisionEnter arms isJackpot and copies that unit's SplashDamage and SplashTime.
	/// CheckJackpot then applies the damage once after the delay.
	/// </summary>
	private int SplashDamage = 0;
	private float SplashTime = 0;
	private string Jackpot = "_Jackpot";

	/// <summary>
	/// The table check comes first because every later step indexes TableMgr.npc with tableIndex.
	/// isGroup, hp, CheckIcon and AddNPCList all depend on a valid row.
	/// </summary>
	private void Start ()
	{
		// Only this component is removed here, and the rest of Start does not run.
		if (0 > tableIndex ||
		    tableIndex > TableMgr.npc.Count - 1)
		{
			// 짤못된 테이블 인덱스 오브젝트 삭제
			GameObject.Destroy(this);
			return;
		}

		// Without a Rigidbody, a kinematic gravity-free one is added. The unit is then moved only
		// by transform code while still receiving trigger and collision callbacks.
		rigidbody = gameObject.GetComponent<Rigidbody>();
		if (rigidbody == null)
		{
			rigidbody = gameObject.AddComponent<Rigidbody>();
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
		}

		// Root motion is off, so only Translate moves the unit. Non-human rigs are frozen until
		// death re-enables the animator.
		animator = gameObject.GetComponent<Animator>();
		if (null != animator)
		{
			animator.applyRootMotion = false;
			if (false == animator.isHuman)
			{
				animator.enabled = false;
			}
		}

		// CreateBullet gives bullets the same group layer, and CollisionEnter ignores bullets on
		// this object's own layer. That is what keeps a group's shots from damaging its own units.
		// Any other group keeps the prefab's layer.
		if (isGroup(1))
		{
			gameObject.layer = LayerMask.NameToLayer("GROUP_1");
		}
		else if (isGroup(2))
		{
			gameObject.layer = LayerMask.NameToLayer("GROUP_2");
		}

		gameObject.tag			= "NPCCtl";

		// The table value replaces the serialized default, so inspector edits to hp do not survive
		// Start.
		hp = TableMgr.npc[tableIndex].HP;

		// sphereCollider is still null at this point, but CheckIcon fetches it itself.
		CheckIcon();

		AddNPCList();

		sphereCollider = gameObject.GetComponent<SphereCollider>();
	}

	// 인게임 아이템 획득 처리
	public void UseItemConsumableInGame(int item_ConsumableIdx)
	{
		// Called from CheckHP with this unit's drop. The parameter hides the field of the same
		// name. Any index of zero or more is counted and announced before the effect is chosen, so
		// an index the chain does not handle is still counted and then only logged. Effects are
		// parented to the plane's smoke transform at zero local offset so that they follow the
		// plane.
		if (-1 < item_ConsumableIdx)
		{
			TagMgr.DropItemMgr.AddCnt(item_ConsumableIdx); // 인게임 아이템 획득 갯수 수정
			TagMgr.GameUIMgr.CreateDropItemText(string.Format(TableMgr.Text_UIGetText(97), TableMgr.Item_Consumable_Name(item_ConsumableIdx)));

			//-------------------------------------------------------------------------
			// 단일 효과 소모성 아이템들
			//-------------------------------------------------------------------------
			if (item_ConsumableIdx == 0) // 미사일 충전
			{
				// Refills the missile count to the plane's rocketLoad; BtnMissile.Init then
				// refreshes the button.
				TagMgr.AirplaneCtl.missileCnt = TagMgr.AirplaneCtl.rocketLoad; // 미사일 카운트 수정

				TagMgr.BtnMissile.Init();

				if (-1 < TableMgr.item_consumable[item_ConsumableIdx].EffectIndex)
				{
					GameObject effect = TagMgr.EffectMgr.Create(TableMgr.item_consumable[item_ConsumableIdx].EffectIndex, Vector3.zero);
					effect.transform.parent = TagMgr.AirplaneCtl.w1_plane_dy_smoke02;
					effect.transform.localPosition = Vector3.zero;
					effect.transform.localRotation = Quaternion.identity;
				}
			}
			else if (item_ConsumableIdx == 1 || item_ConsumableIdx == 2) // 긴급 수리키트
			{
				// 최대 HP * 회복률 만큼 체력 회복
				int hp = TagMgr.AirplaneCtl.tHP * TableMgr.item_consumable[item_ConsumableIdx].RecoveryRate / 100;
				// The local hp hides the field, so only the plane's health changes. The multiply
				// comes before the divide, and the division truncates. For example, tHP 150 and
				// RecoveryRate 25 give 3750 / 100 = 37. The plane is then clamped at tHP.
				TagMgr.AirplaneCtl.hp += hp; // 체력 회복

				// 최대 체력 이상은 회복하지 않는다.
				if (TagMgr.AirplaneCtl.hp > TagMgr.AirplaneCtl.tHP)
				{
					TagMgr.AirplaneCtl.hp = TagMgr.AirplaneCtl.tHP;
				}

				if (-1 < TableMgr.item_consumable[item_ConsumableIdx].EffectIndex)
				{
					GameObject effect = TagMgr.EffectMgr.Create(TableMgr.item_consumable[item_ConsumableIdx].EffectIndex, Vector3.zero);
					effect.transform.parent = TagMgr.AirplaneCtl.w1_plane_dy_smoke02;
					effect.transform.localPosition = Vector3.zero;
					effect.transform.localRotation = Quaternion.identity;
				}
			}
			else if (item_ConsumableIdx == 4) // 무적은신 모드
			{
				// ServiceTime must be stored before StartAvoidability is called.
				TagMgr.AirplaneCtl.AvoidabilityTimeBackup = TableMgr.item_consumable[item_ConsumableIdx].ServiceTime;
				TagMgr.AirplaneCtl.StartAvoidability();

				if (-1 < TableMgr.item_consumable[item_ConsumableIdx].EffectIndex)
				{
					GameObject effect = TagMgr.EffectMgr.Create(TableMgr.item_consumable[item_ConsumableIdx].EffectIndex, Vector3.zero);
					effect.transform.parent = TagMgr.AirplaneCtl.w1_plane_dy_smoke02;
					effect.transform.localPosition = Vector3.zero;
					effect.transform.localRotation = Quaternion.identity;
				}
			}
			else if (item_ConsumableIdx == 13 || item_ConsumableIdx == 14 || item_ConsumableIdx == 15)
			{
				// These indices only attach the item's effect to the plane; this method applies
				// nothing else for them.
				if (-1 < TableMgr.item_consumable[item_ConsumableIdx].EffectIndex)
				{
					GameObject effect = TagMgr.EffectMgr.Create(TableMgr.item_consumable[item_ConsumableIdx].EffectIndex, Vector3.zero);
					effect.transform.parent = TagMgr.AirplaneCtl.w1_plane_dy_smoke02;
					effect.transform.localPosition = Vector3.zero;
					effect.transform.localRotation = Quaternion.identity;
				}
			}
			else if (item_ConsumableIdx == 22 || item_ConsumableIdx == 23 || item_ConsumableIdx == 24)
			{
				if (-1 < TableMgr.item_consumable[item_ConsumableIdx].EffectIndex)
				{
					GameObject effect = TagMgr.EffectMgr.Create(TableMgr.item_consumable[item_ConsumableIdx].EffectIndex, Vector3.zero);
					effect.transform.parent = TagMgr.AirplaneCtl.w1_plane_dy_smoke02;
					effect.transform.localPosition = Vector3.zero;
					effect.transform.localRotation = Quaternion.identity;
				}
			}
			else if (item_ConsumableIdx == 25 || item_ConsumableIdx == 26 || item_ConsumableIdx == 27)
			{
				if (-1 < TableMgr.item_consumable[item_ConsumableIdx].EffectIndex)
				{
					GameObject effect = TagMgr.EffectMgr.Create(TableMgr.item_consumable[item_ConsumableIdx].EffectIndex, Vector3.zero);
					effect.transform.parent = TagMgr.AirplaneCtl.w1_plane_dy_smoke02;
					effect.transform.localPosition = Vector3.zero;
					effect.transform.localRotation = Quaternion.identity;
				}
			}
			//-------------------------------------------------------------------------

			else
			{
				Debug.Log("구현되지 않은 인게임 아이템 IDX : " + item_ConsumableIdx);
			}
		}
	}

	// 드랍율 셋팅
	public void SetItemDropRate(int DropItem_ItemIndex)
	{
		// Treats the drop box as a cumulative roll. Each entry is compared with a fresh
		// Random.Range(0, maxRate), and a miss shrinks maxRate by that entry's rate. With rates 20
		// and 30, the first entry wins on rolls 0-20 (21 of the 100 values 0-99). Otherwise
		// maxRate becomes 80, and the second entry wins on rolls 0-30 out of 0-79. If no entry
		// wins, the field keeps its previous value.
		int maxRate = 100; // 100%
		for (int i = 0; i < TableMgr.itemDropBox[DropItem_ItemIndex].ItemDropRate_Index.Length; ++i)
		{
			int itemDropRate_Index = TableMgr.itemDropBox[DropItem_ItemIndex].ItemDropRate_Index[i];
			if (-1 < itemDropRate_Index)
			{
				if (TableMgr.itemDropRate[itemDropRate_Index].Rate >= Random.Range(0, maxRate))
				{
					item_ConsumableIdx = TableMgr.itemDropRate[itemDropRate_Index].Item;
					break;
				}
				else
				{
					maxRate -= TableMgr.itemDropRate[itemDropRate_Index].Rate;
				}
			}
		}

		// 드랍아이템 가지고 있는 적 객체 색상 변경
		if (mat2 != null)
		{
			ChangeMat(mat2);
		}
	}

	/// <summary>
	/// Accessing .material gives each renderer its own material instance. Each one is tinted to a
	/// flat grey.
	/// </summary>
	public void SetDieColor() // 죽은 직후 색상 변경 노드 - 201401
	{
		if (rend == null)
		{
			rend = gameObject.GetComponentsInChildren<Renderer>();
		}

		for (int i = 0; i < rend.Length; ++i)
		{
			rend[i].material.SetColor("_Color", new Color32(77, 77, 77, 255));
		}
	}

	/// <summary>
	/// Replaces the material on every cached renderer. Only SetItemDropRate calls it here, with
	/// mat2.
	/// </summary>
	public void ChangeMat(Material mat) // 드랍아이템 적 색상변경 노드 - 201401 (사용중)
	{
		if (rend == null)
		{
			rend = gameObject.GetComponentsInChildren<Renderer>();
		}

		for (int i = 0; i < rend.Length; ++i)
		{
			rend[i].material = mat;
		}
	}

	/// <summary>
	/// Toggles every cached renderer and the icon together. LateUpdate calls it when the mark's
	/// visibility changes.
	/// </summary>
	public void SetReander(bool onoff)
	{
		if (rend == null)
		{
			rend = gameObject.GetComponentsInChildren<Renderer>();
		}

		for (int i = 0; i < rend.Length; ++i)
		{
			rend[i].enabled = onoff;
		}

		if (null != icon)
		{
			icon.SetActive(onoff);
		}
	}

	/// <summary>
	/// At most one icon is created, for the first objective mode that is on, checked in the order
	/// kill, score, protect. The kill and protect loops take their length from TgGroup1 but also
	/// index TgGroup2 and TgGroup3, so those arrays must be at least as long. The existing-icon
	/// check makes repeated calls harmless. The icon sits two collider radii above the unit's
	/// origin.
	/// </summary>
	public void CheckIcon()
	{
		if (TagMgr.NPCMgr == null)
		{
			return;
		}

		if (sphereCollider == null)
		{
			sphereCollider = gameObject.GetComponent<SphereCollider>();
		}

		if (TagMgr.NPCMgr.Kill_OnOff)
		{
			for (int i = 0; i < TagMgr.NPCMgr.Kill_TgGroup1.Length; ++i)
			{
				if (icon != null)
				{
					break;
				}

				if (TagMgr.NPCMgr.Kill_TgGroup1[i] == tableIndex)
				{
					icon = TagMgr.EffectMgr.CreateDontDelete((int)EFFECT_INDEX.STAGE_ICON_KILL, transform.position);
					icon.transform.parent = transform;
					icon.transform.localPosition = Vector3.up * sphereCollider.radius * 2.0f;
					icon.transform.localRotation = Quaternion.identity;
					break;
				}

				if (TagMgr.NPCMgr.Kill_TgGroup2[i] == tableIndex)
				{
					icon = TagMgr.EffectMgr.CreateDontDelete((int)EFFECT_INDEX.STAGE_ICON_KILL, transform.position);
					icon.transform.parent = transform;
					icon.transform.localPosition = Vector3.up * sphereCollider.radius * 2.0f;
					icon.transform.localRotation = Quaternion.identity;
					break;
				}

				if (TagMgr.NPCMgr.Kill_TgGroup3[i] == tableIndex)
				{
					icon = TagMgr.EffectMgr.CreateDontDelete((int)EFFECT_INDEX.STAGE_ICON_KILL, transform.position);
					icon.transform.parent = transform;
					icon.transform.localPosition = Vector3.up * sphereCollider.radius * 2.0f;
					icon.transform.localRotation = Quaternion.identity;
					break;
				}
			}
		}
		else if (TagMgr.NPCMgr.Score_OnOff)
		{
			// Only units whose row gives a positive DScore get a score icon.
			if (0 < TableMgr.npc[tableIndex].DScore && icon == null)
			{
				icon = TagMgr.EffectMgr.CreateDontDelete((int)EFFECT_INDEX.STAGE_ICON_SCORE, transform.position);
				icon.transform.parent = transform;
				icon.transform.localPosition = Vector3.up * sphereCollider.radius * 2.0f;
				icon.transform.localRotation = Quaternion.identity;
			}
		}
		else if (TagMgr.NPCMgr.Protect_OnOff)
		{
			for (int i = 0; i < TagMgr.NPCMgr.Protect_TgGroup1.Length; ++i)
			{
				if (icon != null)
				{
					break;
				}

				if (TagMgr.NPCMgr.Protect_TgGroup1[i] == tableIndex)
				{
					icon = TagMgr.EffectMgr.CreateDontDelete((int)EFFECT_INDEX.STAGE_ICON_PROTECT, transform.position);
					icon.transform.parent = transform;
					icon.transform.localPosition = Vector3.up * sphereCollider.radius * 2.0f;
					icon.transform.localRotation = Quaternion.identity;
					break;
				}

				if (TagMgr.NPCMgr.Protect_TgGroup2[i] == tableIndex)
				{
					icon = TagMgr.EffectMgr.CreateDontDelete((int)EFFECT_INDEX.STAGE_ICON_PROTECT, transform.position);
					icon.transform.parent = transform;
					icon.transform.localPosition = Vector3.up * sphereCollider.radius * 2.0f;
					icon.transform.localRotation = Quaternion.identity;
					break;
				}

				if (TagMgr.NPCMgr.Protect_TgGroup3[i] == tableIndex)
				{
					icon = TagMgr.EffectMgr.CreateDontDelete((int)EFFECT_INDEX.STAGE_ICON_PROTECT, transform.position);
					icon.transform.parent = transform;
					icon.transform.localPosition = Vector3.up * sphereCollider.radius * 2.0f;
					icon.transform.localRotation = Quaternion.identity;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Adds this unit to the NPC manager list and the map that match its table Group (0, 1 or 2).
	/// WRange searches npc1 and npc2 for enemies, so units of group 0 are never picked as targets
	/// there.
	/// </summary>
	private void AddNPCList()
	{
		if (null == TagMgr.NPCMgr)
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("AddNPCList tableIndex : " + tableIndex);
			}
			return;
		}

		if (TableMgr.npc[tableIndex].Group == 0)
		{
			TagMgr.NPCMgr.npc0.Add(this);
			if (null != TagMgr.Map)
			{
				TagMgr.Map.AddNpc0(this);
			}
			if (Debug.isDebugBuild)
			{
				Debug.Log("agMgr.Map.AddNpc0 : " + tableIndex);
			}
		}
		else if (TableMgr.npc[tableIndex].Group == 1)
		{
			TagMgr.NPCMgr.npc1.Add(this);
			if (null != TagMgr.Map)
			{
				TagMgr.Map.AddNpc1(this);
			}
			if (Debug.isDebugBuild)
			{
				Debug.Log("agMgr.Map.AddNpc1 : " + tableIndex);
			}
		}
		else if (TableMgr.npc[tableIndex].Group == 2)
		{
			TagMgr.NPCMgr.npc2.Add(this);
			if (null != TagMgr.Map)
			{
				TagMgr.Map.AddNpc2(this);
			}
			if (Debug.isDebugBuild)
			{
				Debug.Log("agMgr.Map.AddNpc2 : " + tableIndex);
			}
		}
	}

	private float MoveSpeed()
	{
		return TableMgr.npc[tableIndex].MoveSpeed;
	}

	/// <summary>
	/// Returns false while the npc table is missing instead of throwing.
	/// </summary>
	private bool isGroup(int group)
	{
		if (TableMgr.npc == null)
		{
			return false;
		}
		return (group == TableMgr.npc[tableIndex].Group);
	}

	private int GetGroup()
	{
		return TableMgr.npc[tableIndex].Group;
	}

	private short GetLocation()
	{
		return TableMgr.npc[tableIndex].Location;
	}

	private short GetClass()
	{
		return TableMgr.npc[tableIndex].Class;
	}

	/// <summary>
	/// These classes count as stationary. USER_CHECK_STATE sends a ground unit of these classes
	/// straight to stop-and-fire.
	/// </summary>
	private bool isClassStop()
	{
		return (TableMgr.npc[tableIndex].Class == (int)CLASS_IDX.IDX03 ||
		        TableMgr.npc[tableIndex].Class == (int)CLASS_IDX.IDX04 ||
		        TableMgr.npc[tableIndex].Class == (int)CLASS_IDX.IDX05 ||
		        TableMgr.npc[tableIndex].Class == (int)CLASS_IDX.IDX14 ||
		        TableMgr.npc[tableIndex].Class == (int)CLASS_IDX.IDX15 ||
		        TableMgr.npc[tableIndex].Class == (int)CLASS_IDX.IDX16);
	}

	/// <summary>
	/// A weapon id above zero means the slot is armed. This matches the wIdx &gt; 0 test in Attack.
	/// </summary>
	private bool isWeapon(bool isWeapon1)
	{
		if (isWeapon1)
		{
			return TableMgr.npc[tableIndex].Weapon1 > 0;
		}
		else
		{
			return TableMgr.npc[tableIndex].Weapon2 > 0;
		}
	}

	/// <summary>
	/// Reads the npcWeapon row's Index for the chosen slot. USER_VS_UNIT_G_STOP passes "== 9" of
	/// this value as Attack's isAA flag.
	/// </summary>
	private int isWeaponIdx(bool isWeapon1)
	{
		int weapon = TableMgr.npc[tableIndex].Weapon1;
		if (isWeapon1 == false)
		{
			weapon = TableMgr.npc[tableIndex].Weapon2;
		}
		return TableMgr.npcWeapon[weapon].Index;
	}

	/// <summary>
	/// Decides from the weapon's AttackDirection whether a target at npcLocation can be hit: MATCH
	/// needs the same location as this unit, NOT_MATCH a different one, ALL any, and NOT_ATTACK
	/// none. For example, a ground unit (1) with a NOT_MATCH weapon checked against the plane
	/// (passed as 2) returns true.
	/// </summary>
	private bool isAttackDirection(bool isWeapon1, short npcLocation)
	{
		int weapon;
		if (isWeapon1)
		{
			weapon = TableMgr.npc[tableIndex].Weapon1;
		}
		else
		{
			weapon = TableMgr.npc[tableIndex].Weapon2;
		}

		short attDir = TableMgr.npcWeapon[weapon].AttackDirection;
		if (attDir == (int)ConstantUse.NPC_ATTACK_DIRECTION.NOT_ATTACK)
		{
			return false;
		}
		else if (attDir == (int)ConstantUse.NPC_ATTACK_DIRECTION.MATCH)
		{
			return (TableMgr.npc[tableIndex].Location == npcLocation);
		}
		else if (attDir == (int)ConstantUse.NPC_ATTACK_DIRECTION.NOT_MATCH)
		{
			return !(TableMgr.npc[tableIndex].Location == npcLocation);
		}
		else if (attDir == (int)ConstantUse.NPC_ATTACK_DIRECTION.ALL)
		{
			return true;
		}
		else
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("정의되지 않는 Weapon_Info");
			}
			return false;
		}
	}

	/// <summary>
	/// Finds targets, with mirrored code for groups 1 and 2. The plane comes first, and only if its
	/// fighter group differs from this unit's. Because the W2Range test sits in the else branch,
	/// weapon 2 is considered only at distances of W1Range or more. With W1Range 50 and W2Range
	/// 100, distance 30 tries only weapon 1, 70 tries only weapon 2, and 120 tries neither. The
	/// first acceptable NPC in list order is chosen, not the nearest one.
	/// </summary>
	private void WRange()
	{
		if (null == TagMgr.AirplaneCtl)
		{
			return;
		}

		bool isW1 = isWeapon(true);
		bool isW2 = isWeapon(false);

		if (isW1 || isW2)
		{
			if (isGroup(1))
			{
				if (airplaneTarget == null && TableMgr.fighter[TagMgr.AirplaneCtl.tableIndex].Group != TableMgr.npc[tableIndex].Group)
				{
					float dist = Vector3.Distance(transform.position, TagMgr.AirplaneCtl.transform.position);
					if (dist < TableMgr.npc[tableIndex].W1Range)
					{
						// 비행기는 공중(2) 위치로 판단
						if (isW1 && isAttackDirection(true, 2))
						{
							airplaneTarget = TagMgr.AirplaneCtl;
							SetState(STATE.USER_CHECK_STATE);
						}
					}
					else if (dist < TableMgr.npc[tableIndex].W2Range)
					{
						if (isW2 && isAttackDirection(false, 2))
						{
							airplaneTarget = TagMgr.AirplaneCtl;
							SetState(STATE.USER_CHECK_STATE);
						}
					} // else area
				} // airplane area

				// NPCs are searched only when no target of either kind is held, so a unit that has
				// just taken the plane skips this scan.
				if (null == npcTarget && null == airplaneTarget)
				{
					// Group 1 looks for targets in the group-2 list; the branch below does the
					// reverse.
					foreach (NPCCtl npc in TagMgr.NPCMgr.npc2)
					{
						if (null == npc)
						{
							continue;
						}

						// 지상(1), 공중(2)
						if (GetLocation() == 2)
						{
							// NPC 자신이 공중이면
							if (npc.GetLocation() == 2)
							{
								continue;
							}
						}

						// Distance is measured between origins, not collider surfaces.
						float dist = Vector3.Distance(transform.position, npc.transform.position);
						if (dist < TableMgr.npc[tableIndex].W1Range)
						{
							if (isW1 && isAttackDirection(true, TableMgr.npc[npc.tableIndex].Location))
							{
								npcTarget = npc;
								SetState(STATE.UNIT_CHECK_STATE);
								break;
							}
						}
						else if (dist < TableMgr.npc[tableIndex].W2Range)
						{
							if (isW2 && isAttackDirection(false, TableMgr.npc[npc.tableIndex].Location))
							{
								npcTarget = npc;
								SetState(STATE.UNIT_CHECK_STATE);
								break;
							}
						} // else area
					} // foreach
				} // NPCCtl area
			} // isGroup(1) area
			else if (isGroup(2))
			{
				if (airplaneTarget == null && TableMgr.fighter[TagMgr.AirplaneCtl.tableIndex].Group != TableMgr.npc[tableIndex].Group)
				{
					float dist = Vector3.Distance(transform.position, TagMgr.AirplaneCtl.transform.position);
					if (dist < TableMgr.npc[tableIndex].W1Range)
					{
						// 비행기는 공중(2) 위치로 판단
						if (isW1 && isAttackDirection(true, 2))
						{
							airplaneTarget = TagMgr.AirplaneCtl;
							SetState(STATE.USER_CHECK_STATE);
						}
					}
					else if (dist < TableMgr.npc[tableIndex].W2Range)
					{
						if (isW2 && isAttackDirection(false, 2))
						{
							airplaneTarget = TagMgr.AirplaneCtl;
							SetState(STATE.USER_CHECK_STATE);
						}
					}
				}

				if (null == npcTarget && null == airplaneTarget)
				{
					foreach (NPCCtl npc in TagMgr.NPCMgr.npc1)
					{
						if (null == npc)
						{
							continue;
						}

						// 지상(1), 공중(2)
						if (GetLocation() == 2)
						{
							// NPC 자신이 공중이면
							if (npc.GetLocation() == 2)
							{
								continue;
							}
						}

						float dist = Vector3.Distance(transform.position, npc.transform.position);
						if (dist < TableMgr.npc[tableIndex].W1Range)
						{
							if (isW1 && isAttackDirection(true, TableMgr.npc[npc.tableIndex].Location))
							{
								npcTarget = npc;
								SetState(STATE.UNIT_CHECK_STATE);
								break;
							}
						}
						else if (dist < TableMgr.npc[tableIndex].W2Range)
						{
							if (isW2 && isAttackDirection(false, TableMgr.npc[npc.tableIndex].Location))
							{
								npcTarget = npc;
								SetState(STATE.UNIT_CHECK_STATE);
								break;
							}
						}
					}
				}
			}
		} // isWeapon area
	}

	/// <summary>
	/// Slerp with deltaTime * speed eases the rotation toward the target instead of snapping. At 60
	/// fps with speed 10, each frame covers about a sixth of the remaining angle.
	/// </summary>
	public void Look(Vector3 pos, float speed)
	{
		Vector3 dirVector = pos - transform.position;
		Quaternion rotationDir = Quaternion.LookRotation(dirVector);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotationDir, Time.deltaTime * speed);
	}

	/// <summary>
	/// Faces directly away from pos. Air units in USER_VS_UNIT_G_BACK use this, so their forward
	/// Translate carries them away from the plane.
	/// </summary>
	public void LookInverse(Vector3 pos, float speed)
	{
		Vector3 dirVector = pos - transform.position;
		Quaternion rotationDir = Quaternion.LookRotation(-dirVector);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotationDir, Time.deltaTime * speed);
	}

	/// <summary>
	/// Per-frame order: pause and death stop everything, then the splash timer, the HP bar, target
	/// search and the state step. Because dead units return early, CheckJackpot never runs after
	/// death.
	/// </summary>
	protected void LateUpdate()
	{
		if (TagMgr.GameMgr.isPause)
		{
			return;
		}

		if (state == STATE.DIE)
		{
			return;
		}

		CheckJackpot();

		if (ishpBarInit == false &&
		    hpbar == null)
		{
			// The bar's style depends on whether the player's plane is in this unit's group.
			hpbar = TagMgr.GameUIMgr.CreateNpcHpBar(TagMgr.AirplaneCtl.isGroup(TableMgr.npc[tableIndex].Group));
			npcHpBar = hpbar.GetComponent<NpcHpBar>();
			if (hpbar != null)
			{
				ishpBarInit = true;
			}
		}

		if (ishpBarInit)
		{
			// The bar copies the mark's active flag. Renderers, icon and drop item are toggled
			// only when that flag changes, not every frame.
			if (mark != null && hpbar != null)
			{
				bool preCheck = hpbar.activeSelf;
				hpbar.SetActive(mark.activeSelf);
			
				if (preCheck != hpbar.activeSelf)
				{
					SetReander(hpbar.activeSelf);
					if (icon != null)
					{
						icon.SetActive(hpbar.activeSelf);
					}

					// 드랍아이템 출력
					if (dropItem != null)
					{
						dropItem.SetActive(hpbar.activeSelf);
					}
				}

				if (hpbar.activeSelf)
				{
					if (sphereCollider == null)
					{
						// Vector3.left * -1000 is (1000, 0, 0), which moves the bar out of view.
						hpbar.transform.position = Vector3.left * -1000.0f;
					}
					else
					{
						// A point two radii above the unit goes from the main camera's viewport to
						// the UI camera's world space, so the bar tracks the unit on screen.
						Vector3 screenPosition = TagMgr.GameUIMgr.camera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(transform.position + Vector3.up * sphereCollider.radius * 2.0f));
						hpbar.transform.position = screenPosition;

						npcHpBar.SetBar(hp, TableMgr.npc[tableIndex].HP);
					}
				}
			}
			else
			{
				if (icon != null)
				{
					icon.SetActive(false);
				}

				// 드랍아이템 출력
				if (dropItem != null)
				{
					dropItem.SetActive(false);
				}
			}
		}

		// WRange runs unless both targets are held.
		if (npcTarget == null || airplaneTarget == null)
		{
			WRange();
		}

		switch (state)
		{
		case STATE.IDLE:
			{
			}
			break;
		case STATE.MOVE:
			{
				// Inside 5 units of a waypoint, the unit moves to the next one and clears
				// npcTarget so WRange can choose again. At the last waypoint it enters MOVE_OK,
				// drops its targets and path, and runs the protect check once.
				if (null != nextMovePos)
				{
					if (Vector3.Distance(nextMovePos.transform.position, transform.position) > 5.0f)
					{
						if (null != animator)
						{
							if (animator.isHuman)
							{
								animator.Play(ANI_WALK, 0);
							}
						}

						// 열차인 경우
						if (tableIndex == 86 ||
						    tableIndex == 87 ||
						    tableIndex == 88 ||
						    tableIndex == 89 ||
						    tableIndex == 91 ||
						    tableIndex == 92 ||
						    tableIndex == 93 ||
						    tableIndex == 94)
						{
							// The listed indices are cars. They stand still whenever trainHead is
							// missing or not in MOVE, so they halt together with their head.
							if (null != trainHead && trainHead.IsState(STATE.MOVE))
							{
								Look(nextMovePos.transform.position, 10.0f);
								transform.Translate(Vector3.forward * Time.deltaTime * MoveSpeed());
							}
						}
						else
						{
							Look(nextMovePos.transform.position, 10.0f);
							transform.Translate(Vector3.forward * Time.deltaTime * MoveSpeed());
						}
					}
					else
					{
						if (null != nextMovePos.next)
						{
							nextMovePos = nextMovePos.next;
							npcTarget = null;
						}
						else
						{
							SetState(STATE.MOVE_OK);
							npcTarget = null;
							airplaneTarget = null;
							nextMovePos = null;

							if (TagMgr.NPCMgr.Protect_OnOff == true &&
							    isCheckProtect == false)
							{
								isCheckProtect = true;
								if (TagMgr.NPCMgr.CheckProtect(this))
								{
									TagMgr.NPCMgr.CheckResult();
								}
							}
						}
					}
				}
			}
			break;

		// 플레이어 공격
		case STATE.USER_CHECK_STATE:
			{
				// Runs for a single frame and chooses the engagement style. Ground units of the
				// stationary classes stop, IDX09 goes to the train state, and the rest roll: below
				// 20 back, below 30 forward, otherwise stop (a roll of 25 gives forward). Air
				// units of class IDX11 take the bomber state; the rest go back below 70, otherwise
				// forward.
				int location = GetLocation();
				int dirState = Global.GetRandom();
				if (location == 1)
				{
					// 주차 상태
					if (isClassStop())
					{
						SetState(STATE.USER_VS_UNIT_G_STOP);
					}
					else if (GetClass() == (int)CLASS_IDX.IDX09)
					{
						SetState(STATE.USER_VS_TRAIN_G_ATTACK);
					}
					else
					{
						if (20 > dirState)
						{
							SetState(STATE.USER_VS_UNIT_G_BACK);
						}
						else if (30 > dirState)
						{
							SetState(STATE.USER_VS_UNIT_G_FORWARD);
						}
						else
						{
							SetState(STATE.USER_VS_UNIT_G_STOP);
						}
					}
				}
				else
				{
					if (GetClass() == (int)CLASS_IDX.IDX11)
					{
						SetState(STATE.UNIT_VS_UNIT_BOMBER);
					}
					else
					{
						if (70 > dirState)
						{
							SetState(STATE.USER_VS_UNIT_G_BACK);
						}
						else
						{
							SetState(STATE.USER_VS_UNIT_G_FORWARD);
						}
					}
				}
			}
			break;
		case STATE.USER_VS_UNIT_G_BACK:
			{
				// Ground units turn only around the vertical axis, toward the plane projected to
				// their own height; air units face away. Weapon 2 is tried only in a frame when
				// weapon 1 does not fire. When neither fires, the unit keeps moving while the
				// plane is within W1Range. Otherwise it drops the target and returns through
				// SetStatePre.
				if (airplaneTarget != null)
				{
					if (GetLocation() == 1)
					{
						Look(new Vector3(airplaneTarget.transform.position.x, transform.position.y, airplaneTarget.transform.position.z), 10.0f);
					}
					else
					{
						LookInverse(airplaneTarget.transform.position, 2.0f);
					}

					W1CoolTime -= Time.deltaTime;
					W2CoolTime -= Time.deltaTime;
					if (Attack(TableMgr.npc[tableIndex].Weapon1, W1CoolTime, ref weapon1, airplaneTarget.transform.position, TableMgr.npc[tableIndex].W1DPower, TableMgr.npc[tableIndex].W1DRadius))
					{
						W1CoolTime = TableMgr.npc[tableIndex].W1CoolTime;
					}
					else if (Attack(TableMgr.npc[tableIndex].Weapon2, W2CoolTime, ref weapon2, airplaneTarget.transform.position, TableMgr.npc[tableIndex].W2DPower, TableMgr.npc[tableIndex].W2DRadius))
					{
						W2CoolTime = TableMgr.npc[tableIndex].W2CoolTime;
					}
					else
					{
						if (null != animator)
						{
							if (animator.isHuman)
							{
								animator.Play(ANI_WALK, 0);
							}
						}
						float dist = Vector3.Distance(transform.position, TagMgr.AirplaneCtl.transform.position);
						if (dist < TableMgr.npc[tableIndex].W1Range)
						{
							transform.Translate(Vector3.forward * Time.deltaTime * MoveSpeed());
						}
						else
						{
							airplaneTarget = null;
							SetStatePre();
						}
					}
				}
			}
			break;
		case STATE.USER_VS_UNIT_G_FORWARD:
			{
				if (airplaneTarget != null)
				{
					// Ground units aim at the plane's GetDownPos, air units at the plane itself,
					// with a slower turn rate than the other states.
					Vector3 pos;
					if (GetLocation() == 1)
					{
						pos = airplaneTarget.GetDownPos();
					}
					else
					{
						pos = airplaneTarget.transform.position;
					}
					Look(pos, 1.0f);

					W1CoolTime -= Time.deltaTime;
					W2CoolTime -= Time.deltaTime;
					bool isExistsT = airplaneTarget ? true : false;
					if (Attack(TableMgr.npc[tableIndex].Weapon1, W1CoolTime, ref weapon1, airplaneTarget.transform.position, TableMgr.npc[tableIndex].W1DPower, TableMgr.npc[tableIndex].W1DRadius, isExistsT))
					{
						W1CoolTime = TableMgr.npc[tableIndex].W1CoolTime;
					}
					else if (Attack(TableMgr.npc[tableIndex].Weapon2, W2CoolTime, ref weapon2, airplaneTarget.transform.position, TableMgr.npc[tableIndex].W2DPower, TableMgr.npc[tableIndex].W2DRadius, isExistsT))
					{
						W2CoolTime = TableMgr.npc[tableIndex].W2CoolTime;
					}
					else
					{
						if (null != animator)
						{
							if (animator.isHuman)
							{
								animator.Play(ANI_WALK, 0);
							}
						}
						float dist = Vector3.Distance(transform.position, TagMgr.AirplaneCtl.transform.position);
						if (dist < TableMgr.npc[tableIndex].W1Range)
						{
							transform.Translate(Vector3.forward * Time.deltaTime * MoveSpeed());
						}
						else
						{
							airplaneTarget = null;
							SetStatePre();
						}
					}
				}
			}
			break;
		case STATE.USER_VS_UNIT_G_STOP:
			{
				if (airplaneTarget != null)
				{
					// Classes IDX14-IDX16 fire without turning.
					if (TableMgr.npc[tableIndex].Class != (int)CLASS_IDX.IDX14 &&
					    TableMgr.npc[tableIndex].Class != (int)CLASS_IDX.IDX15 &&
					    TableMgr.npc[tableIndex].Class != (int)CLASS_IDX.IDX16)
					{
						Look(airplaneTarget.GetDownPos(), 10.0f);
					}

					W1CoolTime -= Time.deltaTime;
					W2CoolTime -= Time.deltaTime;
					// A single shot from either weapon ends the engagement: the target is dropped
					// and the previous state restored. The next shot needs WRange to find the
					// plane again and the cooldown to expire.
					if (Attack(TableMgr.npc[tableIndex].Weapon1, W1CoolTime, ref weapon1, airplaneTarget.transform.position, TableMgr.npc[tableIndex].W1DPower, TableMgr.npc[tableIndex].W1DRadius, true, isWeaponIdx(true) == 9))
					{
						W1CoolTime = TableMgr.npc[tableIndex].W1CoolTime;
						airplaneTarget = null;
						SetStatePre();
					}
					else if (Attack(TableMgr.npc[tableIndex].Weapon2, W2CoolTime, ref weapon2, airplaneTarget.transform.position, TableMgr.npc[tableIndex].W2DPower, TableMgr.npc[tableIndex].W2DRadius, true, isWeaponIdx(false) == 9))
					{
						W2CoolTime = TableMgr.npc[tableIndex].W2CoolTime;
						airplaneTarget = null;
						SetStatePre();
					}
				}
				else
				{
					if (null != animator)
					{
						if (animator.isHuman)
						{
							animator.Play(ANI_IDLE, 0, 0);
						}
					}
					// Zeroing W1's cooldown means the next countdown drops it below zero, so
					// weapon 1 can fire on the first frame of the next engagement.
					W1CoolTime = 0;
					SetState(STATE.IDLE);
				}
			}
			break;
		case STATE.UNIT_VS_UNIT_BOMBER:
			{
				// Follows the path while firing at half table power. Shots aim only at npcTarget.
				// With no npcTarget, bullets keep their spawn rotation (Quaternion.identity). With
				// no path, this state does nothing.
				if (null != nextMovePos)
				{
					if (Vector3.Distance(nextMovePos.transform.position, transform.position) > 5.0f)
					{
						if (null != animator)
						{
							if (animator.isHuman)
							{
								animator.Play(ANI_WALK, 0);
							}
						}

						Look(nextMovePos.transform.position, 10.0f);
						transform.Translate(Vector3.forward * Time.deltaTime * MoveSpeed());

						W1CoolTime -= Time.deltaTime;
						W2CoolTime -= Time.deltaTime;

						bool isExistsT = npcTarget != null;
						Vector3 t = isExistsT ? npcTarget.transform.position : Vector3.zero;
						if (Attack(TableMgr.npc[tableIndex].Weapon1, W1CoolTime, ref weapon1, t, TableMgr.npc[tableIndex].W1DPower / 2, TableMgr.npc[tableIndex].W1DRadius, isExistsT))
						{
							W1CoolTime = TableMgr.npc[tableIndex].W1CoolTime;
						}
						else if (Attack(TableMgr.npc[tableIndex].Weapon2, W2CoolTime, ref weapon2, t, TableMgr.npc[tableIndex].W2DPower / 2, TableMgr.npc[tableIndex].W2DRadius, isExistsT))
						{
							W2CoolTime = TableMgr.npc[tableIndex].W2CoolTime;
						}
					}
					else
					{
						if (null != nextMovePos.next)
						{
							nextMovePos = nextMovePos.next;
							npcTarget = null;
						}
						else
						{
							SetState(STATE.MOVE_OK);
							npcTarget = null;
							airplaneTarget = null;
							nextMovePos = null;

							if (TagMgr.NPCMgr.Protect_OnOff == true &&
							    isCheckProtect == false)
							{
								isCheckProtect = true;
								if (TagMgr.NPCMgr.CheckProtect(this))
								{
									TagMgr.NPCMgr.CheckResult();
								}
							}
						}
					}
				}
			}
			break;
		case STATE.USER_VS_TRAIN_G_ATTACK:
			{
				// Same path-and-fire pattern aimed at airplaneTarget. Reaching an intermediate
				// waypoint clears airplaneTarget rather than npcTarget.
				if (null != nextMovePos)
				{
					if (Vector3.Distance(nextMovePos.transform.position, transform.position) > 5.0f)
					{
						if (null != animator)
						{
							if (animator.isHuman)
							{
								animator.Play(ANI_WALK, 0);
							}
						}

						Look(nextMovePos.transform.position, 10.0f);
						transform.Translate(Vector3.forward * Time.deltaTime * MoveSpeed());

						W1CoolTime -= Time.deltaTime;
						W2CoolTime -= Time.deltaTime;

						bool isExistsT = airplaneTarget != null;
						Vector3 t = isExistsT ? airplaneTarget.transform.position : Vector3.zero;
						if (Attack(TableMgr.npc[tableIndex].Weapon1, W1CoolTime, ref weapon1, t, TableMgr.npc[tableIndex].W1DPower / 2, TableMgr.npc[tableIndex].W1DRadius, isExistsT))
						{
							W1CoolTime = TableMgr.npc[tableIndex].W1CoolTime;
						}
						else if (Attack(TableMgr.npc[tableIndex].Weapon2, W2CoolTime, ref weapon2, t, TableMgr.npc[tableIndex].W2DPower / 2, TableMgr.npc[tableIndex].W2DRadius, isExistsT))
						{
							W2CoolTime = TableMgr.npc[tableIndex].W2CoolTime;
						}
					}
					else
					{
						if (null != nextMovePos.next)
						{
							nextMovePos = nextMovePos.next;
							airplaneTarget = null;
						}
						else
						{
							SetState(STATE.MOVE_OK);
							npcTarget = null;
							airplaneTarget = null;
							nextMovePos = null;

							if (TagMgr.NPCMgr.Protect_OnOff == true &&
							    isCheckProtect == false)
							{
								isCheckProtect = true;
								if (TagMgr.NPCMgr.CheckProtect(this))
								{
									TagMgr.NPCMgr.CheckResult();
								}
							}
						}
					}
				}
			}
			break;

		case STATE.UNIT_CHECK_STATE:
			{
				// With a path, air units attack while moving and ground units choose by
				// Global.GetRandom(50) between resuming MOVE and stopping to fire. Without a path,
				// class IDX11 takes the bomber state and the rest stop.
				if (null != nextMovePos)
				{
					// 공중인 경우
					if (GetLocation() == 2)
					{
						SetState(STATE.UNIT_G_VS_AIR);
					}
					else
					{
						if (Global.GetRandom(50))
						{
							SetState(STATE.MOVE);
						}
						else
						{
							SetState(STATE.UNIT_G_VS_G_STOP);
						}
					}
				}
				else
				{
					// 공중 폭격기
					if (GetClass() == (int)CLASS_IDX.IDX11)
					{
						SetState(STATE.UNIT_VS_UNIT_BOMBER);
					}
					else
					{
						SetState(STATE.UNIT_G_VS_G_STOP);
					}
				}
			}
			break;
		case STATE.UNIT_G_VS_G_STOP:
			{
				// Fires at half table power at the target's effect1, or at its root. There is no
				// range check, so firing continues until npcTarget compares null, for example
				// after its GameObject is destroyed.
				if (npcTarget != null)
				{
					if (TableMgr.npc[tableIndex].Class != (int)CLASS_IDX.IDX14 &&
					    TableMgr.npc[tableIndex].Class != (int)CLASS_IDX.IDX15 &&
					    TableMgr.npc[tableIndex].Class != (int)CLASS_IDX.IDX16)
					{
						if (GetLocation() == 1)
						{
							Look(new Vector3(npcTarget.transform.position.x, transform.position.y, npcTarget.transform.position.z), 10.0f);
						}
						else
						{
							Look(npcTarget.transform.position, 10.0f);
						}
					}

					W1CoolTime -= Time.deltaTime;
					W2CoolTime -= Time.deltaTime;
					if (Attack(TableMgr.npc[tableIndex].Weapon1, W1CoolTime, ref weapon1, npcTarget.effect1 != null ? npcTarget.effect1.position : npcTarget.transform.position, TableMgr.npc[tableIndex].W1DPower / 2, TableMgr.npc[tableIndex].W1DRadius))
					{
						W1CoolTime = TableMgr.npc[tableIndex].W1CoolTime;
					}
					else if (Attack(TableMgr.npc[tableIndex].Weapon2, W2CoolTime, ref weapon2, npcTarget.effect1 != null ? npcTarget.effect1.position : npcTarget.transform.position, TableMgr.npc[tableIndex].W2DPower / 2, TableMgr.npc[tableIndex].W2DRadius))
					{
						W2CoolTime = TableMgr.npc[tableIndex].W2CoolTime;
					}
				}
				else
				{
					if (null != animator)
					{
						if (animator.isHuman)
						{
							animator.Play(ANI_IDLE, 0, 0);
						}
					}
					W1CoolTime = 0;
					SetState(STATE.IDLE);
				}
			}
			break;
		case STATE.UNIT_G_VS_AIR:
			{
				// Same pattern as the bomber state: it moves and fires at npcTarget when there is
				// one.
				if (null != nextMovePos)
				{
					if (Vector3.Distance(nextMovePos.transform.position, transform.position) > 5.0f)
					{
						if (null != animator)
						{
							if (animator.isHuman)
							{
								animator.Play(ANI_WALK, 0);
							}
						}

						Look(nextMovePos.transform.position, 10.0f);
						transform.Translate(Vector3.forward * Time.deltaTime * MoveSpeed());

						W1CoolTime -= Time.deltaTime;
						W2CoolTime -= Time.deltaTime;

						bool isExistsT = npcTarget != null;
						Vector3 t = isExistsT ? npcTarget.transform.position : Vector3.zero;
						if (Attack(TableMgr.npc[tableIndex].Weapon1, W1CoolTime, ref weapon1, t, TableMgr.npc[tableIndex].W1DPower / 2, TableMgr.npc[tableIndex].W1DRadius, isExistsT))
						{
							W1CoolTime = TableMgr.npc[tableIndex].W1CoolTime;
						}
						else if (Attack(TableMgr.npc[tableIndex].Weapon2, W2CoolTime, ref weapon2, t, TableMgr.npc[tableIndex].W2DPower / 2, TableMgr.npc[tableIndex].W2DRadius, isExistsT))
						{
							W2CoolTime = TableMgr.npc[tableIndex].W2CoolTime;
						}
					}
					else
					{
						if (null != nextMovePos.next)
						{
							nextMovePos = nextMovePos.next;
							npcTarget = null;
						}
						else
						{
							SetState(STATE.MOVE_OK);
							npcTarget = null;
							airplaneTarget = null;
							nextMovePos = null;

							if (TagMgr.NPCMgr.Protect_OnOff == true &&
							    isCheckProtect == false)
							{
								isCheckProtect = true;
								if (TagMgr.NPCMgr.CheckProtect(this))
								{
									TagMgr.NPCMgr.CheckResult();
								}
							}
						}
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Damage is applied first, and a result of zero or less runs the death sequence. Any other
	/// result spawns a hit effect and runs the objective checks. bulletidx selects the hit effect;
	/// CheckJackpot passes -1, which uses the defaults.
	/// </summary>
	public void CheckHP(int subHP, int bulletidx)
	{
		hp -= subHP;

		if (hp <= 0)
		{
			// Entering DIE first greys the unit (through SetState) and makes LateUpdate and
			// CollisionEnter's bullet branch skip it.
			SetState(STATE.DIE);

			TagMgr.NPCMgr.AddCnt(tableIndex);

			// Effects attach to effect1 when present, so they follow that part; otherwise they
			// attach to the root.
			if (-1 < TableMgr.npc[tableIndex].DieEffect)
			{
				GameObject effect;
				if (effect1 != null)
				{
					effect = TagMgr.EffectMgr.Create(TableMgr.npc[tableIndex].DieEffect, effect1.position);
					effect.transform.parent = effect1;
					effect.transform.localPosition = Vector3.zero;
					effect.transform.localRotation = Quaternion.identity;
				}
				else
				{
					effect = TagMgr.EffectMgr.Create(TableMgr.npc[tableIndex].DieEffect, transform.position);
					effect.transform.parent = transform;
					effect.transform.localPosition = Vector3.zero;
					effect.transform.localRotation = Quaternion.identity;
				}
			}
			if (-1 < TableMgr.npc[tableIndex].DieSound)
			{
				TagMgr.SoundMgr.PlaySoundEff(TableMgr.npc[tableIndex].DieSound);
			}
			if (-1 < TableMgr.npc[tableIndex].AfterEffect)
			{
				GameObject effect;
				if (effect1 != null)
				{
					effect = TagMgr.EffectMgr.CreateDontDelete(TableMgr.npc[tableIndex].AfterEffect, effect1.position);
					effect.transform.parent = effect1;
					effect.transform.localPosition = Vector3.zero;
					effect.transform.localRotation = Quaternion.identity;
				}
				else
				{
					effect = TagMgr.EffectMgr.CreateDontDelete(TableMgr.npc[tableIndex].AfterEffect, transform.position);
					effect.transform.parent = transform;
					effect.transform.localPosition = Vector3.zero;
					effect.transform.localRotation = Quaternion.identity;
				}
			}

			// Animated units play the death clip and lose their Rigidbody. For the listed classes,
			// a Rigidbody with Unity defaults, gravity on and not kinematic, is added only when
			// the field is null.
			if (animator != null)
			{
				animator.enabled = true;
				animator.Play(ANI_DIE);

				GameObject.DestroyObject(GetComponent<Rigidbody>());
			}
			else if (isClass(CLASS_IDX.IDX00) ||
			         isClass(CLASS_IDX.IDX01) ||
			         isClass(CLASS_IDX.IDX10) ||
			         isClass(CLASS_IDX.IDX11) ||
			         isClass(CLASS_IDX.IDX12) ||
			         isClass(CLASS_IDX.IDX13) ||
			         isClass(CLASS_IDX.IDX14))
			{
				if (null == rigidbody)
				{
					rigidbody = gameObject.AddComponent<Rigidbody>();
				}
			}

			// 폭탄 피격시 다른 유닛 이펙트 추가 노드 (사용중)
			if (TableMgr.npc[tableIndex].SplashDamage > -1 && gameObject.name != Jackpot)
			{
				// A splash unit turns its sphere collider into a trigger of SplashRadius on the
				// Default layer and renames itself to the Jackpot value. Units touching it then
				// arm delayed damage in CollisionEnter. Removing the collider and body after 0.2 s
				// limits that window, and the name check keeps this from running twice.
				gameObject.layer = LayerMask.NameToLayer("Default");
				SphereCollider c = gameObject.GetComponent<SphereCollider>();
				c.isTrigger = true;
				c.radius = TableMgr.npc[tableIndex].SplashRadius;
				gameObject.name = Jackpot;
				rigidbody.isKinematic = false;
				GameObject.Destroy(c, 0.2f);
				GameObject.Destroy(rigidbody, 0.2f);
			}

			if (icon != null)
			{
				GameObject.DestroyObject(icon);
			}
			if (mark != null)
			{
				GameObject.DestroyObject(mark);
			}
			if (hpbar != null)
			{
				GameObject.DestroyObject(hpbar);
			}
			// The listed indices and classes IDX14-IDX16 keep their GameObject. All others are
			// destroyed after 3 s. The collider is removed at once unless the unit splashes, since
			// the splash path removes its own.
			if (tableIndex != 85 &&
			    tableIndex != 90 &&
			    isClass(CLASS_IDX.IDX14) == false &&
			    isClass(CLASS_IDX.IDX15) == false &&
			    isClass(CLASS_IDX.IDX16) == false)
			{
				if (TableMgr.npc[tableIndex].SplashDamage <= -1)
				{
					GameObject.DestroyObject(GetComponent<Collider>());
				}
				GameObject.DestroyObject(gameObject, 3.0f);
			}
			else
			{
				if (TableMgr.npc[tableIndex].SplashDamage <= -1)
				{
					GameObject.DestroyObject(GetComponent<Collider>());
				}
			}

			// The drop is applied to the player immediately on death.
			if (item_ConsumableIdx > -1)
			{
				UseItemConsumableInGame(item_ConsumableIdx);
			}

			TagMgr.NPCMgr.AddDScore(TableMgr.npc[tableIndex].DScore);

			// 킬 또는 프로텍트 체크
			bool result = false;
			// result is true if either check reports a change. When the kill check already
			// returned true, the protect check still runs but its return is ignored, so
			// CheckResult is called at most once.
			if (TagMgr.NPCMgr.Kill_OnOff &&
			    isCheckKill == false)
			{
				result = TagMgr.NPCMgr.CheckKill(this);
			}

			if (TagMgr.NPCMgr.Protect_OnOff &&
			    isCheckProtect == false)
			{
				if (result)
				{
					TagMgr.NPCMgr.CheckProtect(this);
				}
				else
				{
					result = TagMgr.NPCMgr.CheckProtect(this);
				}
			}

			if (result)
			{
				TagMgr.NPCMgr.CheckResult();
			}

			// 보유 퀘스트 갱신 처리
			if ((int)CLASS_IDX.IDX00 <= TableMgr.npc[tableIndex].Class && (int)CLASS_IDX.IDX01 >= TableMgr.npc[tableIndex].Class)
			{
				// Each kill bumps the category counter and quest (0-3) plus quest 4. Daily
				// progress advances when the current daily quest type equals the category or 4.
				// IDX10 is caught by the aircraft branch first, so the vehicle branch only
				// receives IDX02-IDX09.
				NPCMgr.InfantryKilled ++;
				Constant.Instance.UpdateQuestNow (0, 1);

				Constant.Instance.UpdateQuestNow (4, 1);
				switch (TableMgr.dailyQuest_InfoList [0] [Constant.Instance.dailyQuestNum [0]].QuestType)
				{
				case 0:
				case 4:
					Constant.Instance.UpdateDailyQuestNow (0, 1);
					break;
				}
			}
			else if ((int)CLASS_IDX.IDX10 <= TableMgr.npc[tableIndex].Class && (int)CLASS_IDX.IDX13 >= TableMgr.npc[tableIndex].Class)
			{
				NPCMgr.AircraftsDestroyed ++;
				Constant.Instance.UpdateQuestNow (2, 1);

				Constant.Instance.UpdateQuestNow (4, 1);
				switch (TableMgr.dailyQuest_InfoList [0] [Constant.Instance.dailyQuestNum [0]].QuestType)
				{
				case 2:
				case 4:
					Constant.Instance.UpdateDailyQuestNow (0, 1);
					break;
				}
			}
			else if ((int)CLASS_IDX.IDX02 <= TableMgr.npc[tableIndex].Class && (int)CLASS_IDX.IDX10 >= TableMgr.npc[tableIndex].Class)
			{
				NPCMgr.VehiclesDestroyed ++;
				Constant.Instance.UpdateQuestNow (1, 1);

				Constant.Instance.UpdateQuestNow (4, 1);
				switch (TableMgr.dailyQuest_InfoList [0] [Constant.Instance.dailyQuestNum [0]].QuestType)
				{
				case 1:
				case 4:
					Constant.Instance.UpdateDailyQuestNow (0, 1);
					break;
				}
			}
			else if ((int)CLASS_IDX.IDX14 <= TableMgr.npc[tableIndex].Class && (int)CLASS_IDX.IDX16 >= TableMgr.npc[tableIndex].Class)
			{
				NPCMgr.BuildingsDestroyed ++;
				Constant.Instance.UpdateQuestNow (3, 1);

				Constant.Instance.UpdateQuestNow (4, 1);
				switch (TableMgr.dailyQuest_InfoList[0][Constant.Instance.dailyQuestNum[0]].QuestType)
				{
				case 3:
				case 4:
					Constant.Instance.UpdateDailyQuestNow (0, 1);
					break;
				}
			}
		}
		else
		{
			// Classes IDX00 and IDX02 use effectIndex and all other classes use splashEffectIndex.
			// A bulletidx of 3 sets both to 13, so bullet 3 hitting an IDX01 unit spawns effect
			// 13.
			int effectIndex = 18;
			int splashEffectIndex = 10;
			if (bulletidx == 3)
			{
				effectIndex = 13;
				splashEffectIndex = 13;
			}

			if (TableMgr.npc[tableIndex].Class == (int)CLASS_IDX.IDX00 || TableMgr.npc[tableIndex].Class == (int)CLASS_IDX.IDX02)
			{
				if (effect1 != null)
				{
					GameObject o = TagMgr.EffectMgr.Create(effectIndex, effect1.position);
					o.transform.parent = effect1;
					o.transform.localPosition = Vector3.zero;
					o.transform.localRotation = Quaternion.identity;
				}
				else
				{
					TagMgr.EffectMgr.Create(effectIndex, transform.position);
				}
			}
			else
			{
				if (effect1 != null)
				{
					GameObject o = TagMgr.EffectMgr.Create(splashEffectIndex, effect1.position);
					o.transform.parent = effect1;
					o.transform.localPosition = Vector3.zero;
					o.transform.localRotation = Quaternion.identity;
				}
				else
				{
					TagMgr.EffectMgr.Create(splashEffectIndex, transform.position);
				}
			}

			// Same objective check as on death, so non-lethal hits can also complete kill or
			// protect goals.
			bool result = false;
			if (TagMgr.NPCMgr.Kill_OnOff &&
			    isCheckKill == false)
			{
				result = TagMgr.NPCMgr.CheckKill(this);
			}

			if (TagMgr.NPCMgr.Protect_OnOff &&
			    isCheckProtect == false)
			{
				if (result)
				{
					TagMgr.NPCMgr.CheckProtect(this);
				}
				else
				{
					result = TagMgr.NPCMgr.CheckProtect(this);
				}
			}

			if (result)
			{
				TagMgr.NPCMgr.CheckResult();
			}
		}
	}

	/// <summary>
	/// Counts SplashTime down each frame. Once it goes below zero, the stored damage is applied
	/// once through CheckHP and the flag is cleared, so a 0.5 s SplashTime hits about half a second
	/// after contact.
	/// </summary>
	public void CheckJackpot()
	{
		if (isJackpot)
		{
			SplashTime -= Time.deltaTime;
			if (SplashTime < 0)
			{
				CheckHP(SplashDamage, -1);
				isJackpot = false;
			}
		}
	}

	/// <summary>
	/// First branch: another NPC-tagged object named with the Jackpot value arms delayed splash
	/// from that unit's table row, once until it fires. Second branch: a bullet on a different
	/// layer damages this living unit. When that bullet's name is "A" and this unit's group matches
	/// the plane's group, the game text is shown.
	/// </summary>
	protected void CollisionEnter(string name, GameObject o)
	{
		// 폭탄 피격시 다른 유닛 추가 노드 (사용중)
		if (TagMgr.isNPC(name) && Jackpot == o.name && isJackpot == false)
		{
			NPCCtl n = o.GetComponent<NPCCtl>();
			isJackpot = true;
			SplashDamage = TableMgr.npc[n.tableIndex].SplashDamage;
			SplashTime = TableMgr.npc[n.tableIndex].SplashTime;
		}
		// isDie에서 HP가 0이 되어 죽은 상태에서 중복 체크를 방지함
		else if (TagMgr.isBullet(name) && !IsState(STATE.DIE) && gameObject.layer != o.layer)
		{
			BulletCtl bullet = o.GetComponent<BulletCtl>();
			CheckHP(bullet.subHp, bullet.tableIndex);

			if ("A" == o.name)
			{
				if (isGroup(1))
				{
					if (TagMgr.AirplaneCtl.isGroup(1))
					{
						TagMgr.GameUIMgr.ActiveGameText();
					}
				}
				else if (isGroup(2))
				{
					if (TagMgr.AirplaneCtl.isGroup(2))
					{
						TagMgr.GameUIMgr.ActiveGameText();
					}
				}
			}
		}
	}

	/// <summary>
	/// Triggers and collisions both go to CollisionEnter with the other object's tag and
	/// GameObject.
	/// </summary>
	protected void OnTriggerEnter(Collider other)
	{
		CollisionEnter(other.transform.tag, other.transform.gameObject);
	}

	protected void OnCollisionEnter(Collision other)
	{
		CollisionEnter(other.transform.tag, other.transform.gameObject);
	}

	public bool isClass(CLASS_IDX idx)
	{
		return (TableMgr.npc[tableIndex].Class == (int)idx);
	}

	public bool IsState(STATE s)
	{
		return (state == s);
	}

	/// <summary>
	/// With a path, MOVE is resumed through SetState, which records statePre again. Otherwise
	/// statePre is restored directly, which skips SetState's side effects and leaves statePre
	/// unchanged. After IDLE → USER_CHECK_STATE → USER_VS_UNIT_G_BACK with no path, this returns to
	/// USER_CHECK_STATE, which rolls a new engagement the next frame.
	/// </summary>
	public void SetStatePre()
	{
		if (nextMovePos != null)
		{
			SetState(STATE.MOVE);
		}
		else
		{
			state = statePre;
		}
	}

	/// <summary>
	/// Only MOVE and DIE have side effects. MOVE makes the listed head indices the shared
	/// trainHead, and DIE greys the renderers. Calling SetState with the current state still
	/// overwrites statePre with that same state.
	/// </summary>
	public void SetState(STATE s)
	{
		switch (s)
		{
		case STATE.IDLE:
			{
			}
			break;
		case STATE.MOVE:
			{
				if (tableIndex == 85 ||
				    tableIndex == 90 ||
				    tableIndex == 221 ||
				    tableIndex == 222 ||
				    tableIndex == 223 ||
				    tableIndex == 224 ||
				    tableIndex == 225 ||
				    tableIndex == 226)
				{
					trainHead = this;
				}
			}
			break;
		case STATE.ATTACK:
			{
			}
			break;

		// 플레이어 공격
		case STATE.USER_CHECK_STATE:
			{
			}
			break;
		case STATE.USER_VS_UNIT_G_BACK:
			{
			}
			break;
		case STATE.USER_VS_UNIT_G_FORWARD:
			{
			}
			break;
		case STATE.USER_VS_UNIT_G_STOP:
			{
			}
			break;
		case STATE.USER_VS_TRAIN_G_ATTACK:
			{
			}
			break;
		case STATE.USER_VS_UNIT_AIR_BACK:
			{
			}
			break;
		case STATE.USER_VS_UNIT_AIR_FORWARD:
			{
			}
			break;

		// NPC 공격
		case STATE.UNIT_CHECK_STATE:
			{
			}
			break;
		case STATE.UNIT_G_VS_G_STOP:
			{
			}
			break;
		case STATE.UNIT_G_VS_G_MOVE:
			{
			}
			break;
		case STATE.UNIT_G_VS_AIR:
			{
			}
			break;

		case STATE.DIE:
			{
				SetDieColor();
			}
			break;
		case STATE.MOVE_OK:
			{
			}
			break;
		}

		statePre = state;
		state = s;
	}

	private void CreateBullet(int wIdx, ref Transform t, Vector3 targetPos, int power, int range, bool isExistsT = true)
	{
		// The bullet spawns at the muzzle transform, or at the unit without one. The fire effect is
		// parented to that muzzle, so it moves with it.
		GameObject o = TagMgr.BulletMgr.Create(TableMgr.npcWeapon[wIdx].BulletEffect, t != null ? t.position : transform.position, Quaternion.identity);

		if (-1 < TableMgr.npcWeapon[wIdx].FireSound)
		{
			TagMgr.SoundMgr.PlaySoundEff(TableMgr.npcWeapon[wIdx].FireSound);
		}

		if (-1 < TableMgr.npcWeapon[wIdx].FireEffectLink && t != null)
		{
			GameObject e = TagMgr.EffectMgr.Create(TableMgr.npcWeapon[wIdx].FireEffectLink, Vector3.zero);
			e.transform.parent = t;
			e.transform.localPosition = Vector3.zero;
			e.transform.localRotation = Quaternion.identity;
		}

		// The bullet takes this unit's group layer, so units on that same layer ignore it in
		// CollisionEnter.
		if (isGroup(1))
		{
			o.layer = LayerMask.NameToLayer("GROUP_1");
		}
		else if (isGroup(2))
		{
			o.layer = LayerMask.NameToLayer("GROUP_2");
		}

		// Without a target, the bullet keeps Quaternion.identity and flies along world forward.
		if (isExistsT)
		{
			o.transform.LookAt(targetPos);
		}
		BulletCtl b = o.GetComponent<BulletCtl>();
		// Range and power are copied as given. NPC-versus-NPC callers pass half the table power.
		b.Range = range;
		b.subHp = power;
	}

	/// <summary>
	/// coolTime is passed by value, so callers must reset the timer when this returns true. It
	/// returns true whenever the weapon is armed and cooled down, even if BulletEffect is -1 and
	/// nothing is fired, so the cooldown still restarts.
	/// </summary>
	private bool Attack(int wIdx, float coolTime, ref Transform t, Vector3 targetPos, int power, int range, bool isExistsT = true, bool isAA = false)
	{
		if (wIdx > 0 && coolTime < 0.0f)
		{
			if (null != animator)
			{
				if (animator.isHuman)
				{
					animator.Play(ANI_ATTACK, 0);
				}
			}

			if (-1 < TableMgr.npcWeapon[wIdx].BulletEffect)
			{
				CreateBullet(wIdx, ref t, targetPos, power, range, isExistsT);

				// 대공 유닛은 랜덤한 노이즈 효과 추가
				if (isAA)
				{
					// Adds left * r1 + right * r2, with r1 and r2 each in 60-109, so the net x
					// offset is r2 - r1, between -49 and +49. For example, r1 = 100 and r2 = 70
					// shift the flash 30 units toward negative x from the plane.
					Vector3 t2 = TagMgr.AirplaneCtl.transform.position;
					t2 += Vector3.left * Random.Range(60, 110);
					t2 += Vector3.right * Random.Range(60, 110);
					TagMgr.EffectMgr.Create((int)EFFECT_INDEX.NPC_ANTIAIR_ATTACK, t2);
				}
			}
			return true;
		}

		return false;
	}
}
