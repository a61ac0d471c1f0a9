/*
 * Drives the main gaming panel by finding its child nodes by path, pressing their buttons and
 * reading their text, fill amounts and active flags after Run has advanced play. StartReturning
 * edits saved player data, saves it and restarts, so the panel is built from a loaded save rather
 * than a fresh one. It also stores the panel in m_Panel, which Get, Active and WaitOffer all read.
 * Tests that start with StartGame alone must assign m_Panel themselves before using those helpers.
 * Paid and unpaid ad paths are both covered by setting the AdsMgr isAdFinish and isAdReady flags
 * before a press.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class MainScreenTests : GameTest
    {
        /// <summary>
        /// The gaming panel under test. It stays null until StartReturning or a test assigns it,
        /// and Active dereferences it directly.
        /// </summary>
        private GamingPanel m_Panel;

        /// <summary>
        /// A returning player past the guides with two restaurants open, away that many seconds,
        /// started as the host does.
        /// </summary>
        private void StartReturning(int guestLevel = 1, long away = 0)
        {
            // StartProcess runs first so PlayerInfo.data exists to edit. Save must come after the
            // edits and before Restart, or the restarted game would load the old values.
            StartProcess();
            PlayerInfo.data.m_MainLevel = 2;
            PlayerInfo.data.m_GuestLevel = guestLevel;
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(0).Unlock();
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).Unlock();
            PlayerInfo.data.m_FinishGuideList.AddRange(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 });
            // With away at zero the leave time stays 0. Otherwise it lies that many seconds in the
            // past: away 600 sets it ten minutes back, which the offline test reads back as
            // earnings.
            PlayerInfo.data.m_LeaveTime = away > 0 ? System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - away : 0;
            PlayerInfo.Save();
            Restart();
            StartGame();
            // FindPanel giving null leaves m_Panel null, since casting null succeeds. A panel of
            // another type under this ID would throw InvalidCastException.
            m_Panel = (GamingPanel)TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel);
        }

        private T Get<T>(string node)
        {
            return Node<T>(m_Panel, node);
        }

        private bool Active(string node)
        {
            // Reads activeSelf, so a node counts as shown even when a parent is hidden. A wrong
            // path makes Find return null, and the next member access throws.
            return m_Panel.transform.Find(node).gameObject.activeSelf;
        }

        /// <summary>
        /// Runs the bonus cycle until that offer is shown, within the given seconds.
        /// </summary>
        private void WaitOffer(string button, int seconds = 3600)
        {
            // The loop stops as soon as the button is active and makes at most seconds passes.
            // With seconds of 46, the offer must come back within 46 steps.
            for (int i = 0; i < seconds && !Active(button); i++)
            {
                Run(1f, 0.1f);
            }
            // The check sits after the loop, so running out of passes fails the test instead of
            // returning quietly.
            Assert.True(Active(button));
        }

        [Fact]
        public void MoneyAndLevelAreShownAndAFullBarLevelsUp()
        {
            StartGame();
            m_Panel = (GamingPanel)TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel);
            // 1500 gold shows as "1.5K": thousands are shortened to one decimal.
            PlayerInfo.data.AddGoldCount(1500, false);
            Assert.Equal("1.5K", Get<Text>("m_MoneyText").text);
            PlayerInfo.data.AddLevel(5, 1f);
            // The bar's fill is read only after Run, so the check allows for time passing before
            // the bar settles.
            Run(1.1f);
            Assert.Equal(0.5f, Get<Image>("m_LevelFillIamge").fillAmount, 3);
            PlayerInfo.data.AddLevel(5, 1f);
            // The second AddLevel opens the level-up panel. It already shows level 2, while the
            // main screen keeps showing 1 until that panel is closed with button_Back.
            AbstractPanel levelUp = Panel(UIID.LevelUpPanel);
            Assert.Equal("2", Node<Text>(levelUp, "m_LevelText").text);
            Assert.Equal("1", Get<Text>("m_LevelText").text);
            Press(levelUp, "button_Back");
            Assert.Null(Panel(UIID.LevelUpPanel));
            Assert.Equal("2", Get<Text>("m_LevelText").text);
        }

        [Fact]
        public void SideButtonsFollowTheGuideRestaurantsAndRebirth()
        {
            StartGame();
            m_Panel = (GamingPanel)TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel);
            Assert.False(Active("m_BoosterBtn"));
            Get<Button>("m_GuideBtn4").onClick.Invoke();
            // Adding zero gold is the step after which the side buttons are checked again, so the
            // assertions below rest on it rather than on the guide tap alone.
            PlayerInfo.data.AddGoldCount(0, false);
            Assert.True(Active("m_BoosterBtn"));
            Assert.True(Active("m_ChefBtn"));
            Assert.False(Active("m_RestaurantBtn"));
            Assert.False(Active("m_RebornButton"));
            // Restaurant 0 at level 10 and restaurant 1 unlocked together bring up the restaurant
            // and rebirth buttons.
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(0).m_ItemLevel = 10;
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).Unlock();
            PlayerInfo.data.AddGoldCount(0, false);
            Assert.True(Active("m_RestaurantBtn"));
            Assert.True(Active("m_RebornButton"));
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(0).m_ItemLevel = 1;
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).m_IsUnLock = false;
            // With both of those conditions undone, a rebirth count of 2 still keeps both buttons
            // shown.
            PlayerInfo.data.m_ReBornCount = 2;
            PlayerInfo.data.AddGoldCount(0, false);
            Assert.True(Active("m_RestaurantBtn"));
            Assert.True(Active("m_RebornButton"));
        }

        [Fact]
        public void GoldOfferPaysFifteenMinutesOfProfitOnlyForAFinishedAd()
        {
            StartReturning(4);
            // 50 a customer, 30 customers a minute, 15 minutes.
            Assert.Equal((BigInteger)1500, TMonoSingleton<LevelControl>.S.GetPerMinProf());
            WaitOffer("m_GoldBonusButton");
            // 1500 a minute times 15 minutes gives 22500, shown as "22.5K", and the press adds
            // exactly that.
            Assert.Equal("22.5K", Get<Text>("m_GoldBonusCountText").text);
            BigInteger gold = PlayerInfo.data.GetGoldCount();
            Get<Button>("m_GoldBonusButton").onClick.Invoke();
            Assert.Equal(gold + 22500, PlayerInfo.data.GetGoldCount());

            // With the ad unfinished, the next offer's press adds no gold but still hides the
            // button.
            TSingleton<AdsMgr>.S.isAdFinish = false;
            WaitOffer("m_GoldBonusButton");
            gold = PlayerInfo.data.GetGoldCount();
            Get<Button>("m_GoldBonusButton").onClick.Invoke();
            Assert.Equal(gold, PlayerInfo.data.GetGoldCount());
            Assert.False(Active("m_GoldBonusButton"));
        }

        [Fact]
        public void NothingIsOfferedWhileNoAdIsReady()
        {
            StartReturning(4);
            // With Reward0 not ready, 200 passes are checked one by one, so even a briefly shown
            // offer would fail the test.
            TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady = false;
            for (int i = 0; i < 200; i++)
            {
                Run(1f, 0.25f);
                Assert.False(Active("m_GoldBonusButton") || Active("m_VipBonusButton") || Active("m_FireBonusButton") || Active("m_BusBonusButton"));
            }
        }

        [Fact]
        public void SpeedUpRunsTheGameFasterForItsTime()
        {
            StartReturning(4);
            WaitOffer("m_FireBonusButton");
            Get<Button>("m_FireBonusButton").onClick.Invoke();
            // The fire bonus sets the time scale to 2.5 and enables the camera's vignette effect.
            // Both stay on after 59 seconds of Run and are gone after 1.5 more.
            Assert.Equal(2.5f, Time.timeScale);
            Assert.True(Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().enabled);
            Run(59f, 0.5f);
            Assert.Equal(2.5f, Time.timeScale);
            Run(1.5f, 0.5f);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().enabled);
        }

        [Fact]
        public void VipPaysFifteenMinutesOfProfitForAFinishedAdAndItsCloseRestartsTheCycle()
        {
            StartReturning(4);
            WaitOffer("m_VipBonusButton");
            Get<Button>("m_VipBonusButton").onClick.Invoke();
            AbstractPanel vip = Panel(UIID.VipBonusPanel);
            // While the VIP panel stays open, 100 seconds pass with no gold, VIP or fire offer
            // shown.
            Run(100f, 0.5f);
            Assert.False(Active("m_GoldBonusButton") || Active("m_VipBonusButton") || Active("m_FireBonusButton"));
            BigInteger gold = PlayerInfo.data.GetGoldCount();
            // An unfinished ad pays nothing and keeps the panel open. The finished ad then pays
            // the same 22500 as the gold offer and closes it.
            TSingleton<AdsMgr>.S.isAdFinish = false;
            Press(vip, "button_Reward");
            Assert.Equal(gold, PlayerInfo.data.GetGoldCount());
            Assert.NotNull(Panel(UIID.VipBonusPanel));
            TSingleton<AdsMgr>.S.isAdFinish = true;
            Press(vip, "button_Reward");
            Assert.Equal(gold + 22500, PlayerInfo.data.GetGoldCount());
            Assert.Null(Panel(UIID.VipBonusPanel));
            // offered collects over all 46 passes, so an offer that shows and hides again in
            // between still counts.
            bool offered = false;
            for (int i = 0; i < 46; i++)
            {
                Run(1f, 0.5f);
                offered |= Active("m_GoldBonusButton") || Active("m_VipBonusButton") || Active("m_FireBonusButton");
            }
            Assert.True(offered);
        }

        [Fact]
        public void BusBringsItsCustomersAndItsBackButtonRestartsTheCycle()
        {
            StartReturning();
            WaitOffer("m_BusBonusButton");
            Get<Button>("m_BusBonusButton").onClick.Invoke();
            Transform men = TMonoSingleton<ManController>.S.GetManRoot();
            // The customer count is read before the reward, so the check is that exactly
            // GetBusInitMan customers were added under the man root.
            int count = men.childCount;
            Press(Panel(UIID.BusBonusPanel), "button_Reward");
            Assert.Equal(count + TMonoSingleton<LevelControl>.S.GetBusInitMan(), men.childCount);
            Assert.Null(Panel(UIID.BusBonusPanel));

            WaitOffer("m_BusBonusButton", 46);
            Get<Button>("m_BusBonusButton").onClick.Invoke();
            // Closing with button_Back instead of taking the reward still brings the bus offer
            // back within 46 passes.
            Press(Panel(UIID.BusBonusPanel), "button_Back");
            Assert.Null(Panel(UIID.BusBonusPanel));
            WaitOffer("m_BusBonusButton", 46);
        }

        [Fact]
        public void RebirthConfirmMovesToTheNextCountryAndResetsTheRun()
        {
            StartReturning();
            PlayerInfo.data.AddGoldCount(999999, false);
            // The cashier level is raised here so the rebirth check can show it falling back to 1.
            TSingleton<CashierInfoHelper>.S.GetInfoById(0).ADDLevel();
            Get<Button>("m_RebornButton").onClick.Invoke();
            Assert.True(Active("m_RebornPanel"));
            Transform list = m_Panel.transform.Find("m_RebornPanel/m_RebornCountryListView");
            // The country list holds three rows. Row 2 is first pressed without enough gold, which
            // opens no confirm panel and disables its button; one more gold enables it.
            Assert.Equal(3, list.childCount);
            Node<Button>(list.GetChild(2), "m_Button").onClick.Invoke();
            Assert.False(Active("m_RebornPanel/m_RebornConfirmPanel"));
            Assert.False(Node<Button>(list.GetChild(2), "m_Button").enabled);
            PlayerInfo.data.AddGoldCount(1, false);
            Assert.True(Node<Button>(list.GetChild(2), "m_Button").enabled);
            Node<Button>(list.GetChild(1), "m_Button").onClick.Invoke();
            // Choosing row 1 leaves the confirm button hidden; only row 2, the affordable next
            // country, shows it with a "1M" price.
            Assert.False(Get<Button>("m_RebornPanel/m_RebornConfirmPanel/m_RebornConfirmButton").gameObject.activeInHierarchy);
            Node<Button>(list.GetChild(2), "m_Button").onClick.Invoke();
            Assert.True(Get<Button>("m_RebornPanel/m_RebornConfirmPanel/m_RebornConfirmButton").gameObject.activeInHierarchy);
            Assert.Equal("1M", Get<Text>("m_RebornPanel/m_RebornConfirmPanel/m_RebornConfirmGoldText").text);

            Get<Button>("m_RebornPanel/m_RebornConfirmPanel/m_RebornConfirmButton").onClick.Invoke();
            // Confirming sets the rebirth count to 2 and resets gold, main level, restaurant 1's
            // unlock and cashier 0's level. The rebirth button then shows the new country's flag
            // sprite.
            Assert.Equal(2, PlayerInfo.data.m_ReBornCount);
            Assert.Equal((BigInteger)0, PlayerInfo.data.GetGoldCount());
            Assert.Equal(1, PlayerInfo.data.GetUnlockMainLevel());
            Assert.False(TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).m_IsUnLock);
            Assert.Equal(1, TSingleton<CashierInfoHelper>.S.GetInfoById(0).m_level);
            Assert.Equal("USAFlagButton", Get<Image>("m_RebornButton").sprite.name);
            // Restaurant 0 at level 1 pays 10 a customer in the first country, 50 times that here.
            Run(10f);
            BigInteger gold = PlayerInfo.data.GetGoldCount();
            Assert.True(gold > 0);
            // BigInteger division truncates, so gold / 500 * 500 equals gold only for whole
            // multiples of 500: 1500 passes, while 1700 becomes 1500 and fails.
            Assert.Equal(gold, gold / 500 * 500);
            // 6000 a minute is 12 customers at 500 each.
            Assert.Equal((BigInteger)6000, TMonoSingleton<LevelControl>.S.GetPerMinProf());
            // Raising the count to 3 is read straight through GetManIncome, with no new run.
            PlayerInfo.data.m_ReBornCount = 3;
            Assert.Equal((BigInteger)25000, TMonoSingleton<LevelControl>.S.GetManIncome());
        }

        [Fact]
        public void OfflinePopupPaysTheWholeMinutesAwayWhenClosedAndNeedsOverTwoMinutes()
        {
            // Ten minutes away at 1500 a minute gives 15000, shown as "15K" and paid when the
            // popup is closed with button_Back.
            StartReturning(4, 600);
            Run(1f);
            AbstractPanel popup = Panel(UIID.OfflinePanel);
            Assert.Equal("15K", Node<Text>(popup, "m_EarnText").text);
            BigInteger gold = PlayerInfo.data.GetGoldCount();
            Press(popup, "button_Back");
            Assert.Equal(gold + 15000, PlayerInfo.data.GetGoldCount());
            Assert.Null(Panel(UIID.OfflinePanel));

            // An offline time of exactly 120 seconds opens no popup, so two minutes is not enough.
            PlayerInfo.data.m_OfflineTime = 120;
            GamingPanel.TryOpenOfflinePanel();
            Assert.Null(Panel(UIID.OfflinePanel));
        }
    
        [Fact]
        public void ButtonsOpenTheirPanels()
        {
            StartReturning();
            // buttons and panels are parallel arrays, and index i pairs a button with the panel it
            // must open. Both must keep the same length and order.
            string[] buttons = { "m_BoosterBtn", "m_ChefBtn", "m_RestaurantBtn", "m_GuideBtn", "m_GuideBtn2", "m_GuideBtn3" };
            UIID[] panels = { UIID.BoosterPanel, UIID.CookManagePanel, UIID.FoodLabPanel, UIID.UpgradeFloatPanel, UIID.BandPanel, UIID.CashierPanel };
            for (int i = 0; i < buttons.Length; i++)
            {
                Get<Button>(buttons[i]).onClick.Invoke();
                Assert.NotNull(TMonoSingleton<UIMgr>.S.FindPanel(panels[i]));
            }
        }

        [Fact]
        public void BoosterAdFillsAThirdOfTheBarAndDoublesTheCustomersUntilItEnds()
        {
            StartReturning();
            BigInteger profit = TMonoSingleton<LevelControl>.S.GetPerMinProf();
            Get<Button>("m_BoosterBtn").onClick.Invoke();
            AbstractPanel booster = Panel(UIID.BoosterPanel);
            TSingleton<AdsMgr>.S.isAdFinish = false;
            // With the ad unfinished, m_RateTime stays 0.
            Press(booster, "button_Reward");
            Assert.Equal(0, PlayerInfo.data.m_RateTime);
            TSingleton<AdsMgr>.S.isAdFinish = true;
            Press(booster, "button_Reward");
            // One finished ad gives 7200 seconds and boost level 1, doubles profit a minute, and
            // fills a third of the slider: 7200 out of 21600.
            Assert.Equal(7200, PlayerInfo.data.m_RateTime);
            Assert.Equal(1, PlayerInfo.data.m_RateLevel);
            Assert.Equal(profit * 2, TMonoSingleton<LevelControl>.S.GetPerMinProf());
            Assert.Equal(1 / 3f, Get<Image>("m_Slider").fillAmount, 3);
            Assert.True(Active("m_BoosterSpineList1"));
            for (int i = 0; i < 3; i++)
            {
                Press(booster, "button_Reward");
            }
            // Three more presses reach level 3, but time stops at 21600 instead of 7200 + 3 × 7200
            // = 28800.
            Assert.Equal(21600, PlayerInfo.data.m_RateTime);
            Assert.Equal(3, PlayerInfo.data.m_RateLevel);

            // Setting two seconds left and running 2.5 lets the boost expire, which drops the
            // level to 0 and restores the saved profit.
            PlayerInfo.data.m_RateTime = 2;
            Run(2.5f);
            Assert.Equal(0, PlayerInfo.data.m_RateLevel);
            Assert.Equal(profit, TMonoSingleton<LevelControl>.S.GetPerMinProf());
        }

        [Fact]
        public void BoostBarCountsDownAndChefsAndTheTestButtonShow()
        {
            StartProcess();
            PlayerInfo.data.m_RateTime = 3;
            PlayerInfo.data.m_RateLevel = 2;
            PlayerInfo.Save();
            Restart();
            StartGame();
            m_Panel = (GamingPanel)TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel);
            Run(1f);
            // After one of three seconds, 2 seconds remain, so the slider reads 2/21600, measured
            // against the 21600 cap. Spine list 2 matches boost level 2.
            Assert.Equal(2 / 21600f, Get<Image>("m_Slider").fillAmount, 6);
            Assert.True(Active("m_BoosterSpineList2"));
            Assert.False(Active("m_BoosterSpineList0"));
            Run(2f);
            Assert.Equal(0, Get<Image>("m_Slider").fillAmount);
            Assert.True(Active("m_BoosterSpineList0"));
            Assert.False(Active("m_BoosterSpineList2"));

            // Sending OnCookerGet directly, with argument 1, starts the panel's particle effect.
            TSingleton<EventSystem>.S.Send(EventID.OnCookerGet, 1);
            Assert.True(Get<ParticleSystem>("m_ParticleSystem").isPlaying);

            // The m_AddGold button sets gold to 10^33, chef slot 6 to 21 and the level to 2.
            Get<Button>("m_AddGold").onClick.Invoke();
            Assert.Equal(new BigInteger("1000000000000000000000000000000000"), PlayerInfo.data.GetGoldCount());
            Assert.Equal(21, PlayerInfo.data.m_ChefInfo.ChefList[6]);
            Assert.Equal(2, PlayerInfo.data.m_Level);
        }
    }
}
