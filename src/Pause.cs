/*
 * Pause menu. It fills its labels from TableMgr text, and every frame it shows the buyOff overlay
 * when the consumable selected by the static idx is of no use right now. Awake registers the
 * component in TagMgr, and Start resets idx to 3.
 */
using UnityEngine;

public class Pause : MonoBehaviour {
    public UILabel itemTitle;   
    public UILabel itemInfo;
    public UILabel gyroSet;
    public UILabel AbortMission;
    public UILabel continueLable;
    public UILabel buy;
    public UILabel VirtualPADSetting;

    public GameObject buyOff;
    
    /// <summary>
    /// Static, so the selection is shared by every Pause instance and kept across scenes until
    /// Start resets it.
    /// </summary>
    public static int idx = 3; // 0: P90램베어, 1:에어힐존, 2:MINIMI경기관총, 3:회피비행, 4:K-2 소총, 5:타우러스 MK-3 ,
    
	// Use this for initialization
    private void Awake()
    {
        TagMgr.Pause = this;
    }
	void Start () {
        idx = 3;
        buyOff.SetActive(false);

        TextUpdate();
	}

    public void TextUpdate()
    {
        itemTitle.text = TableMgr.Item_Consumable_Name(idx);
        itemInfo.text = TableMgr.Item_Consumable_Desc(idx);

        // Fixed UI text ids from the text table.
        gyroSet.text = TableMgr.Text_UIGetText(108);
        AbortMission.text = TableMgr.Text_UIGetText(50);
        continueLable.text = TableMgr.Text_UIGetText(51);
        buy.text = TableMgr.Text_UIGetText(106);

        VirtualPADSetting.text = TableMgr.Text_UIGetText(173);
    }

    void Update() {
        // The item's row is read every frame, so a change to idx elsewhere takes effect at once.
        int myTable = idx;
        int gold = TableMgr.item_consumable[myTable].PriceGold;
        int cash = TableMgr.item_consumable[myTable].PriceM;

        switch (TableMgr.item_consumable[myTable].ItemType)
        {
            case 1: // pay로 구입해야하는 타입

                // Type 1 is blocked only when both bombs and missiles are at or above their load
                // limits.
                if (
                    TagMgr.AirplaneCtl.bombCnt >= TagMgr.AirplaneCtl.bombLoad
                    &&
                    TagMgr.AirplaneCtl.missileCnt >= TagMgr.AirplaneCtl.rocketLoad
                )
                    buyOff.SetActive(true);
                else
                    buyOff.SetActive(false);
                break;
            case 2: // hp 한방 에어힐 타입
                // Blocked while HP is at or above the fighter table's HP for the current plane.
                if (TagMgr.AirplaneCtl.hp >= TableMgr.fighter[TagMgr.AirplaneCtl.tableIndex].HP)
                {
                    buyOff.SetActive(true);
                }
                else
                {
                    buyOff.SetActive(false);
                }
                break;
            // Types 3, 5, 7, 8 and 9 leave buyOff as it was last set.
            case 3: // 타입별 자동실행 ( 구입불가 )
                break;
            case 4: // 회피기동 ( 5초지속 )
                if (TagMgr.AirplaneCtl.AvoidabilityTime >= TableMgr.item_consumable[myTable].ServiceTime)
                {
                    buyOff.SetActive(true);
                }
                else
                {
                    buyOff.SetActive(false);
                }
                break;
            case 5: // 샷건
                break;
            case 6: // 겜바리
                // Reads the flag copied by MissionClear.Start, so TagMgr.MissionClear must already
                // be set. In dog fight mode the flag stays false.
                if (TagMgr.MissionClear.Protect_OnOff)
                {
                    buyOff.SetActive(true);
                }
                else
                    buyOff.SetActive(false);

                break;
            case 7: // 로켓사용
                break;
            case 8: // 토탈리셋
                break;
            case 9: // 미사일무제한
                break;
            default:
                break;
        }          
    }
}
