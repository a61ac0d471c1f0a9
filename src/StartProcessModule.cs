/*
 * Prepares the save before play. A new player gets fresh data, and the cashier and upgrade helpers
 * are set from their tables. A returning player's save goes through the helpers' new-area checks
 * and the time-away check. Either way, PlayerInfoMgr is then created. GameplayMgr.StartGame
 * afterwards sets up the camera, map, parking lot, main panel and guide module.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Loads the player's data and sets up the cashiers and restaurants, then calls its listener
    /// on a later frame.
    /// </summary>
    public class StartProcessModule : AbstractModule
    {
        private Action m_FinishListener;
        private bool m_IsFinish;

        public void SetFinishListener(Action listener)
        {
            m_FinishListener = listener;
        }

        protected override void OnComAwake()
        {
            PlayerInfo data = PlayerInfo.data;
            if (data.GetIsNewPlayer())
            {
                data.InitNewPlayer();
                // Filled from the table before its list is stored in the player data on the next
                // line.
                TSingleton<CashierInfoHelper>.S.InitAsTable();
                data.m_CashierInfoList = TSingleton<CashierInfoHelper>.S.GetCashierInfoList();
                TSingleton<UpgradeInfoHelper>.S.InitAsTable();
            }
            else
            {
                TSingleton<CashierInfoHelper>.S.CheckNewAreaUpdate();
                TSingleton<UpgradeInfoHelper>.S.CheckNewAreaUpdate();
                data.CheckLeaveTime();
                Log.i("Save loaded, away " + data.m_OfflineTime + " s");
            }
            MonoSingleton.CreateMonoSingleton<PlayerInfoMgr>();
            Log.i("Start process finished");
        }

        private void Update()
        {
            // m_IsFinish makes it fire once; a listener set later fires on the next frame, and
            // setting another after that does nothing.
            if (!m_IsFinish && m_FinishListener != null)
            {
                m_IsFinish = true;
                m_FinishListener();
            }
        }
    }

    public class GameplayMgr : TSingleton<GameplayMgr>
    {
        /// <summary>
        /// The camera, the map, the main screen, the guides and the tasks.
        /// </summary>
        public void StartGame()
        {
            Log.i("Gameplay start");
            MonoSingleton.CreateMonoSingleton<CameraControl>();
            TMonoSingleton<LevelControl>.S.totalMap.InitTotalMap();
            TMonoSingleton<ParkingLotController>.S.Init();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GamingPanel);
            // Added to the GameMgr object and started at once.
            GameMgr.S.gameObject.AddComponent<GuideModule>().StartGuide();
            TaskSystem task = TSingleton<TaskSystem>.S;
            Log.i("Tasks done: " + task.GetTaskOtherReason(false) + " " + task.GetTaskCookReason(false) + " " + task.GetTaskFoodReason(false));
        }
    }
}
