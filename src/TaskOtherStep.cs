/*
 * Drives the other-task chain, whose position is OtherIndex in the player's task info; triggers
 * come from TDTaskOtherTable, the same table the cashier triggers read their rewards from by id.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class TaskOtherStep
    {
        List<ITaskTrigger> triggerList = new List<ITaskTrigger>();

        public void Init()
        {
            for (int i = 0; i < TDTaskOtherTable.dataList.Count; i++)
            {
                ITaskTrigger ret = TSingleton<TaskFactory>.S.Create(TDTaskOtherTable.dataList[i].taskType);
                if (ret != null)
                {
                    ret.SetParam(TDTaskOtherTable.dataList[i].iD, TDTaskOtherTable.dataList[i].goal);
                    triggerList.Add(ret);
                }
            }
        }

       public bool GetCurrentTaskReason(bool bClick)
      {
        if (DataClassHandler<PlayerInfo>.data.taskInfo.OtherIndex >= triggerList.Count)
        {
                return false;
        }

        // A claim rewards the current trigger, moves OtherIndex on and marks the data dirty before
        // reporting the next trigger's state; e.g. with 2 triggers and OtherIndex 0 it pays task 0
        // and returns task 1's bFinish.
        if (bClick == true)
        {
            triggerList[DataClassHandler<PlayerInfo>.data.taskInfo.OtherIndex].TaskReward();
            DataClassHandler<PlayerInfo>.data.taskInfo.OtherIndex++;
            DataClassHandler<PlayerInfo>.data.taskInfo.SetDataDirty();
            if (DataClassHandler<PlayerInfo>.data.taskInfo.OtherIndex >= triggerList.Count)
            {
                return false;
            }
        }
     
        return triggerList[DataClassHandler<PlayerInfo>.data.taskInfo.OtherIndex].bFinish();
    }
    }
}
