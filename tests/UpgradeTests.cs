/*
 * Covers buying restaurant levels and unlocks through the upgrade float panel, and the billboard
 * guest level through the band panel. Each test checks the gold taken and its effect on income.
 * OpenFirstRestaurant taps the first guide button so restaurant 0 is open. TapRestaurant clicks a
 * restaurant on the map and returns the float panel that opens.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class UpgradeTests : GameTest
    {
        /// <summary>
        /// A new game with the first restaurant opened by the first guide's tap.
        /// </summary>
        private static void OpenFirstRestaurant()
        {
            StartGame();
            Press(Panel(UIID.GamingPanel), "m_GuideBtn4");
        }

        private static AbstractPanel TapRestaurant(int index)
        {
            // GameObject.Find takes the full scene path and returns null for an index with no
            // restaurant, which makes the call throw.
            GameObject.Find("LevelControl/m_TotalMap/m_EachRestaurantList/Restaurant" + index).GetComponent<Button>().onClick.Invoke();
            return Panel(UIID.UpgradeFloatPanel);
        }

        [Fact]
        public void UpgradeTakesThePriceAndLevelTenStartsTheFoodLab()
        {
            OpenFirstRestaurant();
            Assert.False(Panel(UIID.GamingPanel).transform.Find("m_GuideBtn4").gameObject.activeSelf);
            AbstractPanel panel = TapRestaurant(0);
            UpgradeInfo info = TSingleton<UpgradeInfoHelper>.S.GetInfoById(0);
            // With no gold, the press leaves restaurant 0 at level 1.
            Press(panel, "m_UpgradeButton");
            Assert.Equal(1, info.m_ItemLevel);
            // 149 gold buys level 2 and leaves 99, so that level cost 50. The next price of 100 is
            // then out of reach.
            PlayerInfo.data.AddGoldCount(149, false);
            Press(panel, "m_UpgradeButton");
            Assert.Equal(2, info.m_ItemLevel);
            Assert.Equal((BigInteger)99, PlayerInfo.data.GetGoldCount());
            Assert.Equal("100", Node<Text>(panel, "m_PriceText").text);
            Assert.Equal("Lv2", Node<Text>(panel, "m_LevelText").text);
            Press(panel, "m_UpgradeButton");
            Assert.Equal(2, info.m_ItemLevel);

            int[] foodLab = Count(EventID.OnFoodLabGuideStart);
            // Level 9 plus 450 more gold lets one press reach level 10. That fires
            // OnFoodLabGuideStart and shows the restaurant button.
            info.m_ItemLevel = 9;
            PlayerInfo.data.AddGoldCount(450, false);
            Press(panel, "m_UpgradeButton");
            Assert.Equal(1, foodLab[0]);
            Assert.True(Panel(UIID.GamingPanel).transform.Find("m_RestaurantBtn").gameObject.activeSelf);
            Press(panel, "button_Back");
            Assert.Null(Panel(UIID.UpgradeFloatPanel));
        }

        [Fact]
        public void NextRestaurantOpensForItsPriceAndItsCustomersPayItsIncome()
        {
            OpenFirstRestaurant();
            Run(10f);
            Press(Panel(UIID.GamingPanel), "GuideTouchTarget");
            PlayerInfo.data.AddGoldCount(1000000, false);
            // Even with a million gold, restaurant 2 does not open while 1 is still locked, and
            // the main level stays 1.
            Press(TapRestaurant(2), "m_UpgradeButton");
            Assert.Equal(1, PlayerInfo.data.GetUnlockMainLevel());

            // Adds 2999 minus the current gold, which is negative here, so the balance becomes
            // exactly 2999 whatever it was.
            PlayerInfo.data.AddGoldCount(2999 - PlayerInfo.data.GetGoldCount(), false);
            AbstractPanel panel = TapRestaurant(1);
            Assert.Equal("3K", Node<Text>(panel, "m_PriceText").text);
            Press(panel, "m_UpgradeButton");
            Assert.False(TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).m_IsUnLock);
            // One more gold makes exactly 3000. The unlock takes all of it and raises the main
            // level to 2.
            PlayerInfo.data.AddGoldCount(1, false);
            Press(panel, "m_UpgradeButton");
            Assert.Equal(2, PlayerInfo.data.GetUnlockMainLevel());
            Assert.True(TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).m_IsUnLock);
            Assert.Equal((BigInteger)0, PlayerInfo.data.GetGoldCount());

            // Each customer pays 10 + 40.
            Run(12f);
            Assert.True(PlayerInfo.data.GetGoldCount() >= 100);
            // A zero remainder shows the gold is a whole multiple of 50, one 10 + 40 payment per
            // customer.
            Assert.Equal((BigInteger)0, PlayerInfo.data.GetGoldCount() - PlayerInfo.data.GetGoldCount() / 50 * 50);
        }

        [Fact]
        public void BillboardRaisesTheGuestLevelUpToTheTablesLastRow()
        {
            OpenFirstRestaurant();
            Press(Panel(UIID.GamingPanel), "m_GuideBtn2");
            AbstractPanel band = Panel(UIID.BandPanel);
            Assert.Equal("500", Node<Text>(band, "m_PriceText").text);
            PlayerInfo.data.AddGoldCount(499, false);
            // 499 gold is short of the 500 price. At exactly 500 the guest level goes from 1 to 2
            // and gold drops to 0.
            Press(band, "m_UpgradeButton");
            Assert.Equal(1, PlayerInfo.data.m_GuestLevel);
            PlayerInfo.data.AddGoldCount(1, false);
            Press(band, "m_UpgradeButton");
            Assert.Equal(2, PlayerInfo.data.m_GuestLevel);
            Assert.Equal((BigInteger)0, PlayerInfo.data.GetGoldCount());
            // 18 customers a minute at 10 each.
            Assert.Equal((BigInteger)180, TMonoSingleton<LevelControl>.S.GetPerMinProf());

            PlayerInfo.data.m_GuestLevel = 4;
            PlayerInfo.data.AddGoldCount(1000000, false);
            // After the guest level is set to 4 directly, reopening the panel refreshes it. The
            // press then changes nothing and the price reads "Max".
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.BandPanel);
            Press(band, "m_UpgradeButton");
            Assert.Equal(4, PlayerInfo.data.m_GuestLevel);
            Assert.Equal("Max", Node<Text>(band, "m_PriceText").text);
        }
    }
}
