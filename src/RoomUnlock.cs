/*
 * A task trigger complete once the player's unlocked main level is at least the goal parsed from
 * its first parameter, with gold from the other-task table.
 */
using UnityEngine;
using Ixberex;
namespace SydaTia.Game
{
	public class RoomUnlock:ITaskTrigger
	{
		private int id;
		private int goal;
		public RoomUnlock()
		{
		}


		public bool  bFinish()
		{
			// A goal of 3 passes at unlock level 3 or above.
			if (goal <= DataClassHandler < PlayerInfo >.data.GetUnlockMainLevel()) {
				return true;
			}
			return false;
		}

		public void  SetParam(int id, params object[] args)
		{
			this.id = id;
			if (args.Length > 0) {
				goal = int.Parse (args [0] as string);
			}
		}
		public void TaskReward()
		{
			BigInteger addGold = new BigInteger(TDTaskOtherTable.dataList[id].reward);
			DataClassHandler<PlayerInfo>.data.AddGoldCount(addGold, false, false);
		}
	}
}
