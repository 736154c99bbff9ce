/*
 * Fills the fighter shop panel's name, stats, price and camp icons from the TableMgr row chosen by
 * StoreCtl.selectidx. It also toggles between the store view and its info popup. It registers
 * itself as TagMgr.Store so other components can reach its planes textures and store object. It
 * rewrites its labels every LateUpdate, so a new selection shows within a frame.
 */
using UnityEngine;

public class Store : MonoBehaviour
{
    public UILabel name;
    public UILabel hp;
    public UILabel MaxSpeed;
    public UILabel TurnRate;
    public UILabel avoidance;
    public UILabel price;
    public UISprite M;
    public UISprite G;

    public UISprite CampA;
    public UISprite CampC;

    public GameObject store;
    public GameObject store_info_popup;

    public Texture[] planes;
    public UILabel storeLable;
    public UILabel buyLable;

    string format = "{0:n0} / {1:n0}";
    void Awake()
    {
        TagMgr.Store = this;
    }
    // Use this for initialization
    void Start()
    {
        TagMgr.Store = this;
        UpdateInof();
    }

    /// <summary>
    /// Each re-enable returns to the store view with the popup hidden.
    /// </summary>
    void OnEnable()
    {
        store.SetActive(true);
        store_info_popup.SetActive(false);
    }

    public void UpdateInof()
    {
        // A positive gold price shows the G icon and that price. Otherwise the M icon and Price_M
        // are shown, even if that price is zero too.
        if (TableMgr.shop_fighter[StoreCtl.selectidx].Price_Gold > 0)
        {
            G.gameObject.SetActive(true);
            M.gameObject.SetActive(false);
            price.text = TableMgr.shop_fighter[StoreCtl.selectidx].Price_Gold.ToString("n0");
        }
        else
        {
            G.gameObject.SetActive(false);
            M.gameObject.SetActive(true);
            price.text = TableMgr.shop_fighter[StoreCtl.selectidx].Price_M.ToString("n0");
        }

        int idx = TableMgr.shop_fighter[StoreCtl.selectidx].FighterIndex;

        name.text = TableMgr.fighter[idx].Model;
        hp.text = string.Format(format, TableMgr.fighter[idx].HP, TableMgr.fighter[idx].MaxHp);
        // The second number is MaxTopSpeed times 12, so a MaxTopSpeed of 50 shows as 600 km.
        MaxSpeed.text = string.Format("{0:n0} / {1:n0} km", TableMgr.fighter[idx].TopSpeedUI, TableMgr.fighter[idx].MaxTopSpeed * 12);
        //초당 각도
        TurnRate.text = TableMgr.fighter[idx].TurnRate.ToString("n0");

        // Groups other than 1 and 2 leave both camp sprites as they were.
        if (TableMgr.shop_fighter[StoreCtl.selectidx].Group == 1)
        {
            CampA.gameObject.SetActive(true);
            CampC.gameObject.SetActive(false);
        }
        else if (TableMgr.shop_fighter[StoreCtl.selectidx].Group == 2)
        {
            CampA.gameObject.SetActive(false);
            CampC.gameObject.SetActive(true);
        }

    }
    // Update is called once per frame
    void LateUpdate()
    {
        storeLable.text = TableMgr.Text_UIGetText(5);
        buyLable.text = TableMgr.Text_UIGetText(106);
        UpdateInof();
    }

    public void GoInfo()
    {
        store.SetActive(false);
        store_info_popup.SetActive(true);
    }
    public void GoStore()
    {
        store.SetActive(true);
        store_info_popup.SetActive(false);
    }
}
