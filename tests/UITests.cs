/*
 * Checks the cashier list rows, the food lab's dish locks, dish upgrade cooldowns and the ad-gated
 * clear-cooldown button, all through panels opened with UIMgr. Row reads list view child index +
 * 1, so the list's first child is never read as a row. Reopening a panel that is already open
 * refreshes the same instance, so tests keep their first reference. Gold is added in exact amounts
 * so that each press lands just below or exactly on a price.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class UITests : GameTest
    {
        private static UpgradeButton Row(AbstractPanel panel, int index)
        {
            return Node<IUListView>(panel, "m_ListView").transform.GetChild(index + 1).GetComponent<UpgradeButton>();
        }

        [Fact]
        public void CashierRowsShowTheirStateAndEnableWhenGoldCoversThePrice()
        {
            StartGame();
            AbstractPanel panel = TMonoSingleton<UIMgr>.S.OpenPanel(UIID.CashierPanel);
            Assert.Same(panel, TMonoSingleton<UIMgr>.S.FindPanel(UIID.CashierPanel));
            UpgradeButton open = Row(panel, 0), locked = Row(panel, 1);
            // Row 0 is open at level 1 for 100, and row 1 is locked at 5K. Both buttons stay
            // disabled with no gold.
            Assert.Equal("1", open.m_Index.text);
            Assert.Equal("Lv1", open.m_LevelText.text);
            Assert.Equal("20.0/min", open.m_TitleText.text);
            Assert.Equal("100", open.m_GoldText.text);
            Assert.False(open.m_UpgradeButton.enabled);
            Assert.True(locked.m_NoUnlock.activeSelf);
            Assert.Equal("5K", locked.m_GoldText.text);
            Assert.Equal("LV.5", locked.m_TitleText.text);
            Assert.False(locked.m_UpgradeButton.enabled);

            // 100 gold enables only row 0. Reaching 5000 in all enables the locked row too.
            PlayerInfo.data.AddGoldCount(100, false);
            Assert.True(open.m_UpgradeButton.enabled);
            Assert.False(locked.m_UpgradeButton.enabled);
            PlayerInfo.data.AddGoldCount(4900, false);
            Assert.True(locked.m_UpgradeButton.enabled);

            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.CashierPanel);
            Assert.Null(TMonoSingleton<UIMgr>.S.FindPanel(UIID.CashierPanel));
        }

        [Fact]
        public void PressesLevelUpOrUnlockAndUpgradeAllIsFree()
        {
            StartGame();
            AbstractPanel panel = TMonoSingleton<UIMgr>.S.OpenPanel(UIID.CashierPanel);
            int[] levelUps = Count(EventID.OnLevelUpCashier);
            PlayerInfo.data.AddGoldCount(5050, false);

            // From 5050, one level on row 0 costs 100, leaving 4950, and the next price shows 120.
            Row(panel, 0).m_UpgradeButton.onLonClick.Invoke();
            Assert.Equal((BigInteger)4950, PlayerInfo.data.GetGoldCount());
            Assert.Equal("120", Row(panel, 0).m_GoldText.text);
            Assert.Equal(1, levelUps[0]);

            GameObject desk = GameObject.Find("LevelControl/m_TotalMap/m_CashierController/m_CashierDeskList1");
            Assert.False(desk.activeSelf);
            // 4950 is short of the 5000 unlock, so the press costs nothing. Adding 50 makes
            // exactly 5000, which the unlock takes in full while showing the cashier desk.
            Row(panel, 1).m_UpgradeButton.onLonClick.Invoke();
            Assert.Equal((BigInteger)4950, PlayerInfo.data.GetGoldCount());
            PlayerInfo.data.AddGoldCount(50, false);
            Row(panel, 1).m_UpgradeButton.onLonClick.Invoke();
            Assert.Equal((BigInteger)0, PlayerInfo.data.GetGoldCount());
            Assert.True(TSingleton<CashierInfoHelper>.S.GetInfoById(1).m_isUnlock);
            Assert.True(desk.activeSelf);
            Assert.Equal("Lv1", Row(panel, 1).m_LevelText.text);

            // Rows of a closed list take no part in the next one's upgrade-all.
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.CashierPanel);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.CashierPanel);
            // With no gold left, cashiers 0 and 1 still each rise one level and gold stays 0,
            // while cashier 2 stays at 1.
            TSingleton<EventSystem>.S.Send(EventID.OnUpgradeAllCashier);
            Assert.Equal(3, TSingleton<CashierInfoHelper>.S.GetInfoById(0).m_level);
            Assert.Equal(2, TSingleton<CashierInfoHelper>.S.GetInfoById(1).m_level);
            Assert.Equal(1, TSingleton<CashierInfoHelper>.S.GetInfoById(2).m_level);
            Assert.Equal((BigInteger)0, PlayerInfo.data.GetGoldCount());
        }

        private static bool Locked(AbstractPanel lab, int dish)
        {
            // A dish counts as locked when its m_Lock child is active.
            return lab.transform.Find("FoodLabScrollPage/Viewport/Content/Dish" + dish + "/m_Lock").gameObject.activeSelf;
        }

        [Fact]
        public void FoodLabShowsUnlockedDishesAndStartsOverAfterReborn()
        {
            StartGame();
            AbstractPanel lab = TMonoSingleton<UIMgr>.S.OpenPanel(UIID.FoodLabPanel);
            Assert.IsType<LabFoodPanel>(lab);
            Assert.True(Locked(lab, 0));
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(0).Unlock();
            // Reopening the already open lab refreshes its dish locks after each unlock.
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.FoodLabPanel);
            Assert.False(Locked(lab, 0));
            Assert.True(Locked(lab, 1));
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).Unlock();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.FoodLabPanel);
            Assert.False(Locked(lab, 1));
            Assert.Equal("2", Node<Image>(lab, "FoodLabScrollPage/Viewport/Content/Dish1/m_Icon").sprite.name);

            // Relocking dish 1 and sending OnReborn relocks it in the lab while dish 0 stays open.
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).m_IsUnLock = false;
            TSingleton<EventSystem>.S.Send(EventID.OnReborn);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.FoodLabPanel);
            Assert.False(Locked(lab, 0));
            Assert.True(Locked(lab, 1));

            Node<Button>(lab, "button_Back").onClick.Invoke();
            Assert.Null(TMonoSingleton<UIMgr>.S.FindPanel(UIID.FoodLabPanel));
        }

        [Fact]
        public void DishUpgradeRaisesItsFoodLevelThenWaitsItsTimeOrTheClear()
        {
            StartGame();
            UpgradeInfo info = TSingleton<UpgradeInfoHelper>.S.GetInfoById(0);
            info.Unlock();
            AbstractPanel lab = TMonoSingleton<UIMgr>.S.OpenPanel(UIID.FoodLabPanel);
            string dish = "FoodLabScrollPage/Viewport/Content/Dish0/";
            // The first upgrade raises the food level from 1 to 2 and starts a cooldown shown as
            // "300s". A second press during it changes nothing.
            Press(lab, dish + "m_UpgradeButton");
            Assert.Equal(2, info.FoodLevel);
            Run(0.1f);
            Assert.Equal("300s", Node<Text>(lab, dish + "m_TimeText").text);
            Press(lab, dish + "m_UpgradeButton");
            Assert.Equal(2, info.FoodLevel);
            // Clearing the cooldown lets the next press through at once, which starts a new
            // 300-second wait.
            Press(lab, "button_ClearAdCD");
            Press(lab, dish + "m_UpgradeButton");
            Assert.Equal(3, info.FoodLevel);
            // After 299 seconds the press is still refused. After 301 it raises the level to 4.
            Run(299f, 1f);
            Press(lab, dish + "m_UpgradeButton");
            Assert.Equal(3, info.FoodLevel);
            Run(2f, 1f);
            Press(lab, dish + "m_UpgradeButton");
            Assert.Equal(4, info.FoodLevel);
        }

        [Fact]
        public void ClearCooldownNeedsAFinishedAd()
        {
            StartGame();
            AbstractPanel lab = TMonoSingleton<UIMgr>.S.OpenPanel(UIID.FoodLabPanel);
            // OnCleanAllAdCD fires once for the finished ad. It fires no more when the ad is
            // unfinished, or when Reward0 is not ready even though isAdFinish is true.
            int[] cleared = Count(EventID.OnCleanAllAdCD);
            Node<Button>(lab, "button_ClearAdCD").onClick.Invoke();
            Assert.Equal(1, cleared[0]);
            TSingleton<AdsMgr>.S.isAdFinish = false;
            Node<Button>(lab, "button_ClearAdCD").onClick.Invoke();
            Assert.Equal(1, cleared[0]);
            TSingleton<AdsMgr>.S.isAdFinish = true;
            TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady = false;
            Node<Button>(lab, "button_ClearAdCD").onClick.Invoke();
            Assert.Equal(1, cleared[0]);
        }
    }
}
