/*
 * A task trigger that is finished once a chosen cashier reaches a target level; one parameter
 * packs both numbers, and its reward is gold read from the other-task table by id.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class CashierUpgrade : ITaskTrigger
    {
        private int id;

        private int cashierIndex;

        private int goal;

        public bool bFinish()
        {
            return DataClassHandler<PlayerInfo>.data.m_CashierInfoList[cashierIndex].m_level >= goal;
        }

        public void SetParam(int id, params object[] args)
        {
            this.id = id;
            if (args.Length > 0)
            {
                string param = args[0] as string;
                // The parameter has the form index#level, e.g. "1#5" means cashier 1 at level 5 or
                // higher; without a '#', both fields keep their default of 0.
                if (param.Contains("#"))
                {
                    string[] answer = param.Split('#');
                    cashierIndex = int.Parse(answer[0]);
                    goal = int.Parse(answer[1]);
                }
            }
        }

        public void TaskReward()
        {
            BigInteger reward = new BigInteger(TDTaskOtherTable.dataList[id].reward);
            DataClassHandler<PlayerInfo>.data.AddGoldCount(reward, false);
        }
    }
}
