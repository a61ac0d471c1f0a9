/*
 * Keeps the CashierInfo objects, one for each TDCashierTable row. A fresh game fills the list
 * through InitAsTable. A loaded game calls CheckNewAreaUpdate, which takes the saved list from
 * PlayerInfo, appends rows added to the table since the save, and re-initialises every entry.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public class CashierInfoHelper : TSingleton<CashierInfoHelper>
    {
        private List<CashierInfo> m_CashierInfoList = new List<CashierInfo>();

        #region BasicOperation
        public bool InitAsTable()
        {
            List<TDCashier> list = TDCashierTable.dataList;
            bool receive = false;

            for (int i = 0; i < list.Count; i++)
            {
                TDCashier data = list[i];
                AddItem(data);
            }
            return receive;
        }

        public void CheckNewAreaUpdate()
        {
            m_CashierInfoList = DataClassHandler<PlayerInfo>.data.GetCashierInfos();
            // Rows are matched by position. With 8 table rows and 6 saved cashiers, rows 6 and 7
            // are appended as new cashiers.
            if (TDCashierTable.dataList.Count > m_CashierInfoList.Count)
            {
                int pos = m_CashierInfoList.Count;

                for (int i = pos; i < TDCashierTable.dataList.Count; i++)
                {
                    AddItem(TDCashierTable.dataList[i]);
                }
            }
            for (int i = 0; i < m_CashierInfoList.Count; i++)
            {
                // Entries that were just appended were already initialised as new. This pass
                // reloads their row and parses their price again.
                m_CashierInfoList[i].InitMyself(false);
            }
        }

        protected void AddItem(TDCashier data)
        {
            CashierInfo info = new CashierInfo();
            info.SetMyID(data.iD);

            info.InitMyself(true);
            m_CashierInfoList.Add(info);
		}
        #endregion

        #region Publice Function
        public List<CashierInfo> GetCashierInfoList()
        {
            if (m_CashierInfoList == null)
            {
                return null;
            }
            return m_CashierInfoList;
        }

        public int GetUnlockCashier()
        {
            int count = 0;
            for (int i = 0; i < m_CashierInfoList.Count; i++)
            {
                if (m_CashierInfoList[i].m_isUnlock)
                {
                    count++;
                }
            }
            return count;
        }

        public CashierInfo GetInfoById(int index)
        {

            // Looks up by list position and does not compare the index with m_ID.
            return m_CashierInfoList[index];
        }
        #endregion
    }
}
