/*
 * Drives the research lab through its UI: OpenLab starts a fresh save and opens the lab, and
 * Research scripts one step: the row's button, the popup's StartProcess, three frames, then
 * HidePopup. RowButton names the button of a table row in the form the call command takes, by
 * reading LabOnClick's private index field through reflection.
 */
using System.Linq;
using System.Reflection;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class LabTests
{
    static void OpenLab()
    {
        TestGame.Start(TestGame.NewSaveDir());
        TestGame.ToLobby();
        TestGame.Run("call MainUIMgr.Main_GoLab", "frames 2");
    }

    /// <summary>The lab's row button of a researchInstitute_Info row.</summary>
    static string RowButton(int row)
    {
        FieldInfo index = typeof(LabOnClick).GetField("index", BindingFlags.NonPublic | BindingFlags.Instance);
        // Buttons are counted until the one whose index equals the row: with indexes 4, 5 and 6
        // and row 6, n is 2, giving "LabOnClick#2". With no match, n is the number of buttons.
        int n = EngineHost.ActiveComponents<LabOnClick>().TakeWhile(b => (int)index.GetValue(b) != row).Count();
        return "LabOnClick#" + n;
    }

    static void Research(int row)
    {
        TestGame.Run("call " + RowButton(row) + ".Research", "frames 1", "call LabPopup.StartProcess", "frames 3", "call LabPopup.HidePopup");
    }

    [Fact]
    public void ResearchChargesBothPricesAndStopsAtFifteenAndAtTheLimit()
    {
        OpenLab();
        Constant c = Constant.Instance;
        int fighter = Lab.index;
        // The first row of the fighter's grade that has a second price, so that both prices can be
        // checked.
        TableMgr.ResearchInstitute_Info row = TableMgr.researchInstitute_Info.First(r => r.Grade == TableMgr.fighter[fighter].Grade && r.PriceType2 >= 0);
        TableMgr.eRESEARCH_TYPE type = (TableMgr.eRESEARCH_TYPE)row.UPType;
        // Fifty of the second price's item make the step affordable; the assert then expects 50
        // minus PriceValue2 left.
        c.UpdateItem(row.PriceType2, 50);
        int gold = c.userGold;
        float stat = TableMgr.GetAirplaneData(fighter, type);

        Research(row.Index);
        Assert.Equal(gold - row.PriceValue1, c.userGold);
        Assert.Equal(50 - row.PriceValue2, c.userItems[row.PriceType2]);
        Assert.Equal(1, TableMgr.GetResearchInstituteCount(fighter, type));
        Assert.NotEqual(stat, TableMgr.GetAirplaneData(fighter, type));

        while (TableMgr.GetResearchInstituteCount(fighter, type) < 15) c.UpdateUpInfo(fighter, row.PriceType1, row.UPType);
        gold = c.userGold;
        Research(row.Index);
        Assert.Equal(gold, c.userGold);
        Assert.Equal(15, TableMgr.GetResearchInstituteCount(fighter, type));

        // Setting the limit to the current count makes row 0's research refuse with the
        // LabLevelupLack message and leave gold unchanged.
        c.SetMaxResearchCnt(fighter, (byte)c.GetResearchCnt(fighter));
        TestGame.Run("call " + RowButton(0) + ".Research", "frames 1");
        Assert.Equal(gold, c.userGold);
        Assert.Equal(TableMgr.Text_MessageGetText((int)ePOPUP.LabLevelupLack), ((Popup)GameHost.Get("Popup")).text.text);
    }

    [Fact]
    public void UnlockChargesItsPriceAndUnlocksTheCannon()
    {
        OpenLab();
        Constant c = Constant.Instance;
        TableMgr.Fighter f = TableMgr.fighter[Lab.index];
        int held = c.GetUserItemCnt(f.UnlockPriceType);

        TestGame.Run("call Lab.ClickUnlock", "frames 1", "call Popup.PopupSelectOK", "frames 3");
        Assert.True(c.IsUnlocked(Lab.index));
        Assert.Equal(held - f.UnlockPriceValue, c.GetUserItemCnt(f.UnlockPriceType));
    }

    [Fact]
    public void ResetClearsTheStepsAndRepairRestoresTheFightersLimit()
    {
        OpenLab();
        Constant c = Constant.Instance;
        int fighter = Lab.index;
        Research(TableMgr.researchInstitute_Info.First(r => r.Grade == TableMgr.fighter[fighter].Grade).Index);
        Assert.Equal(1, c.GetResearchCnt(fighter));

        TestGame.Run("call Lab.ShowInitialization", "frames 1", "call LabChoicePopup.ClickGoldItem", "frames 1", "call LabPopup.StartProcess", "frames 3", "call LabPopup.HidePopup");
        Assert.Equal(0, c.GetResearchCnt(fighter));

        // The gold repair always raises the limit by two or more, up to the fighter's own.
        int max = TableMgr.fighter[fighter].MaxResearch;
        // Worked case: with a fighter maximum of 20, the limit starts at 19; a raise of two or
        // more would pass 20, so the limit must end at exactly 20.
        c.SetMaxResearchCnt(fighter, (byte)(max - 1));
        // 100000 gold is set so that the gold repair is affordable.
        c.UpdateUser(c.userBP, c.userM, 100000);
        TestGame.Run("call Lab.ShowRepair", "frames 1", "call LabChoicePopup.ClickGoldItem", "frames 3", "call LabPopup.HidePopup");
        Assert.Equal(max, c.GetMaxResearchCnt(fighter));
    }

    [Fact]
    public void OfflineResearchFinishesAndTheCannonShowsItsOwnAccuracy()
    {
        OpenLab();
        // "n0" formats with no decimals, so an accuracy of 85.6 must show as "86".
        Assert.Equal(TableMgr.fighter[Lab.index].FireAccuracy.ToString("n0"), Object.FindObjectOfType<LabWeaponInfo>().fireAccuracy.text);

        EngineHost.Reachability = NetworkReachability.NotReachable;
        int row = TableMgr.researchInstitute_Info.First(r => r.Grade == TableMgr.fighter[Lab.index].Grade).Index;
        TestGame.Run("call " + RowButton(row) + ".Research", "frames 1", "call LabPopup.StartProcess", "frames 3");
        // With no network, the research progress must still reach 1.
        Assert.Equal(1f, Object.FindObjectOfType<LabPopup>().progress.value);
    }
}
