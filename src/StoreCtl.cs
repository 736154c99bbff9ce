/*
 * Shows only the shop entries whose Group matches the player's userGroup. It also picks the
 * starting selection in the static selectidx, which StoreOnClick, Store and StorePivot read.
 */
using AssemblyCSharp;
using UnityEngine;

public class StoreCtl : MonoBehaviour
{
    public GameObject[] objects;

    public static int selectidx;
    public static bool isPress;

    void Awake()
    {
        TagMgr.StoreCtl = this;
        Reset();
    }
    public void Reset()
    {
        // objects must hold at least one entry per shop_fighter row. For a userGroup other than 1
        // or 2, nothing is toggled and selectidx is left unchanged. For group 2 with 10 rows,
        // selectidx becomes 5.
        for (int i = 0; i < TableMgr.shop_fighter.Count; i++)
        {
            if (Constant.Instance.userGroup == 1)
            {
                if (TableMgr.shop_fighter[i].Group != Constant.Instance.userGroup)
                {
                    objects[i].SetActive(false);
                }
                else
                {
                    objects[i].SetActive(true);
                }
                selectidx = 0;
            }
            else if (Constant.Instance.userGroup == 2)
            {
                if (TableMgr.shop_fighter[i].Group != Constant.Instance.userGroup)
                {
                    objects[i].SetActive(false);
                }
                else
                {
                    objects[i].SetActive(true);
                }
                selectidx = TableMgr.shop_fighter.Count / 2;
            }
        }
    }
}
