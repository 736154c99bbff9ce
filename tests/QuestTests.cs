/*
 * Tests quest payouts. Each test starts the game in a fresh save folder and walks to the lobby
 * through TestGame. It then sets quest progress straight on Constant.Instance, drives the UI with
 * named commands, and checks the balances and reward buttons. The daily-quest persistence test
 * starts twice in the same folder to compare the drawn quests.
 */
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class QuestTests
{
    [Fact]
    public void AQuestAtItsGoalPaysOnceAndGoesUpALevel()
    {
        TestGame.Start(TestGame.NewSaveDir());
        TestGame.ToLobby();
        Constant c = Constant.Instance;
        TableMgr.Quest_Info first = TableMgr.quest_Info[0], second = TableMgr.quest_Info[1];
        // The first quest is placed exactly at its goal and the second one short of it, so only
        // row 0 should offer a reward button.
        c.questNow[0] = first.QuestValue;
        c.questNow[1] = second.QuestValue - 1;
        TestGame.Run("call MainUIMgr.Main_GoQuest", "frames 3");
        QuestItem[] rows = EngineHost.ActiveComponents<QuestItem>().ToArray();
        Assert.True(rows[0]._ButtonReward.activeSelf);
        Assert.False(rows[1]._ButtonReward.activeSelf);

        // Balances are captured before the click. The expected values then follow from RewardType:
        // type 1 adds to gold and type 0 adds to userM. For example, gold 500 with a type 1 reward
        // of 100 should become 600.
        int gold = c.userGold, m = c.userM;
        TestGame.Run("call QuestItem#0.Click_Reward", "frames 3");
        Assert.Equal(first.RewardType == 1 ? gold + first.RewardValue : gold, c.userGold);
        Assert.Equal(first.RewardType == 0 ? m + first.RewardValue : m, c.userM);
        Assert.Equal(1, c.questLV[0]);
        Assert.False(rows[0]._ButtonReward.activeSelf);
    }

    [Fact]
    public void TheDaysDailyQuestsAreKeptOnTheNextStart()
    {
        string dir = TestGame.NewSaveDir();
        TestGame.Start(dir);
        TestGame.ToLobby();
        // Clone keeps a separate copy, so the check after the restart cannot pass just by
        // comparing an array with itself.
        int[] drawn = (int[])Constant.Instance.dailyQuestNum.Clone();

        TestGame.Start(dir);
        TestGame.ToLobby();
        Assert.Equal(drawn, Constant.Instance.dailyQuestNum);
    }

    [Fact]
    public void ADailyQuestPaysBothRewardsOnce()
    {
        TestGame.Start(TestGame.NewSaveDir());
        TestGame.ToLobby();
        Constant c = Constant.Instance;
        int slot = 3;
        // The quest is the first one in the slot's list whose RewardType1 is above 1, and that
        // value then indexes userItems.
        TableMgr.DailyQuest_Info quest = TableMgr.dailyQuest_InfoList[slot].First(q => q.RewardType1 > 1);
        c.dailyQuestNum[slot] = TableMgr.dailyQuest_InfoList[slot].IndexOf(quest);
        c.dailyQuestNow[slot] = quest.QuestValue;
        TestGame.Run("call MainUIMgr.Main_GoQuest", "frames 3", "call Quest.Click_DailyQuest", "frames 3");
        // RewardValue0 is expected to land in gold and RewardValue1 in the item counter that
        // RewardType1 selects.
        int gold = c.userGold, items = c.userItems[quest.RewardType1];

        TestGame.Run("call DailyQuestItem#" + slot + ".Click_Reward", "frames 3");
        Assert.Equal(gold + quest.RewardValue0, c.userGold);
        Assert.Equal(items + quest.RewardValue1, c.userItems[quest.RewardType1]);
        Assert.True(c.dailyQuestClear[slot]);
        Assert.False(EngineHost.ActiveComponents<DailyQuestItem>().ElementAt(slot)._ButtonReward.activeSelf);
    }
}
