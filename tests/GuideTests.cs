/*
 * Plays the guide flow. First-run guides 0 and 1 end on taps of their targets and stay finished
 * after a restart, and the chef guide waits for the chef panel to open. Triggers are checked
 * against timer callbacks, gold, the rebirth count and the open panels. With AppConfig's
 * isGuideActive off, no guide panel opens.
 */
using System.Reflection;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class GuideTests : GameTest
    {
        [Fact]
        public void FirstRunGuidesRunOnTheirTapsAndAreSaved()
        {
            // A fresh game opens GuideTipsPanel for guide 0. Invoking m_GuideBtn4's onClick
            // finishes the guide and closes the tips panel.
            StartGame();
            Assert.NotNull(Panel(UIID.GuideTipsPanel));
            Node<Button>(Panel(UIID.GamingPanel), "m_GuideBtn4").onClick.Invoke();
            Assert.True(TMonoSingleton<GuideMgr>.S.IsGuideFinish(0));
            Assert.Null(Panel(UIID.GuideTipsPanel));

            // The guide customer's arrival starts guide 1; only the tap on its target ends it.
            Run(6f);
            Assert.NotNull(Panel(UIID.MyGuidePanel));
            Assert.False(TMonoSingleton<GuideMgr>.S.IsGuideFinish(1));
            Node<Button>(Panel(UIID.GamingPanel), "GuideTouchTarget").onClick.Invoke();
            Assert.True(TMonoSingleton<GuideMgr>.S.IsGuideFinish(1));
            Run(0.5f);

            // A step whose target is missing still finishes and hands on to the next.
            int[] next = Count(EventID.OnGuideNextRefresh);
            // Start and Finish are not public, so reflection calls them. The finder points at a
            // node that does not exist.
            foreach (AbstractGuideCommand command in new AbstractGuideCommand[] { new RestaurantCommand(), new FirstGuideCommand() })
            {
                command.SetParam(new object[] { new UINodeFinder("GamingPanel/Missing"), "1" });
                typeof(AbstractGuideCommand).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(command, null);
                typeof(AbstractGuideCommand).GetMethod("Finish", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(command, new object[] { false });
            }
            // Each of the two commands sent one OnGuideNextRefresh.
            Assert.Equal(2, next[0]);

            // After a restart, guide 1 is read back as finished and guide 2 is not.
            Restart();
            StartProcess();
            Assert.True(TMonoSingleton<GuideMgr>.S.IsGuideFinish(1));
            Assert.False(TMonoSingleton<GuideMgr>.S.IsGuideFinish(2));
        }

        [Fact]
        public void ChefGuideStartsInTheChefPanelAndEndsOnItsEvent()
        {
            StartProcess();
            PlayerInfo.data.m_FinishGuideList.AddRange(new[] { 0, 1, 2, 3, 4, 5 });
            PlayerInfo.Save();
            Restart();
            StartGame();
            // The start event alone opens no guide panel while the chef panel is closed.
            TSingleton<EventSystem>.S.Send(EventID.OnChefGuideStart);
            Run(1.5f);
            Assert.Null(Panel(UIID.MyGuidePanel));

            Press(Panel(UIID.GamingPanel), "m_ChefBtn");
            // Opening the chef panel shows MaskPanel first. After 1.5 seconds the mask is gone and
            // MyGuidePanel is open.
            Assert.NotNull(TMonoSingleton<UIMgr>.S.FindPanel(EngineUI.MaskPanel));
            Run(1.5f);
            Assert.Null(TMonoSingleton<UIMgr>.S.FindPanel(EngineUI.MaskPanel));
            Assert.NotNull(Panel(UIID.MyGuidePanel));
            Assert.False(TMonoSingleton<GuideMgr>.S.IsGuideFinish(6));
            // Seating the first chef ends guide 6 without finishing guide 7.
            Press(Panel(UIID.CookManagePanel), "Chef/0");
            Press(Panel(UIID.CookManagePanel), "Seat1");
            Assert.True(TMonoSingleton<GuideMgr>.S.IsGuideFinish(6));
            Assert.False(TMonoSingleton<GuideMgr>.S.IsGuideFinish(7));
        }

        [Fact]
        public void DelayTriggerFiresAfterItsCountOfTimerCallbacks()
        {
            DelayTrigger trigger = new DelayTrigger();
            trigger.SetParam(new object[] { "3" });
            int fired = 0;
            trigger.Start((ready, t) => fired++);
            // Nothing counts before OnGuideNextRefresh. After it, the callback comes between 2.5
            // and 3.1 seconds later, matching the "3" param, and only once.
            Run(5f);
            Assert.Equal(0, fired);
            TSingleton<EventSystem>.S.Send(EventID.OnGuideNextRefresh);
            Run(2.5f);
            Assert.Equal(0, fired);
            Run(0.6f);
            Assert.Equal(1, fired);
            Run(5f);
            Assert.Equal(1, fired);
        }

        [Fact]
        public void TriggerRulesOnRebirthGoldAndOpenPanels()
        {
            StartGame();
            ChefMergeTrigger chef = new ChefMergeTrigger();
            CashierTrigger cashier = new CashierTrigger();
            FoodLabTirgger foodLab = new FoodLabTirgger();
            RoomUnlockTrigger room = new RoomUnlockTrigger();

            Assert.False(chef.isReady);
            // The chef trigger is ready only while CookManagePanel is the panel on top, so opening
            // BandPanel over it makes it false.
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.CookManagePanel);
            Assert.True(chef.isReady);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.BandPanel);
            Assert.False(chef.isReady);

            Assert.False(cashier.isReady);
            // One hundred gold makes the cashier trigger ready.
            PlayerInfo.data.AddGoldCount(100, false);
            Assert.True(cashier.isReady);

            // A new player with no gold and restaurant 0 locked; one coin ends that.
            Assert.False(room.isReady);
            PlayerInfo.data.AddGoldCount(-100, false);
            Assert.True(room.isReady);
            // After SetIsFirstGuide the room trigger waits for UIShowControl's IsFirstGuideReady.
            PlayerInfo.data.SetIsFirstGuide();
            Assert.False(room.isReady);
            TMonoSingleton<UIShowControl>.S.IsFirstGuideReady = true;
            Assert.True(room.isReady);

            // The food-lab trigger is started before its event is sent. An open OfflinePanel then
            // holds it back.
            foodLab.Start((ready, t) => { });
            TSingleton<EventSystem>.S.Send(EventID.OnFoodLabGuideStart);
            Assert.True(foodLab.isReady);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.OfflinePanel, 600L);
            Assert.False(foodLab.isReady);
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.OfflinePanel);

            PlayerInfo.data.AddGoldCount(100, false);
            // A rebirth count of 2 turns every trigger off, even with gold and with
            // CookManagePanel on top again.
            PlayerInfo.data.m_ReBornCount = 2;
            Assert.False(cashier.isReady);
            Assert.False(foodLab.isReady);
            Assert.False(room.isReady);
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.BandPanel);
            Assert.False(chef.isReady);
        }

        [Fact]
        public void NothingIsTrackedWithTheGuideSwitchOff()
        {
            // The switch is set before StartGame, so the game starts with guides off.
            TSingleton<AppConfig>.S.isGuideActive = false;
            StartGame();
            Assert.Null(Panel(UIID.GuideTipsPanel));
            Assert.False(TMonoSingleton<UIShowControl>.S.IsGuide());
        }
    }
}
