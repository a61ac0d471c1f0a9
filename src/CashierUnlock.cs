/*
 * A task trigger that is finished once the cashier at the index given by its parameter is
 * unlocked, and that pays gold read from the other-task table row at its id.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class CashierUnlock : ITaskTrigger
    {
        private int id;

        private int goal;

        public bool bFinish()
        {
            return DataClassHandler<PlayerInfo>.data.m_CashierInfoList[goal].m_isUnlock; 
        }

        public void SetParam(int id, params object[] args)
        {
            this.id = id;
            if (args.Length > 0)
            {
                goal = int.Parse(args[0] as string);
            }
        }

        public void TaskReward()
        {
            BigInteger reward = new BigInteger(TDTaskOtherTable.dataList[id].reward);
            DataClassHandler<PlayerInfo>.data.AddGoldCount(reward, false);
        }
    }
}
