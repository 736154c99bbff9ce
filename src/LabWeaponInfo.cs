/*
 * Shows a fighter's weapon stats in the lab screen. SetValue takes a fighter index, reads that
 * fighter's row from TableMgr.fighter and its research bonuses from
 * TableMgr.GetResearchInstituteData, and adds each bonus to the base stat, capped at the table's
 * limit. It then writes the results into the UILabel fields for gun, bomb, rocket and flame
 * weapons. Boosted stats are shown as value, bonus and limit in colour-tagged markup. Other stats
 * are shown as plain table values.
 */
using UnityEngine;

public class LabWeaponInfo : MonoBehaviour {
	public UILabel gunName;	//총 이름
	public UILabel gunBulletCnt;	//총알 갯수
	public UILabel gunAccuracy;		//정확도
	public UILabel gunDamage;	//공격력
	public UILabel gunRate;	//발사속도
	public UILabel ReloadTime;	//재장전 시간
	
	public UILabel bombName;	//폭탄 이름
	public UILabel bombCnt;	//폭탄 갯수
	public UILabel bombAccuracy;		//정확도
	public UILabel bombDamage;	//공격력
	public UILabel bombRadius;	//폭팔범위
	
	public UILabel rocketName; 	//로켓 이름
	public UILabel rocketCnt;	//로켓 갯수
	public UILabel rocketAccuracy;		//정확도
	public UILabel rocketDamage;	//공격력
	public UILabel rocketRadius;	//폭팔범위
	
	public UILabel fireName; 	//화염 이름
	public UILabel fireBulletCnt;	//화염 갯수
	public UILabel fireAccuracy;		//정확도
	public UILabel fireDamage;	//공격력
	public UILabel fireRate;	//발사속도
	public UILabel fireReloadTime;	//재장전시간

	/// <summary>
	/// Colour-tagged pattern for a boosted stat: {0} is the capped value, {1} is the raw research
	/// bonus in green after a plus sign, and {2} is the limit. The n0 specifier adds group
	/// separators. For example, base 100, bonus 20 and limit 150 render as 120(+20) / 150.
	/// </summary>
	private string format = "[8C8AF1FF]{0:n0}[-][AFFF77FF](+{1})[-][8C8AF1FF] / {2:n0}[-]";
	/// <summary>
	/// Pattern for the flame reload time, where research lowers the value. {0} has no format
	/// specifier, so the float keeps its decimals (for example 1.5). The bonus appears after a
	/// minus sign.
	/// </summary>
	private string format2 = "[8C8AF1FF]{0}[-][AFFF77FF](-{1})[-][8C8AF1FF] / {2:n0}[-]";

