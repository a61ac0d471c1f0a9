/*
 * Tracks the player's chef seats as a list of star levels, where -1 marks an empty seat. Max holds
 * the highest level recorded. Setting Max sends a ChefLevel analytics event and marks the data
 * dirty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class ChefInfo : Ixberex.IDataClass
    {
        public ChefInfo()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        private List<int> m_ChefList;
        public List<int> ChefList
        {
            
            get { return m_ChefList; }
            set { m_ChefList = value; }
        }

        private int max = 1;
        public int Max
        {
            get { return max; }
            set
            {
				max = value;
                // Formats as two digits, so 7 is sent as "07".
                Ixberex.TMonoSingleton<Ixberex.DataAnalysisMgr>.S.CustomEvent("ChefLevel",value.ToString("00"));
                SetDataDirty();
            }
        }



        public void InitMyInfo()
        {
            // A new list holds 12 empty seats. An existing list is kept, and the two chefs below
            // fill its first empty seats.
            if (ChefList == null)
            {
                m_ChefList = new List<int>();
                for (int i = 0; i < 12; i++)
                {
                    m_ChefList.Add(-1);
                }
            }

            //主厨添加两个
            AddChefInfo(1);
            AddChefInfo(1);
        }
        /// <summary>
        /// 重置厨师
        /// </summary>
        public void SetChefInfo(List<int> list)
        {
            ChefList = list;
            SetDataDirty();
        }

        /// <summary>
        /// 添加新厨师
        /// </summary>
        public void AddChefInfo(int star)
        {
            // Fills only the first empty seat. When no -1 is left, nothing changes.
            for (int i = 0; i < ChefList.Count; i++)
            {
                if (ChefList[i] == -1)
                {
                    ChefList[i] = star;
                    return;
                }
            }
        }
        /// <summary>
        /// 获得最高厨师等级
        /// </summary>
        public int GetHighestLevel()
        {
            if (ChefList == null)
            {
                return 0;
            }

            // Scans only while Max is still 1. Once Max has risen, the stored value is returned
            // without looking at the seats. Example: seats [3, 1, -1, ...] give 3, which is stored
            // and reported.
            if (Max == 1)
            {
                int max = -1;
                for (int i = 0; i < ChefList.Count; i++)
                {
                    
                    if (ChefList[i] > max)
                    {
                        max = ChefList[i];
                    }
                }
                if (Max < max)
                {
                    Max = max;
                }
            }



            return Max;
        }

        public bool BEmptySeat()
        {
            for (int i = 0; i < ChefList.Count; i++)
            {
                if (ChefList[i] == -1)
                {
                    return true;
                }
            }
            return false;
        }

        public void OnMyDataLoadFinish()
        {

        }

    }
}
