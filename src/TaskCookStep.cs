/*
 * Runs the cook task chain: Init makes one trigger per cook table row with a registered type, and
 * GetCurrentTaskReason follows CookIndex in the player's task info through them in order.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class TaskCookStep
    {
        List<ITaskTrigger> triggerList = new List<ITaskTrigger>();

        public void Init()
        {
            for (int i = 0; i < TDTaskCookTable.dataList.Count; i++)
            {
                ITaskTrigger ret = TSingleton<TaskFactory>.S.Create(TDTaskCookTable.dataList[i].taskType);
                // Rows whose type has no creator are skipped, so list positions can differ from
                // table rows.
                if (ret != null)
                {
                    ret.SetParam(TDTaskCookTable.dataList[i].iD, TDTaskCookTable.dataList[i].goal);
                    triggerList.Add(ret);
                }
            }
        }

        public bool GetCurrentTaskReason(bool bClick)
        {
            if (DataClassHandler<PlayerInfo>.data.taskInfo.CookIndex >= triggerList.Count)
            {
                return false;
            }

            // A claim pays the current reward, advances CookIndex and marks the data dirty, then
            // reports the next task; e.g. 3 triggers and CookIndex 2: it pays task 2, the index
            // becomes 3 and it returns false.
            if (bClick == true)
            {
                triggerList[DataClassHandler<PlayerInfo>.data.taskInfo.CookIndex].TaskReward();
                DataClassHandler<PlayerInfo>.data.taskInfo.CookIndex++;
                DataClassHandler<PlayerInfo>.data.taskInfo.SetDataDirty();
                if (DataClassHandler<PlayerInfo>.data.taskInfo.CookIndex >= triggerList.Count)
                {
                    return false;
                }
            }

            return triggerList[DataClassHandler<PlayerInfo>.data.taskInfo.CookIndex].bFinish();
        }
    }
}
