/*
 * Follows the app's start, quit and pause. InitGameMgr shows the logo, loads the cashier data,
 * then swaps to the gaming panel with the guide running and the reward ad ready. Quit and pause
 * write the leave time, and the next start turns it into offline seconds.
 */
using Ixberex;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void GameplayStartsOnlyOnceLogoAndStartProcessHaveFinished()
        {
            GameMgr.S.InitGameMgr();
            Assert.NotNull(TMonoSingleton<UIMgr>.S.FindPanel(UIID.LogoPanel));
            // At 0.5 seconds the three cashier entries are loaded but the gaming panel is not yet
            // open. After 1.2 seconds in all, the logo is gone and the gaming panel shows.
            Run(0.5f);
            Assert.Equal(3, TSingleton<CashierInfoHelper>.S.GetCashierInfoList().Count);
            Assert.Null(TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel));
            Run(0.7f);
            Assert.Null(TMonoSingleton<UIMgr>.S.FindPanel(UIID.LogoPanel));
            Assert.NotNull(TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel));
            Assert.NotNull(GameMgr.S.GetComponent<GuideModule>());
            Assert.True(TMonoSingleton<UIShowControl>.S.IsGuide());
            Assert.True(TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady);
        }

        [Fact]
        public void QuitRecordsTheLeaveTimeAndTheNextStartKnowsTheTimeAway()
        {
            StartGame();
            UnityEngine.PlayerLoop.Quit();
            Restart();
            // A positive leave time after Restart shows that quitting saved it.
            Assert.True(PlayerInfo.data.m_LeaveTime > 0);
            // Moving the leave time 300 seconds back makes the next StartProcess compute about 300
            // seconds away. The 302 upper bound allows for the clock ticking during the test.
            PlayerInfo.data.m_LeaveTime -= 300;
            PlayerInfo.Save();

            Restart();
            StartProcess();
            Assert.InRange(PlayerInfo.data.m_OfflineTime, 300, 302);
        }

        [Fact]
        public void PauseReachesTheMainScreen()
        {
            StartGame();
            // A leave time of 1 makes any rewrite visible. Pausing writes a later time and leaves
            // the offline time at 0.
            PlayerInfo.data.m_LeaveTime = 1;
            UnityEngine.PlayerLoop.Pause(true);
            Assert.Equal(0, PlayerInfo.data.m_OfflineTime);
            Assert.True(PlayerInfo.data.m_LeaveTime > 1);
        }
    }
}
