using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// The lab's airframe panel for one fighter: hp, top speed and turn rate with their research, and
/// the research steps used of its limit.
/// </summary>
public class FighterStatistic : MonoBehaviour
{
    public UILabel hp;
    public UILabel speed;
    public UILabel turnRate;
    public UILabel research;

    public void SetValue(int fighter)
    {
        hp.text = TableMgr.GetAirplaneData(fighter, TableMgr.eRESEARCH_TYPE.LIFE).ToString("n0");
        // The speed is shown in km/h, twelve to a table unit.
        speed.text = string.Format("{0:n0} km/h", TableMgr.GetAirplaneData(fighter, TableMgr.eRESEARCH_TYPE.MOVE_SPEED) * 12f);
        turnRate.text = TableMgr.fighter[fighter].TurnRate.ToString("n0");
        research.text = string.Format("{0} / {1}", Constant.Instance.GetResearchCnt(fighter), Constant.Instance.GetMaxResearchCnt(fighter));
    }
}
