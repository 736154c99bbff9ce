/*
 * Tests store purchases. A fighter is bought with gold, and a package is granted only after a
 * Google IAB payment. Each test reads the ownership string and gold balance before and after the
 * purchase commands.
 */
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Opens the store and clicks the given entry, which sets StoreCtl.selectidx for the row the
    /// test reads.
    /// </summary>
    static void OpenStoreAt(int entry)
    {
        TestGame.Run("call MainUIMgr.Main_GoStore", "frames 2", "call StoreOnClick#" + entry + ".OnClick", "frames 1");
    }

    [Fact]
    public void AFighterIsBoughtOnlyWithEnoughGold()
    {
        TestGame.Start(TestGame.NewSaveDir());
        TestGame.ToLobby();
        Constant c = Constant.Instance;
        c.UpdateUser(c.userBP, c.userM, 100);
        string owned = c.userAirplaneIdx;
        OpenStoreAt(3);
        TableMgr.Shop_Fighter row = TableMgr.shop_fighter[StoreCtl.selectidx];
        TestGame.Run("call MainUIMgr.Store_Buy", "frames 1");
        Assert.Equal(owned, c.userAirplaneIdx);
        Assert.Equal(100, c.userGold);
        Assert.Equal(TableMgr.Text_MessageGetText((int)ePopup.notEnoughGold), ((Popup)GameHost.Get("Popup")).text.text);

        // The refusal popup is dismissed before the second attempt.
        TestGame.Run("call Popup.PopupOK");
        c.UpdateUser(c.userBP, c.userM, 20000);
        TestGame.Run("call MainUIMgr.Store_Buy", "frames 1");
        // userAirplaneIdx marks unowned fighters with 'X', so ownership shows as any other
        // character at FighterIndex.
        Assert.NotEqual('X', c.userAirplaneIdx[row.FighterIndex]);
        // Gold drops by exactly the row's price; for example, a price of 5000 leaves 15000.
        Assert.Equal(20000 - row.Price_Gold, c.userGold);
    }

    [Fact]
    public void APackageIsGrantedOnlyWhenPaid()
    {
        TestGame.Start(TestGame.NewSaveDir());
        TestGame.ToLobby();
        Constant c = Constant.Instance;
        string owned = c.userAirplaneIdx;
        int gold = c.userGold;
        // Before any payment, the package is expected to grant nothing and show message 27.
        TestGame.Run("call MainUIMgr.Main_GoPackage", "frames 1", "call Package.Click_Buy", "frames 2");
        Assert.Equal(owned, c.userAirplaneIdx);
        Assert.Equal(gold, c.userGold);
        Assert.Equal(TableMgr.Text_MessageGetText(27), ((Popup)GameHost.Get("Popup")).text.text);

        int package = Package.Instance._PackageList[0];
        // The package's SKU is looked up with the package number plus 6.
        GoogleIAB.Pay(MyGoogleIABEventListener.GetSku(package + 6));
        TestGame.Run("call MainUIMgr.Main_GoPackage", "frames 1", "call Package.Click_Buy", "frames 2");
        TableMgr.Package_Info info = TableMgr.package_Info[package];
        // Item type 0 names a fighter position in userAirplaneIdx, and type 1 with product 1 is a
        // gold amount.
        for (int i = 0; i < info.itemType.Length; i++)
        {
            if (info.itemType[i] == 0) Assert.NotEqual('X', c.userAirplaneIdx[info.itemProduct[i]]);
            if (info.itemType[i] == 1 && info.itemProduct[i] == 1) Assert.Equal(gold + info.itemValue[i], c.userGold);
        }
    }
}
