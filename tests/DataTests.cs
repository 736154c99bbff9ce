/*
 * Checks that the CSV tool encrypts a plain table line by line and that missing session and
 * user-data keys read as null.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void CryptWritesOneEncryptedLinePerLine()
    {
        string data = TestGame.NewSaveDir();
        Directory.CreateDirectory(Path.Combine(data, "Resources", "11_table"));
        Directory.CreateDirectory(Path.Combine(data, "plain"));
        string[] lines = { "Index,Text", "1,Hello", "2,World" };
        File.WriteAllLines(Path.Combine(data, "plain", "sample.csv"), lines);
        GameHost.Start(TestGame.NewSaveDir());
        // The tool reads from and writes under this data folder, while the game's saves go to a
        // separate directory.
        EngineHost.DataPath = data;

        CSVTool tool = new GameObject("tool").AddComponent<CSVTool>();
        tool._Input = tool.gameObject.AddComponent<UIInput>();
        tool._Input.value = "sample";
        tool._OKPopup = new GameObject("ok");
        tool._OKPopup.SetActive(false);
        // The path is relative to DataPath and matches the plain folder made above; the encrypted
        // file is expected in Resources/11_table.
        tool._Path = "/plain/";
        tool._Key = "table key";
        tool.Click_Crypt();

        string[] written = File.ReadAllLines(Path.Combine(data, "Resources", "11_table", "sample.csv"));
        Assert.Equal(lines.Length, written.Length);
        // Three lines in must give three lines out, each different from its plain line.
        for (int i = 0; i < lines.Length; i++) Assert.NotEqual(lines[i], written[i]);
        Assert.True(tool._OKPopup.activeSelf);
    }

    [Fact]
    public void AMissingSessionOrUserFieldReadsAsNull()
    {
        SessionMgr.Instance.AddSession("gone", "1");
        SessionMgr.Instance.RemoveSession("gone");
        // A removed session key must read as null, the same as a key that was never set.
        Assert.Null(SessionMgr.Instance.GetSessionStr("gone"));
        Assert.Null(new UserDataMgr().GetDataStr("never"));
    }
}