	/// <summary>
	/// idx indexes TableMgr.fighter and is also passed to every research lookup. All labels must be
	/// assigned before this is called, because each one is written unconditionally.
	/// </summary>
	public void SetValue(int idx){
		int bulletHS = TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.BULLET_LOAD);	//연구소 로드치
		int bulletDPowerHS = TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.BULLET_POWER);	//연구소 공격치
		// Each boosted stat uses the same capping pattern: base plus bonus if that does not exceed
		// the Max field, otherwise the Max value. This amounts to taking the smaller of the two.
		// For example, base 30, bonus 5 and max 32 give 32. The label still shows the uncapped
		// bonus, so this would render as 32(+5) / 32.
		int bulletLoad = (TableMgr.fighter[idx].BulletLoad + bulletHS <= TableMgr.fighter[idx].MaxBulletLoad)?TableMgr.fighter[idx].BulletLoad + bulletHS : TableMgr.fighter[idx].MaxBulletLoad;	//총알 개수
		int bulletDPower = (TableMgr.fighter[idx].BulletDPower + bulletDPowerHS <= TableMgr.fighter[idx].MaxBulletDPower)?TableMgr.fighter[idx].BulletDPower + bulletDPowerHS : TableMgr.fighter[idx].MaxBulletDPower;	//총알 데미지
		
		int bombHS = TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.BOMB_LOAD);	//연구소 로드치
		int bombDPowerHS = TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.BOMB_POWER);	//연구소 공격치
		int bombDRandiusHS = TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.BOMB_RADIUS);	//연구소 범위치
		int bombLoad = (TableMgr.fighter[idx].BombLoad + bombHS <= TableMgr.fighter[idx].MaxBombLoad)?TableMgr.fighter[idx].BombLoad + bombHS : TableMgr.fighter[idx].MaxBombLoad;	//폭탄 개수
		int bombDPower = (TableMgr.fighter[idx].BombDPower + bombDPowerHS <= TableMgr.fighter[idx].MaxBombDPower)?TableMgr.fighter[idx].BombDPower + bombDPowerHS : TableMgr.fighter[idx].MaxBombDPower;	//폭탄 데미지
		int bombDRandius = (TableMgr.fighter[idx].BombDRadius + bombDRandiusHS <= TableMgr.fighter[idx].MaxBombDRadius)?TableMgr.fighter[idx].BombDRadius + bombDRandiusHS : TableMgr.fighter[idx].MaxBombDRadius;	//범위
		
		int rocketHS = TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.ROCKET_LOAD);	//연구소 로드치
		int rocketDPowerHS = TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.ROCKET_POWER);	//연구소 공격치
		int rocketDRandiusHS = TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.ROCKET_RADIUS);
		int rocketLoad = (TableMgr.fighter[idx].RocketLoad + rocketHS <= TableMgr.fighter[idx].MaxRocketLoad)?TableMgr.fighter[idx].RocketLoad + rocketHS : TableMgr.fighter[idx].MaxRocketLoad;	//로켓 개수
		int rocketDPower = (TableMgr.fighter[idx].RocketDPower + rocketDPowerHS <= TableMgr.fighter[idx].MaxRocketDPower)?TableMgr.fighter[idx].RocketDPower + rocketDPowerHS : TableMgr.fighter[idx].MaxRocketDPower;	//로켓 데미지
		int rocketDRandius = (TableMgr.fighter[idx].RocketDRadius + rocketDRandiusHS <= TableMgr.fighter[idx].MaxRocketDRadius)?TableMgr.fighter[idx].RocketDRadius + rocketDRandiusHS : TableMgr.fighter[idx].MaxRocketDRadius;		//범위

		int fireHS = TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.FIRE_LOAD);	//연구소 로드치
		int fireDPowerHS = TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.FIRE_POWER);	//연구소 공격치
		int fireRateHS = TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.FIRE_RATE);	//발사속도
		// This research value is counted in tenths of a second. It is divided by 10f below, so 15
		// means 1.5 seconds.
		int fireReload = TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.FIRE_RELOAD);	//연구소 재장전치
		int fireLoad = (TableMgr.fighter[idx].FireLoad + fireHS <= TableMgr.fighter[idx].MaxFireLoad)?TableMgr.fighter[idx].FireLoad + fireHS : TableMgr.fighter[idx].MaxFireLoad;	//화염 개수
		int fireDPower = (TableMgr.fighter[idx].FireDPower + fireDPowerHS <= TableMgr.fighter[idx].MaxFireDPower)?TableMgr.fighter[idx].FireDPower + fireDPowerHS : TableMgr.fighter[idx].MaxFireDPower;	//화염 데미지
		int fireRateOfFire = (TableMgr.fighter[idx].FireRateOfFire + fireRateHS <= TableMgr.fighter[idx].MaxFireRateOfFire)?TableMgr.fighter[idx].FireRateOfFire + fireRateHS : TableMgr.fighter[idx].MaxFireRateOfFire;
		// The comparison is reversed here: research subtracts from the reload time, and
		// MaxFireReloadTime acts as a floor. With base 3.0 and a research value of 15 the result
		// is 1.5. If MaxFireReloadTime were 2.0, the result would be 2.0 instead.
		float fireReloadTime = (TableMgr.fighter[idx].FireReloadTime - (fireReload/10f) >= TableMgr.fighter[idx].MaxFireReloadTime)?TableMgr.fighter[idx].FireReloadTime - (fireReload/10f): TableMgr.fighter[idx].MaxFireReloadTime;	//재장전 시간
		

		gunName.text 		= TableMgr.fighter[idx].GunModel;
		gunBulletCnt.text 	= string.Format(format, bulletLoad, bulletHS, TableMgr.fighter[idx].MaxBulletLoad);
		gunDamage.text 		= string.Format(format, bulletDPower, bulletDPowerHS, TableMgr.fighter[idx].MaxBulletDPower);
		// Accuracy, rate of fire and reload time for the gun have no research bonus. They are
		// shown straight from the table, rounded to whole numbers with group separators by n0.
		gunAccuracy.text 	= TableMgr.fighter[idx].BulletAccuracy.ToString("n0");
		gunRate.text 		= TableMgr.fighter[idx].RateOfFire.ToString("n0");
		ReloadTime.text		= TableMgr.fighter[idx].BulletReloadTime.ToString("n0");
		
		bombName.text 		= TableMgr.fighter[idx].BomModel;
		bombCnt.text 		= string.Format(format, bombLoad, bombHS, TableMgr.fighter[idx].MaxBombLoad);
		bombDamage.text 		= string.Format(format, bombDPower, bombDPowerHS, TableMgr.fighter[idx].MaxBombDPower);
		bombRadius.text		= string.Format(format, bombDRandius, bombDRandiusHS, TableMgr.fighter[idx].MaxBombDRadius);
		// Bomb accuracy is also shown unboosted. Bombs get no rate-of-fire or reload label.
		bombAccuracy.text 	= TableMgr.fighter[idx].BombAccuracy.ToString("n0");
	

		rocketName.text 	= TableMgr.fighter[idx].RocketModel;
		rocketCnt.text 		= string.Format(format, rocketLoad, rocketHS, TableMgr.fighter[idx].MaxRocketLoad);
		rocketDamage.text 	= string.Format(format, rocketDPower, rocketDPowerHS, TableMgr.fighter[idx].MaxRocketDPower);
		rocketRadius.text	= string.Format(format, rocketDRandius, rocketDRandiusHS, TableMgr.fighter[idx].MaxRocketDRadius);
		rocketAccuracy.text = TableMgr.fighter[idx].RocketAccuracy.ToString("n0");

		fireName.text 		= TableMgr.fighter[idx].FireModel;
		fireBulletCnt.text 	= string.Format(format, fireLoad, fireHS, TableMgr.fighter[idx].MaxFireLoad);
		fireDamage.text 	= string.Format(format, fireDPower, fireDPowerHS, TableMgr.fighter[idx].MaxFireDPower);
		fireAccuracy.text 	= TableMgr.fighter[idx].FireAccuracy.ToString("n0");
		// Unlike the gun's rate of fire, the flame rate of fire is boosted and capped. It
		// therefore uses the same value, bonus and limit display.
		fireRate.text 		= string.Format(format, fireRateOfFire, fireRateHS, TableMgr.fighter[idx].MaxFireRateOfFire);
		// "this." is required because the local float fireReloadTime declared above hides the
		// label field of the same name. The bonus is converted to seconds so that it matches the
		// value shown.
		this.fireReloadTime.text 	= string.Format(format2, fireReloadTime, fireReload/10f, TableMgr.fighter[idx].MaxFireReloadTime);
	}


	
}
