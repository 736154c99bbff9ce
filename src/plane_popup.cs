/*
 * Shows the stats of the fighter chosen by TagMgr.MainPivot, refreshing on one frame out of every
 * three. Each stat is the base value from TableMgr.fighter plus the matching research bonus. The
 * stats appear as bar fills or "X n" labels. While the fighter is locked, its auto-cannon count
 * shows as "?" and the lock icon replaces the cannon icon.
 */
using UnityEngine;

public class plane_popup : MonoBehaviour 
{
	public UILabel 		name;
	public UISprite 	hp;		
	public UISprite 	speed;	
	public UISprite 	turnRate;
	
	public GameObject iconLock;
	public GameObject iconAutoCannon;
	
	public UILabel  	bomb;	
	public UILabel  	missile;
	public UILabel  	gun;
	public UILabel  	autoCannon;
	
	private void LateUpdate()
	{
		// Returns unless frameCount is a multiple of 3, so SetInfo runs on frames 0, 3, 6 and so
		// on.
		if(0<Time.frameCount%3)
			return;
		SetInfo();
	}//LateUpdate()
	
	public void SetInfo()
	{
		// Does nothing while there is no MainPivot.
		if(TagMgr.MainPivot != null)
		{	
			int idx = TagMgr.MainPivot.GetTableIdx();

			// Every stat widget is optional and checked for null. The two icons are not checked.
			if( null!=name )
			{
				name.text = TableMgr.fighter[idx].Model;
			}
				
			if( null!=hp )
			{
				// Fill is (base + bonus) / 1700. For example, HP 1000 plus a bonus of 190 gives
				// 1190 / 1700 = 0.7.
				hp.fillAmount = (TableMgr.fighter[idx].HP + TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.HP))
				                 / 1700.0f;
			}
			
			if( null!=speed )
			{
				speed.fillAmount = (TableMgr.fighter[idx].TopSpeed + TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.SPEED))
				                                        / 26.0f;
			}
			
			if( null!=turnRate )
			{
				// Turn rate has no research bonus and is simply divided by 100.
				turnRate.fillAmount = TableMgr.fighter[idx].TurnRate / 100.0f;
			}

			
			if(null!=bomb)
			{
				bomb.text = "X " + (TableMgr.fighter[idx].BombLoad 
				                    + TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.BOMB_LOAD));
			}
			
			if(null != missile)
			{
				missile.text = "X " + (TableMgr.fighter[idx].RocketLoad 
				                       + TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.ROCKET_LOAD));
			}
			
			if(null != gun)
			{
				gun.text = "X " + (TableMgr.fighter[idx].BulletLoad
				                   + TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.BULLET_LOAD));
			}

			var isUnlock = AssemblyCSharp.Constant.Instance.IsUnlocked(idx);
			
			if(null != autoCannon)
			{
				// Shows the sum only for an unlocked fighter; a locked one reads "X ?".
				autoCannon.text = string.Format("X {0}", isUnlock ? (TableMgr.fighter[idx].FireLoad
				                                                     + TableMgr.GetResearchInstituteData(idx, TableMgr.eRESEARCH_TYPE.FIRE_LOAD)).ToString() : "?");
			}

			// Exactly one of the two icons is visible: the lock while locked, the auto-cannon once
			// unlocked.
			iconLock.SetActive(!isUnlock);
			iconAutoCannon.SetActive(isUnlock);
		}
	}//SetInfo()

}//END
