/*
 * Checks the pause menu's barrier and cash tab and the in-game ad offers, each in mission 0
 * started by TestGame.Sortie. Purchases are compared with gold and counters read before acting,
 * and popups are checked by the table message they show.
 */
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class PauseTests
{
    [Fact]
    public void TheBarrierIsChargedAndShieldsOnlyWhenAffordable()
    {
        TestGame.Sortie(0);
        Constant c = Constant.Instance;
        // Pause.idx is the consumable row that serves as the barrier.
        TableMgr.Item_Consumable barrier = TableMgr.item_consumable[Pause.idx];
        AirplaneCtl plane = TagMgr.AirplaneCtl;
        int gold = c.userGold;
        TestGame.Run("call GameUIMgr.InGame_Pause", "frames 1", "call GameUIMgr.Pause_ItemGet", "frames 1");
        Assert.Equal(gold - barrier.PriceGold, c.userGold);
        Assert.True(plane.isAvoidabilityTime);

        TestGame.Run("call Popup.PopupOK");
        float shield = plane.AvoidabilityTime;
        // Worked case: at a price of 500, gold is set to 499; it must stay 499, the shield time
        // must not change, and message 3 must show.
        c.UpdateUser(c.userBP, c.userM, barrier.PriceGold - 1);
        TestGame.Run("call GameUIMgr.Pause_ItemGet", "frames 1");
        Assert.Equal(barrier.PriceGold - 1, c.userGold);
        Assert.Equal(shield, plane.AvoidabilityTime);
        Assert.Equal(TableMgr.Text_MessageGetText(3), ((Popup)GameHost.Get("Popup")).text.text);
    }

    [Fact]
    public void TheCashTabPaysGoldOnlyForAPaidPurchase()
    {
        TestGame.Sortie(0);
        Constant c = Constant.Instance;
        int gold = c.userGold, freeAD = c.userFreeAD;
        // Exchange button 2 is clicked with no payment made, so gold and free ads stay as they
        // were and message 27 shows.
        TestGame.Run("call GameUIMgr.InGame_Pause", "frames 1", "call GameUIMgr.Pause_GoCash", "frames 1", "call ExchangeOnClick#2.Click_Buy", "frames 3");
        Assert.Equal(gold, c.userGold);
        Assert.Equal(freeAD, c.userFreeAD);
        Assert.Empty(TagMgr.GameUIMgr.waitPopup);
        Assert.Equal(TableMgr.Text_MessageGetText(27), ((Popup)GameHost.Get("Popup")).text.text);

        TestGame.Run("call Popup.PopupOK");
        // A payment for row 2's sku is made first, so the next click must pay the item's Gold and
        // set userFreeAD to 1.
        GoogleIAB.Pay(MyGoogleIABEventListener.GetSku(2));
        TestGame.Run("call ExchangeOnClick#2.Click_Buy", "frames 3");
        Assert.Equal(gold + TableMgr.item_consumable[TableMgr.shop_exchange[2].ItemIndex].Gold, c.userGold);
        Assert.Equal(1, c.userFreeAD);
        Assert.Empty(TagMgr.GameUIMgr.waitPopup);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheAdOfferAtLowHpGrantsItsItemOnce()
    {
        TestGame.Sortie(0);
        AirplaneCtl plane = TagMgr.AirplaneCtl;
        plane.hp = 10;
        TestGame.Run("frames 2");
        // Ten hp is low enough to bring up the ad offer within two frames.
        Assert.True(TagMgr.GameUIMgr.advertise.activeSelf);

        TestGame.Run("call GameUIMgr.ShowAd", "frames 1", "call PopupIngame.PopupSelectOK", "frames 2");
        int healed = plane.hp;
        Assert.True(healed > 10);
        // Taking the offer clears the chosen item index to -1, and a second drop to 10 hp must not
        // bring the offer back.
        Assert.Equal(-1, GameUIMgr.addItemConsumableInofIdx);
        plane.hp = 10;
        TestGame.Run("frames 2");
        Assert.False(TagMgr.GameUIMgr.advertise.activeSelf);

        // A half repair never takes hp down.
        plane.hp = plane.tHP;
        GameUIMgr.addItemConsumableInofIdx = TableMgr.item_consumable.FindIndex(i => i.RecoveryRate == 50);
        TagMgr.GameUIMgr.Pause_ItemAdd(false);
        Assert.Equal(plane.tHP, plane.hp);
    }

    [Fact]
    public void TheAdOfferOutOfAmmoRefillsTheMissilesOnce()
    {
        TestGame.Sortie(0);
        AirplaneCtl plane = TagMgr.AirplaneCtl;
        // With no missiles or bombs left, the ad offer appears and taking it refills both to their
        // loads; once used, it must not return.
        plane.missileCnt = plane.bombCnt = 0;
        TestGame.Run("frames 2");
        Assert.True(TagMgr.GameUIMgr.advertise.activeSelf);

        TestGame.Run("call GameUIMgr.ShowAd", "frames 1", "call PopupIngame.PopupSelectOK", "frames 2");
        Assert.Equal(plane.rocketLoad, plane.missileCnt);
        Assert.Equal(plane.bombLoad, plane.bombCnt);
        plane.missileCnt = 0;
        TestGame.Run("frames 2");
        Assert.False(TagMgr.GameUIMgr.advertise.activeSelf);
    }
}
