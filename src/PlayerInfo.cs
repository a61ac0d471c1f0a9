using System;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The player's saved progress. Gold is kept as a decimal string, as cashier prices are.
    /// </summary>
    public class PlayerInfo : DataClassHandler<PlayerInfo>
    {
        public string m_Gold = "0";
        public int m_Level = 1;
        public int m_Exp;
        public int m_GuestLevel = 1;
        public double m_GuestRate = 1;
        /// <summary>
        /// The first run is 1.
        /// </summary>
        public int m_ReBornCount = 1;
        /// <summary>
        /// How many restaurants are open; a new player has none until the first guide opens one.
        /// </summary>
        public int m_MainLevel;
        /// <summary>
        /// Seconds of boost left, 21600 full, and its level 0-3.
        /// </summary>
        public int m_RateTime;
        public int m_RateLevel;
        /// <summary>
        /// Unix seconds of the last leave, and of the first start.
        /// </summary>
        public long m_LeaveTime;
        public long m_FirstPlayTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        /// <summary>
        /// Seconds away, found by CheckLeaveTime.
        /// </summary>
        public long m_OfflineTime;
        public bool IsFirstGuide { get; set; }
        public List<CashierInfo> m_CashierInfoList = new List<CashierInfo>();
        public List<UpgradeInfo> m_UpgradeInfoList = new List<UpgradeInfo>();
        public ChefInfo m_ChefInfo;
        public TaskInfo taskInfo = new TaskInfo();
        public List<int> m_FinishGuideList = new List<int>();

        private bool m_IsNewPlayer = true;
        private int m_RateTimerID = -1;

        public PlayerInfo()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public override void OnDataLoadFinish()
        {
            m_IsNewPlayer = false;
            m_ChefInfo.OnMyDataLoadFinish();
        }

        public bool GetIsNewPlayer()
        {
            return m_IsNewPlayer;
        }

        /// <summary>
        /// A new player's chef roster and task chains.
        /// </summary>
        public void InitNewPlayer()
        {
            m_ChefInfo = new ChefInfo();
            m_ChefInfo.InitMyInfo();
            taskInfo.Init();
            SetDataDirty();
        }

        public BigInteger GetGoldCount()
        {
            return new BigInteger(m_Gold);
        }

        public void AddGoldCount(BigInteger count, bool isShowEffect, bool isPlaySound = false)
        {
            m_Gold = (GetGoldCount() + count).ToString();
            if (isPlaySound)
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Gold");
            }
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.OnMoneyRefresh);
        }

        /// <summary>
        /// Adds exp × rate and sends the progress to the next level; the level-up panel raises the
        /// level once it is full.
        /// </summary>
        public void AddLevel(int exp, float rate)
        {
            m_Exp += (int)(exp * rate);
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.OnExpAddRefresh, GetExpProgress());
        }

        /// <summary>
        /// Each level needs ten times its number in exp.
        /// </summary>
        public float GetExpProgress()
        {
            return m_Exp / (m_Level * 10f);
        }

        public void LevelUp()
        {
            m_Exp = Math.Max(0, m_Exp - m_Level * 10);
            m_Level++;
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.OnPlayerLevelUp);
        }

        public int GetUnlockMainLevel()
        {
            return m_MainLevel;
        }

        /// <summary>
        /// Opens the next restaurant: the level is raised before the map shows it.
        /// </summary>
        public void ADDMianLevel()
        {
            m_MainLevel++;
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(m_MainLevel - 1).Unlock();
            SetDataDirty();
            TMonoSingleton<LevelControl>.S.totalMap.UnlockNewMap(m_MainLevel - 1);
        }

        public void SetIsFirstGuide()
        {
            IsFirstGuide = true;
            SetDataDirty();
        }

        /// <summary>
        /// Records the leave time and saves at once, as the app is leaving.
        /// </summary>
        public void ResetLeaveTime()
        {
            m_LeaveTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Save();
        }

        public void CheckLeaveTime()
        {
            m_OfflineTime = m_LeaveTime > 0 ? DateTimeOffset.UtcNow.ToUnixTimeSeconds() - m_LeaveTime : 0;
            SetDataDirty();
        }

        /// <summary>
        /// Counts the boost down each second; when it ends the rate level and guest rate go back,
        /// and customers come at the normal speed again.
        /// </summary>
        public void CheckRateTime()
        {
            if (m_RateTimerID != -1 || m_RateTime <= 0)
            {
                return;
            }
            m_RateTimerID = TMonoSingleton<Ixberex.Timer>.S.Post2Scale((v) =>
            {
                m_RateTime--;
                SetDataDirty();
                TSingleton<EventSystem>.S.Send(EventID.OnRateTimeRefresh);
                if (m_RateTime <= 0)
                {
                    TMonoSingleton<Ixberex.Timer>.S.Cancel(m_RateTimerID);
                    m_RateTimerID = -1;
                    m_RateLevel = 0;
                    m_GuestRate = 1;
                    TMonoSingleton<ManController>.S.RunSpawnMan();
                    TSingleton<EventSystem>.S.Send(EventID.OnRateStateRefresh);
                }
            }, 1);
        }

        public int GetPlayerTotalMinutes()
        {
            return (int)((DateTimeOffset.UtcNow.ToUnixTimeSeconds() - m_FirstPlayTime) / 60);
        }

        public List<CashierInfo> GetCashierInfos()
        {
            return m_CashierInfoList;
        }
    }

    /// <summary>
    /// Saves the player's data on the frame after it changed.
    /// </summary>
    public class PlayerInfoMgr : TMonoSingleton<PlayerInfoMgr>
    {
        public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();

        private void Update()
        {
            if (dataDirtyRecorder.isDirty)
            {
                dataDirtyRecorder.isDirty = false;
                PlayerInfo.Save();
            }
        }
    }

    public class CheatMgr : TSingleton<CheatMgr>
    {
        public void AddCoin(int count)
        {
            PlayerInfo.data.AddGoldCount(count, false);
        }
    }

    public interface ITaskTrigger
    {
        bool bFinish();
        void SetParam(int id, params object[] args);
        void TaskReward();
    }
}
