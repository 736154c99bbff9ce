/*
 * Rewrites seven main-menu labels every frame in LateUpdate from TableMgr.Text_UIGetText, so any
 * change in what that lookup returns shows on the next frame.
 */
using UnityEngine;

public class Main : MonoBehaviour {
    public UILabel questLable;
    public UILabel profileLable;
    public UILabel rankingLable;
    public UILabel storeLable;
    public UILabel techLabLable;
    public UILabel luckyboxLable;
    public UILabel missionLable;

    private void LateUpdate()
    {
        questLable.text = TableMgr.Text_UIGetText(163);
        profileLable.text = TableMgr.Text_UIGetText(6);
        rankingLable.text = TableMgr.Text_UIGetText(37);
        storeLable.text = TableMgr.Text_UIGetText(5);
        techLabLable.text = TableMgr.Text_UIGetText(4);
        luckyboxLable.text = TableMgr.Text_UIGetText(7);
        missionLable.text = TableMgr.Text_UIGetText(15);
    }
}
