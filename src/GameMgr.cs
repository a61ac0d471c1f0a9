using System;
using UnityEngine;
using Ixberex;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ZMiningSpace;
using LitJson;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace SydaTia.Game
{
    [TMonoSingleton("[Game]/GameMgr")]
    public class GameMgr : AbstractModuleMgr, ISingleton
    {
        private static GameMgr s_Instance = null;
        public static GameMgr S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = MonoSingleton.CreateMonoSingleton<GameMgr>();
                }
                return s_Instance;
            }
        }

        private int m_GameplayInitSchedule = 0;

        public void InitGameMgr()
        {
            Log.i("Init[GameMgr]");
        }

        public void OnSingletonInit()
        {
            
        }

        protected override void OnActorAwake()
        {
            ShowLogoPanel();
        }

        protected override void OnActorStart()
        {
            var startProcesssModule = AddMonoCom<StartProcessModule>();
            startProcesssModule.SetFinishListener(OnStartProcessFinish);
        }

        protected void ShowLogoPanel()
        {
            UIDataModule.RegisterStaticPanel();
            Action onFinish = OnLogoPanelFinish;
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.LogoPanel, null, onFinish);
        }

        protected void OnLogoPanelFinish()
        {
            m_GameplayInitSchedule++;
            TryStartGameplay();
        }

        protected void OnStartProcessFinish()
        {
            m_GameplayInitSchedule++;
            TryStartGameplay();
        }

        protected void TryStartGameplay()
        {
            if (m_GameplayInitSchedule < 2)
            {
                return;
            }
            TSingleton<AdsMgr>.S.PreloadAllAd();
            TMonoSingleton<DataAnalysisMgr>.S.CustomEventLifeCircleSingle("first_game_open", null);
            GameplayMgr.S.StartGame();
            if (PlayerInfo.data.GetIsNewPlayer())
            {
            }
            
            TSingleton<AdsMgr>.S.PreloadAllAd();
            TSingleton<RemoteConfigMgr>.S.StartChecker(null);
        }
        
        // 游戏退出时 作记录
        private void OnApplicationQuit()
        {
            PlayerInfo.data.ResetLeaveTime();
            Log.i("离开时记录时间"  );
        }

#if UNITY_EDITOR
        [MenuItem("SydaTia/Test/ClearPlayerInfo")]
        public static void ClearPlayerInfo ()
        {
            PlayerInfo.ClearData();
            CheatMgr.S.AddCoin(100);
        }

        [MenuItem("SydaTia/Test/Double Speed  &%Q")]
        public static void DoubleSpeed()
        {
            Time.timeScale *= 2;
            Log.i("Time Scale Double :" + Time.timeScale);
        }

        [MenuItem("SydaTia/Test/Half Speed  &%S")]
        public static void HalfSpeed()
        {
            Time.timeScale /= 2;
            Log.i("Time Scale Half :" + Time.timeScale);
        }

#endif
    }
}
