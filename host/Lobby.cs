// The lobby scene (MainUIScene): the manager, its screens and the objects they look up.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The screens are built first and hidden. MainUIMgr then receives them through screens in the
    /// order main, store, lab, quest, option, the three rankings, package, which differs from the
    /// order in which they were built. The Scene wrapper fills every root afterwards, UI Root and
    /// MainUIMgr alike.
    /// </summary>
    static void MainUIScene()
    {
        // The screens wait, inactive, until the manager has loaded the fighters and shows one.
        Transform ui = Node("UI Root", null).transform;
        GameObject main = MainScreen(ui);
        GameObject option = OptionScreen(ui);
        GameObject store = StoreScreen(ui);
        GameObject lab = LabScreen(ui);
        GameObject quest = QuestScreen(ui);
        // One rank_slot prefab is shared by all three ranking controllers.
        GameObject rankSlot = Asset("rank_slot", typeof(RankOnClick));
        RankingCtl all = Node("Ranking", ui, typeof(RankingCtl)).GetComponent<RankingCtl>();
        all.rank_slot = rankSlot;
        RankingNationCtl nations = Node("RankingNation", ui, typeof(RankingNationCtl)).GetComponent<RankingNationCtl>();
        nations.rank_slot = rankSlot;
        // Three flag sprites, three name labels and three score labels, each at index 0 to 2,
        // under RankingNation.
        nations.nation = Enumerable.Range(0, 3).Select(i => Node("flag" + i, nations.transform, typeof(UISprite)).GetComponent<UISprite>()).ToArray();
        nations.name = Enumerable.Range(0, 3).Select(i => Node("nation" + i, nations.transform, typeof(UILabel)).GetComponent<UILabel>()).ToArray();
        nations.score = Enumerable.Range(0, 3).Select(i => Node("score" + i, nations.transform, typeof(UILabel)).GetComponent<UILabel>()).ToArray();
        RankingNationMyCtl country = Node("RankingNationMy", ui, typeof(RankingNationMyCtl)).GetComponent<RankingNationMyCtl>();
        country.rank_slot = rankSlot;
        GameObject package = PackageScreen(ui);
        GameObject[] screens = { main, store, lab, quest, option, all.gameObject, nations.gameObject, country.gameObject, package };
        foreach (GameObject screen in screens) screen.SetActive(false);

        // The manager is a root of its own, outside UI Root; its popups are prefabs, and Anchor is
        // a node under UI Root.
        MainUIMgr mgr = Node("MainUIMgr", null, typeof(MainUIMgr)).GetComponent<MainUIMgr>();
        mgr._Popup = Asset("Popup", typeof(Popup));
        mgr._WaitPopup = Asset("WaitPopup", typeof(WaitPopup));
        mgr.Anchor = Node("Anchor", ui).transform;
        mgr.screens = screens;

        // Same layout as in GameUIScene: a hidden panel, seven labels, then the tilt, tiltPad and
        // pad nodes.
        VirtualPADSetting pad = Node("VirtualPADSetting", ui, typeof(VirtualPADSetting)).GetComponent<VirtualPADSetting>();
        pad._Visible = Node("panel", pad.transform);
        pad._Visible.SetActive(false);
        pad._Label = Labels(pad._Visible.transform, "mode", "hint1", "hint2", "hint3", "hint4", "hint5", "ok");
        pad._Type = new[] { Node("tilt", pad._Visible.transform), Node("tiltPad", pad._Visible.transform), Node("pad", pad._Visible.transform) };

        // Item_Popup carries a UIPanel and, unlike the screens, is left active.
        Node("Item_Popup", ui, typeof(UIPanel), typeof(Item_Popup));
    }

    static GameObject MainScreen(Transform parent)
    {
        // Main carries GooglePlayCtl on the same object, so deactivating Main deactivates both.
        GameObject main = Node("Main", parent, typeof(Main), typeof(GooglePlayCtl));

        // The pivot prefab comes from Asset; curLeft and curRight hold one node each, and modelIdx
        // starts empty.
        MainPivot pivot = Node("MainPivot", main.transform, typeof(MainPivot)).GetComponent<MainPivot>();
        pivot.pivot = Asset("pivot", typeof(AirtPlanePivot));
        pivot.curLeft = new[] { Node("curLeft", pivot.transform) };
        pivot.curRight = new[] { Node("curRight", pivot.transform) };
        pivot.modelIdx = new int[0];

        // After this comes one Item per item_info row from row 2 on, with the row count read while
        // the scene builds. With five rows, item_2 to item_4 get itemIdx 2 to 4; with two rows or
        // fewer, none is made.
        Node("plane_popup", main.transform, typeof(plane_popup));

        // The consumable items the player holds; pressing one shows its info.
        for (int i = 2; i < TableMgr.item_info.Count; i++)
            Node("item_" + i, main.transform, typeof(Item)).GetComponent<Item>().itemIdx = i;
        return main;
    }

    static GameObject StoreScreen(Transform parent)
    {
        // planes and objects both have one entry per shop_fighter row, in table order. The
        // textures are 4 by 4 blanks named plane_ plus FighterIndex, and each entry carries an idx
        // equal to its position.
        Store store = Node("Store", parent, typeof(Store)).GetComponent<Store>();
        store.store = Node("store", store.transform);
        store.planes = TableMgr.shop_fighter.Select((row, i) => (Texture)new Texture2D(4, 4) { name = "plane_" + row.FighterIndex }).ToArray();
        StoreCtl ctl = Node("StoreCtl", store.store.transform, typeof(StoreCtl)).GetComponent<StoreCtl>();
        ctl.objects = TableMgr.shop_fighter.Select((row, i) =>
        {
            GameObject entry = Node("entry_" + i, ctl.transform, typeof(UISprite), typeof(TweenColor), typeof(StoreOnClick));
            entry.GetComponent<StoreOnClick>().idx = i;
            return entry;
        }).ToArray();
        Node("StorePivot", store.store.transform, typeof(StorePivot)).GetComponent<StorePivot>().pivot = Asset("pivot", typeof(AirtPlanePivot));
        // Five star sprites for the info popup, which Store reaches through store_info_popup.
        storeinfo_popup info = Node("store_info_popup", store.transform, typeof(storeinfo_popup)).GetComponent<storeinfo_popup>();
        info.p_Grande = Enumerable.Range(0, 5).Select(i => Node("star" + i, info.transform, typeof(UISprite)).GetComponent<UISprite>()).ToArray();
        store.store_info_popup = info.gameObject;
        return store.gameObject;
    }

    static GameObject LabScreen(Transform parent)
    {
        // Lab gets its own five stars, at index 0 to 4.
        Lab lab = Node("Lab", parent, typeof(Lab)).GetComponent<Lab>();
        lab.stars = Enumerable.Range(0, 5).Select(i => Node("star" + i, lab.transform, typeof(UISprite)).GetComponent<UISprite>()).ToArray();
        // The price shows only on the unlock panels of a locked fighter.
        lab.unlock01 = Node("unlock01", lab.transform);
        lab.unlock02 = Node("unlock02", lab.transform);
        // unlockItem and unlockValue both sit under unlock01; unlock02 is an empty node.
        lab.unlockItem = new[] { Node("unlockItem", lab.unlock01.transform, typeof(UISprite)).GetComponent<UISprite>() };
        lab.unlockValue = Labels(lab.unlock01.transform, "unlockValue");
        // Asset filled the row before button existed, so Fill runs again: button is already set
        // and stays, while the UIButton's own null fields get blanks.
        GameObject row = Asset("LabItem", typeof(LabOnClick));
        row.GetComponent<LabOnClick>().button = Node("button", row.transform, typeof(UIButton)).GetComponent<UIButton>();
        Fill(row);
        // One LabGrid per researchTab row, named grid_ plus TabType. All of them share the one row
        // prefab as item.
        lab.grids = TableMgr.researchTab.Select(tab =>
        {
            LabGrid grid = Node("grid_" + tab.TabType, lab.transform, typeof(UIGrid), typeof(LabGrid)).GetComponent<LabGrid>();
            grid.tabIndex = tab.TabType;
            grid.item = row;
            return grid;
        }).ToArray();
        // The lab popup holds a processing node with a label and a slider. Both it and the choice
        // popup start hidden inside Lab.
        lab.labPopup = Node("LabPopup", lab.transform, typeof(LabPopup)).GetComponent<LabPopup>();
        lab.labPopup.processing = Node("processing", lab.labPopup.transform);
        lab.labPopup.msgProcessing = Labels(lab.labPopup.processing.transform, "msgProcessing")[0];
        lab.labPopup.progress = Node("progress", lab.labPopup.processing.transform, typeof(UISlider)).GetComponent<UISlider>();
        lab.labPopup.gameObject.SetActive(false);
        lab.choicePopup = Node("LabChoicePopup", lab.transform, typeof(LabChoicePopup)).GetComponent<LabChoicePopup>();
        lab.choicePopup.gameObject.SetActive(false);
        return lab.gameObject;
    }

    static GameObject QuestScreen(Transform parent)
    {
        // The Quest panel holds four labels, in the order title, tab, questTab, dailyTab, and a
        // UIGrid.
        Quest quest = Node("Quest", parent, typeof(Quest)).GetComponent<Quest>();
        quest._Visible = Node("panel", quest.transform);
        quest._Label = Labels(quest._Visible.transform, "title", "tab", "questTab", "dailyTab");
        quest._Grid = Node("grid", quest._Visible.transform, typeof(UIGrid)).GetComponent<UIGrid>();
        return quest.gameObject;
    }

    /// <summary>A row of the quest list (Resources "QuestItem" and "DailyQuestItem").</summary>
    static GameObject QuestRow(string path)
    {
        // Registered for both the QuestItem and DailyQuestItem folders. Any path other than
        // QuestItem gets the daily row, which has a fifth label, reward2, and two icons.
        if (path == "QuestItem")
        {
            QuestItem quest = Node(path, null, typeof(QuestItem)).GetComponent<QuestItem>();
            quest._Label = Labels(quest.transform, "title", "order", "progress", "reward");
            return quest.gameObject;
        }
        DailyQuestItem daily = Node(path, null, typeof(DailyQuestItem)).GetComponent<DailyQuestItem>();
        daily._Label = Labels(daily.transform, "title", "order", "progress", "reward", "reward2");
        daily._SpriteItem = new[] { Node("icon", daily.transform, typeof(UISprite)).GetComponent<UISprite>(), Node("icon2", daily.transform, typeof(UISprite)).GetComponent<UISprite>() };
        return daily.gameObject;
    }

    static GameObject PackageScreen(Transform parent)
    {
        Package package = Node("Package", parent, typeof(Package)).GetComponent<Package>();
        package._Visible = Node("panel", package.transform);
        // Three item slots, each with an icon and a count at the same index. _Label ends up in the
        // order title, info, fixedPrice, price, with the last two under their own price nodes.
        Transform panel = package._Visible.transform;
        package._ItemObj = Enumerable.Range(0, 3).Select(i => Node("item" + i, panel)).ToArray();
        package._ItemIcon = package._ItemObj.Select(o => Node("icon", o.transform, typeof(UISprite)).GetComponent<UISprite>()).ToArray();
        package._ItemCnt = package._ItemObj.Select(o => Node("count", o.transform, typeof(UILabel)).GetComponent<UILabel>()).ToArray();
        package._Price = new[] { Node("fixedPrice", panel), Node("price", panel) };
        // The list price shows only on a page that has one.
        package._Label = Labels(panel, "title", "info").Concat(Labels(package._Price[0].transform, "fixedPrice")).Concat(Labels(package._Price[1].transform, "price")).ToArray();
        return package.gameObject;
    }

    static GameObject OptionScreen(Transform parent)
    {
        // Seven buttons, each a UISprite with a UIButton directly under Option, assigned to the
        // matching sprite fields.
        GameObject screen = Node("Option", parent, typeof(Option));
        Option option = screen.GetComponent<Option>();
        Func<string, UISprite> button = n => Node(n, screen.transform, typeof(UISprite), typeof(UIButton)).GetComponent<UISprite>();
        option.VivrationSpr = button("VivrationSpr");
        option.BGMSpr = button("BGMSpr");
        option.SoundEffectSpr = button("SoundEffectSpr");
        option.GraphicsSetUpBestSpr = button("GraphicsSetUpBestSpr");
        option.GraphicsSetUpNorSpr = button("GraphicsSetUpNorSpr");
        option.GraphicsSetUpLowSpr = button("GraphicsSetUpLowSpr");
        option.GraphicsSetUpAutoSpr = button("GraphicsSetUpAutoSpr");
        return screen;
    }
}
