using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Saved state of one restaurant: its level, its dish level and its two chef seats (-1: empty).
    /// </summary>
    public class UpgradeInfo : IDataClass
    {
        public int m_ID;
        public int m_ItemLevel = 1;
        public bool m_IsUnLock;
        public int Chef1 = -1;
        public int Chef2 = -1;
        public int FoodLevel = 1;
        /// <summary>
        /// Game time until which the dish's upgrade waits; not saved.
        /// </summary>
        private float m_FoodWaitEnd;

        public UpgradeInfo()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public void Unlock()
        {
            m_IsUnLock = true;
            SetDataDirty();
        }

        public float GetFoodWaitTime()
        {
            return m_FoodWaitEnd - Time.time;
        }

        public void SetFoodWaitTime(float seconds)
        {
            m_FoodWaitEnd = Time.time + seconds;
        }

        /// <summary>
        /// The next upgrade's price: the table's base times the level.
        /// </summary>
        public BigInteger GetPrice()
        {
            return new BigInteger(TDRestaurantTable.GetData(m_ID).upgrade) * m_ItemLevel;
        }

        /// <summary>
        /// What one customer pays this restaurant: the table's income times level and dish level.
        /// </summary>
        public BigInteger GetIncome()
        {
            return new BigInteger(TDRestaurantTable.GetData(m_ID).income) * m_ItemLevel * FoodLevel;
        }
    }

    /// <summary>
    /// One UpgradeInfo per restaurant row, in table order, saved in PlayerInfo like the cashiers.
    /// </summary>
    public class UpgradeInfoHelper : TSingleton<UpgradeInfoHelper>
    {
        private List<UpgradeInfo> m_UpgradeInfoList = new List<UpgradeInfo>();

        public void InitAsTable()
        {
            m_UpgradeInfoList = PlayerInfo.data.m_UpgradeInfoList;
            m_UpgradeInfoList.Clear();
            CheckNewAreaUpdate();
        }

        /// <summary>
        /// Takes the saved list and appends the rows added to the table since the save.
        /// </summary>
        public void CheckNewAreaUpdate()
        {
            m_UpgradeInfoList = PlayerInfo.data.m_UpgradeInfoList;
            for (int i = m_UpgradeInfoList.Count; i < TDRestaurantTable.dataList.Count; i++)
            {
                m_UpgradeInfoList.Add(new UpgradeInfo { m_ID = TDRestaurantTable.dataList[i].iD });
            }
        }

        public UpgradeInfo GetInfoById(int index)
        {
            return m_UpgradeInfoList[index];
        }

        public List<UpgradeInfo> GetUpgradeInfoList()
        {
            return m_UpgradeInfoList;
        }
    }
}
