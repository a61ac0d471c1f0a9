/*
 * A task trigger with no condition: it reports complete on every check and pays the other-task
 * table's gold for its stored id.
 */
using UnityEngine;
using Ixberex;
namespace SydaTia.Game
{
	public class Reborn:ITaskTrigger 
	{
		int id;
		public Reborn()
		{
		}

		public bool  bFinish()
		{
			return true;
		}

		public void SetParam(int id, params object[] args)
		{
			this.id = id;
		}    
		public void TaskReward()
		{
			BigInteger addGold = new BigInteger(TDTaskOtherTable.dataList[id].reward);
			DataClassHandler<PlayerInfo>.data.AddGoldCount(addGold, false, false);
		}
	}
}
