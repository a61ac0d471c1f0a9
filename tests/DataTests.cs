/*
 * Checks the player save and the data read from it. PlayerInfo.data is written to PlayerInfo.json
 * under persistentDataPath a frame after a change and read back after Restart and StartProcess. An
 * unreadable file gives a fresh player, and rows missing from a save are appended from the table.
 * The tests also cover cashier price growth and the three TaskSystem chains, where a call with
 * false only checks the current task and a call with true claims it, pays its reward and moves its
 * index on.
 */
using System.IO;
using Ixberex;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class DataTests : GameTest
    {
        [Fact]
        public void SaveIsWrittenOnTheNextFrameAndReadBack()
        {
            StartProcess();
            Assert.True(PlayerInfo.data.GetIsNewPlayer());
            PlayerInfo.data.AddGoldCount(new BigInteger("123456789012345678901234567890"), false);
            PlayerInfo.data.m_CashierInfoList[0].ADDLevel();
            PlayerInfo.data.taskInfo.CookIndex = 2;
            // The file is written only after a frame passes, so it is read after this run.
            Run(0.1f);
            Assert.Contains("\"m_Gold\":\"123456789012345678901234567890\"", File.ReadAllText(Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerInfo.json")));

            // Restart then StartProcess rebuilds PlayerInfo.data from the file, so every value
            // below comes from the save.
            Restart();
            StartProcess();
            PlayerInfo data = PlayerInfo.data;
            Assert.False(data.GetIsNewPlayer());
            Assert.Equal(new BigInteger("123456789012345678901234567890"), data.GetGoldCount());
            Assert.Equal(2, TSingleton<CashierInfoHelper>.S.GetInfoById(0).m_level);
            Assert.Equal(2, data.taskInfo.CookIndex);
            // OtherIndex was never set, so it keeps its default of 0.
            Assert.Equal(0, data.taskInfo.OtherIndex);
        }

        [Fact]
        public void UnreadableSaveGivesANewPlayer()
        {
            Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
            // A malformed file makes StartProcess start a new player with the three default
            // cashier rows.
            File.WriteAllText(Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerInfo.json"), "{not json");
            StartProcess();
            Assert.True(PlayerInfo.data.GetIsNewPlayer());
            Assert.Equal(3, PlayerInfo.data.m_CashierInfoList.Count);
        }

        [Fact]
        public void CashierPriceGrowsArithmeticallyThenByRate()
        {
            StartProcess();
            CashierInfo cashier = TSingleton<CashierInfoHelper>.S.GetInfoById(0);
            Assert.True(cashier.m_isUnlock);
            Assert.Equal((BigInteger)100, cashier.GetUpPrice());
            cashier.ADDLevel();
            // Level 2 is within the first bound (10): 100 + 2 × calcA 10.
            Assert.Equal("120", cashier.m_UpgradePrice);
            Assert.Equal(20.5, cashier.m_PeoplePerS);
            // Up to level 10 each level adds its level times 10 to the price: 150, 190, 240, 300,
            // 370, 450, 540 and then 640.
            for (int level = 3; level <= 10; level++)
            {
                cashier.ADDLevel();
            }
            Assert.Equal("640", cashier.m_UpgradePrice);
            cashier.ADDLevel();
            // Level 11 passes the first bound: 640 × 1.157 cut to 1.15.
            Assert.Equal("736", cashier.m_UpgradePrice);
            Assert.Equal(2.4, cashier.GetLoadTime(), 6);
        }

        [Fact]
        public void UnlockMarksTheCashierOpen()
        {
            StartProcess();
            // Cashier 2 is locked at the start, unlike cashier 0.
            CashierInfo cashier = TSingleton<CashierInfoHelper>.S.GetInfoById(2);
            Assert.False(cashier.m_isUnlock);
            cashier.Unlock();
            Assert.True(cashier.m_isUnlock);
            Assert.Equal(2, TSingleton<CashierInfoHelper>.S.GetUnlockCashier());
        }

        [Fact]
        public void RowsAddedToTheTableSinceTheSaveAreAppended()
        {
            StartProcess();
            PlayerInfo.data.m_CashierInfoList[1].ADDLevel();
            // Row 2 is dropped from both lists before saving, so the file holds two rows of each.
            PlayerInfo.data.m_CashierInfoList.RemoveAt(2);
            PlayerInfo.data.m_UpgradeInfoList.RemoveAt(2);
            PlayerInfo.Save();

            Restart();
            StartProcess();
            // Loading appends the missing row 2 from the table and keeps the saved level of row 1.
            Assert.Equal(3, TSingleton<CashierInfoHelper>.S.GetCashierInfoList().Count);
            Assert.Equal(2, TSingleton<CashierInfoHelper>.S.GetInfoById(1).m_level);
            Assert.Equal(2, TSingleton<CashierInfoHelper>.S.GetInfoById(2).m_ID);
            Assert.Equal(3, TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList().Count);
        }

        [Fact]
        public void OtherTaskChainChecksPaysAndEnds()
        {
            StartProcess();
            TaskSystem tasks = TSingleton<TaskSystem>.S;
            Assert.False(tasks.GetTaskOtherReason(false));
            // The first other-task is met once the main level reaches 1.
            PlayerInfo.data.m_MainLevel = 1;
            Assert.True(tasks.GetTaskOtherReason(false));
            // The claim pays RoomUnlock's 100 and reports on GuestUpgrade, not yet met.
            Assert.False(tasks.GetTaskOtherReason(true));
            Assert.Equal((BigInteger)100, PlayerInfo.data.GetGoldCount());
            Assert.Equal(1, PlayerInfo.data.taskInfo.OtherIndex);
            // From index 6 the two claims move the index to 7 and pay nothing, so the chain ends
            // there.
            PlayerInfo.data.taskInfo.OtherIndex = 6;
            Assert.False(tasks.GetTaskOtherReason(true));
            Assert.False(tasks.GetTaskOtherReason(true));
            Assert.Equal(7, PlayerInfo.data.taskInfo.OtherIndex);
            Assert.Equal((BigInteger)100, PlayerInfo.data.GetGoldCount());
        }

        [Fact]
        public void CookTaskChainChecksPaysAndEnds()
        {
            StartProcess();
            TaskSystem tasks = TSingleton<TaskSystem>.S;
            Assert.False(tasks.GetTaskCookReason(false));
            // A chef of level 3 seated in room 0 meets the first cook task.
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(0).Chef1 = 3;
            Assert.True(tasks.GetTaskCookReason(false));
            // CookStar, registered now, looks for a level-2 chef: the roster has two level 1.
            Assert.False(tasks.GetTaskCookReason(true));
            // The first cook claim pays 150.
            Assert.Equal((BigInteger)150, PlayerInfo.data.GetGoldCount());
            PlayerInfo.data.m_ChefInfo.AddChefInfo(2);
            Assert.True(tasks.GetTaskCookReason(false));
            // At index 3 a claim pays nothing.
            PlayerInfo.data.taskInfo.CookIndex = 3;
            Assert.False(tasks.GetTaskCookReason(true));
            Assert.Equal((BigInteger)150, PlayerInfo.data.GetGoldCount());
        }

        [Fact]
        public void FoodTaskChainChecksPaysAndEnds()
        {
            StartProcess();
            TaskSystem tasks = TSingleton<TaskSystem>.S;
            // Every dish starts at level 1: the first task wants one at level 2.
            Assert.False(tasks.GetTaskFoodReason(false));
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).FoodLevel = 2;
            Assert.True(tasks.GetTaskFoodReason(false));
            // The claim pays TDTaskFood's 120; the next task wants two dishes at level 2 exactly.
            Assert.False(tasks.GetTaskFoodReason(true));
            Assert.Equal((BigInteger)120, PlayerInfo.data.GetGoldCount());
            // A dish at level 3 does not count toward the two at level 2.
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(2).FoodLevel = 3;
            Assert.False(tasks.GetTaskFoodReason(false));
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(2).FoodLevel = 2;
            // These two claims bring the gold from 120 to 360.
            Assert.False(tasks.GetTaskFoodReason(true));
            Assert.False(tasks.GetTaskFoodReason(true));
            Assert.Equal((BigInteger)360, PlayerInfo.data.GetGoldCount());
        }

        [Fact]
        public void EditorCommandsClearTheSaveAndChangeSpeed()
        {
            StartProcess();
            PlayerInfo.data.AddGoldCount(500, false);
            Run(0.1f);
            // The cleared player counts as new again and holds 100 gold, although a fresh start
            // holds 0, as the other chain's 100 after its first reward shows.
            GameMgr.ClearPlayerInfo();
            Assert.True(PlayerInfo.data.GetIsNewPlayer());
            Assert.Equal((BigInteger)100, PlayerInfo.data.GetGoldCount());
            // DoubleSpeed takes the time scale from 1 to 2, and HalfSpeed brings it back to 1.
            GameMgr.DoubleSpeed();
            Assert.Equal(2f, UnityEngine.Time.timeScale);
            GameMgr.HalfSpeed();
            Assert.Equal(1f, UnityEngine.Time.timeScale);
        }
    }
}
