/*
 * Fills the fighter detail popup from TableMgr with the selected shop fighter's picture, grade
 * stars, hull stats and four weapon sections. SetPlane runs every LateUpdate, so the popup follows
 * StoreCtl.selectidx while open. OnEnable and the two scroll methods move the scroll view to
 * either end of its drag range.
 */
using UnityEngine;

public class storeinfo_popup : MonoBehaviour
{
    public UILabel plane_name;

    public UILabel p_Avoidance;
    public UISprite[] p_Grande;
    public UILabel p_hp;
    public UILabel p_MaxSpeed;
    public UILabel p_TurnRate;

    //Gun
    public UILabel GunName;
    public UILabel g_Accuracy;
    public UILabel g_Bullet;
    public UILabel g_Power;
    public UILabel g_RateofFire;
    public UILabel g_Reload;

    //Bomb
    public UILabel Bomb_model_name;
    public UILabel b_Accuracy;
    public UILabel b_Bomb;
    public UILabel b_BreachingRadius;
    public UILabel b_Power;
    public UILabel b_Reload;

    //Rocket
    public UILabel Rocket_model_name;
    public UILabel r_Accuracy;
    public UILabel r_Bullet;
    public UILabel r_BreachingRadius;
    public UILabel r_Power;
    public UILabel r_Reload;

    //AutoCannon
    public UILabel AutoCannonName;
    public UILabel a_Accuracy;
    public UILabel a_Bullet;
    public UILabel a_Power;
    public UILabel a_RateofFire;
    public UILabel a_Reload;

    public UITexture Plane_Texture;

    public UIScrollView scrollView;

    string format = "{0:n0} / {1:n0}";
    // Use this for initialization
    void OnEnable()
    {
        // Each opening puts the scroll view at drag amount 0 on both axes, the same spot
        // SetScrollViewUp uses, without updating scrollbars.
        scrollView.SetDragAmount(0, 0, false);
    }

    public void SetPlane()
    {
        // Shop rows map to fighter rows through FighterIndex, but the picture is taken from planes
        // by the shop index itself, so planes must follow shop_fighter order.
        int idx = TableMgr.shop_fighter[StoreCtl.selectidx].FighterIndex;
        Plane_Texture.mainTexture = TagMgr.Store.planes[StoreCtl.selectidx];
        plane_name.text = TableMgr.fighter[idx].Model;

        int grade = TableMgr.fighter[idx].Grade;//데이터에 따라.
        for (int i = 0; i < p_Grande.Length; i++)
        {
            // Stars up to the grade are filled. Grade 3 with five sprites gives three filled and
            // two default; a grade of zero or less leaves all default.
            if (i < grade)
                p_Grande[i].spriteName = "CM_img_diff_star";
            else
                p_Grande[i].spriteName = "CM_img_diff_stardefault";
        }

        p_hp.text = string.Format(format, TableMgr.fighter[idx].HP, TableMgr.fighter[idx].MaxHp);
        // As in the store panel, the second speed is MaxTopSpeed times 12.
        p_MaxSpeed.text = string.Format("{0:n0} / {1:n0} km", TableMgr.fighter[idx].TopSpeedUI, TableMgr.fighter[idx].MaxTopSpeed * 12);
        // Turn rate carries a per-second suffix here, unlike the store panel.
        p_TurnRate.text = TableMgr.fighter[idx].TurnRate.ToString("n0") + " / S";


        GunName.text = TableMgr.fighter[idx].GunModel;
        g_Accuracy.text = TableMgr.fighter[idx].BulletAccuracy.ToString("n0");
        g_Bullet.text = string.Format(format, TableMgr.fighter[idx].BulletLoad, TableMgr.fighter[idx].MaxBulletLoad);
        g_Power.text = string.Format(format, TableMgr.fighter[idx].BulletDPower, TableMgr.fighter[idx].MaxBulletDPower);
        // The gun's rate of fire is a single number, while the auto cannon's below shows a current
        // / max pair.
        g_RateofFire.text = TableMgr.fighter[idx].RateOfFire.ToString("n0");
        g_Reload.text = TableMgr.fighter[idx].BulletReloadTime.ToString("n0");

        Bomb_model_name.text = TableMgr.fighter[idx].BomModel;
        b_Accuracy.text = TableMgr.fighter[idx].BombAccuracy.ToString("n0");
        // BombLoad is already an n0 string, and a string argument ignores the {0:n0} specifier, so
        // its grouping comes from that ToString.
        b_Bomb.text = string.Format(format, TableMgr.fighter[idx].BombLoad.ToString("n0"), TableMgr.fighter[idx].MaxBombLoad);
        b_BreachingRadius.text = string.Format(format, TableMgr.fighter[idx].BombDRadius, TableMgr.fighter[idx].MaxBombDRadius);
        b_Power.text = string.Format(format, TableMgr.fighter[idx].BombDPower, TableMgr.fighter[idx].MaxBombDPower);

        Rocket_model_name.text = TableMgr.fighter[idx].RocketModel;
        r_Accuracy.text = TableMgr.fighter[idx].RocketAccuracy.ToString("n0");
        r_Bullet.text = string.Format(format, TableMgr.fighter[idx].RocketLoad, TableMgr.fighter[idx].MaxRocketLoad);
        r_BreachingRadius.text = string.Format(format, TableMgr.fighter[idx].RocketDRadius, TableMgr.fighter[idx].MaxRocketDRadius);
        r_Power.text = string.Format(format, TableMgr.fighter[idx].RocketDPower, TableMgr.fighter[idx].MaxRocketDPower);

        AutoCannonName.text = TableMgr.fighter[idx].FireModel;
        a_Accuracy.text = TableMgr.fighter[idx].FireAccuracy.ToString("n0");
        a_Bullet.text = string.Format(format, TableMgr.fighter[idx].FireLoad, TableMgr.fighter[idx].MaxFireLoad);
        a_Power.text = string.Format(format, TableMgr.fighter[idx].FireDPower, TableMgr.fighter[idx].MaxFireDPower);
        a_RateofFire.text = string.Format(format, TableMgr.fighter[idx].FireRateOfFire, TableMgr.fighter[idx].MaxFireRateOfFire);
        a_Reload.text = TableMgr.fighter[idx].FireReloadTime.ToString("n0");
    }
    void LateUpdate()
    {
        // Rebuilding every frame lets changes in TableMgr or the selection appear while the popup
        // is open, at the cost of reformatting every string each frame.
        SetPlane();
    }
    /// <summary>
    /// SetScrollViewUp and SetScrollViewDown jump to drag amounts 0 and 1 on both axes, the two
    /// ends of the scroll range.
    /// </summary>
    public void SetScrollViewUp()
    {
        scrollView.SetDragAmount(0, 0, false);
    }
    public void SetScrollViewDown()
    {
        scrollView.SetDragAmount(1, 1, false);
    }
}
