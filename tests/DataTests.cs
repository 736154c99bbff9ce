using System;
using System.IO;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class DataTests
{
    static string NewSaveDir() { return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")); }

    [Fact]
    public void UserDataSurvivesARestart()
    {
        string dir = NewSaveDir();
        GameHost.Start(dir);
        Constant.Instance.Clear();
        Constant c = Constant.Instance;
        c.UpdateUser(120, 45, 6789);
        c.UdateUserAir(3, true);
        c.UpdateItem(4, 2);
        Assert.True(c.UpdateUpInfo(0, 0, (int)TableMgr.eRESEARCH_TYPE.FIRE_POWER));
        c.UpdateQuestLV(2);
        TableMgr.SaveForEncrypt(true);

        GameHost.Start(dir);
        Constant.Instance.Clear();
        TableMgr.LoadForDecrypt(false);
        c = Constant.Instance;
        Assert.Equal(new[] { 120, 45, 6789 }, new[] { c.userBP, c.userM, c.userGold });
        Assert.NotEqual('X', c.userAirplaneIdx[3]);
        Assert.Equal(2, c.userItems[4]);
        Assert.Equal(1, TableMgr.GetResearchInstituteCount(0, TableMgr.eRESEARCH_TYPE.FIRE_POWER));
        Assert.Equal(1, c.questLV[2]);
    }

    [Fact]
    public void ResearchHelpersReadTheFightersRow()
    {
        GameHost.Start(NewSaveDir());
        Constant.Instance.Clear();
        TableMgr.eRESEARCH_TYPE type = TableMgr.eRESEARCH_TYPE.BULLET_LOAD;
        int row = TableMgr.researchInstitute_Info.FindIndex(r => r.Grade == TableMgr.fighter[0].Grade && r.UPType == (short)type);

        Assert.True(Constant.Instance.UpdateUpInfo(0, 0, (int)type));
        Assert.Equal(TableMgr.fighter[0].BulletLoad + TableMgr.researchInstitute_Info[row].UPValue, TableMgr.GetAirplaneData(0, type));
        Assert.Equal(TableMgr.fighter[0].MaxBulletLoad, TableMgr.GetMaxData(0, type));
        Assert.Equal(TableMgr.researchInstitute_Info[row].PriceValue1 * 2, TableMgr.GetResearchInstitutePrice(0, type, row)[0]);
        Assert.Equal(0, TableMgr.GetResearchInstituteCount(0, TableMgr.eRESEARCH_TYPE.BULLET_POWER));
    }

    [Fact]
    public void QuestGoalAndRewardGrowWithTheLevel()
    {
        GameHost.Start(NewSaveDir());
        Constant.Instance.Clear();
        TableMgr.Quest_Info quest = TableMgr.quest_Info[0];
        Assert.Equal(1, TableMgr.GetQuestLV(0));
        Assert.Equal(quest.QuestValue, TableMgr.GetQuestMax(0));
        Constant.Instance.UpdateQuestLV(0);
        Assert.Equal(2 * quest.QuestValue, TableMgr.GetQuestMax(0));
        Assert.Equal(2 * quest.RewardValue, TableMgr.GetRewardValue(0));
    }

    [Fact]
    public void CryptWritesOneEncryptedLinePerLine()
    {
        string data = NewSaveDir();
        Directory.CreateDirectory(Path.Combine(data, "Resources", "11_table"));
        Directory.CreateDirectory(Path.Combine(data, "plain"));
        string[] lines = { "Index,Text", "1,Hello", "2,World" };
        File.WriteAllLines(Path.Combine(data, "plain", "sample.csv"), lines);
        GameHost.Start(NewSaveDir());
        EngineHost.DataPath = data;

        CSVTool tool = new GameObject("tool").AddComponent<CSVTool>();
        tool._Input = tool.gameObject.AddComponent<UIInput>();
        tool._Input.value = "sample";
        tool._OKPopup = new GameObject("ok");
        tool._OKPopup.SetActive(false);
        tool._Path = "/plain/";
        tool._Key = "table key";
        tool.Click_Crypt();

        string[] written = File.ReadAllLines(Path.Combine(data, "Resources", "11_table", "sample.csv"));
        Assert.Equal(lines.Length, written.Length);
        for (int i = 0; i < lines.Length; i++) Assert.NotEqual(lines[i], written[i]);
        Assert.True(tool._OKPopup.activeSelf);
    }
}
