/*
 * A task trigger complete once the player's guest level reaches the goal parsed from its first
 * parameter, rewarding gold from the other-task table by id.
 */
using UnityEngine;
using Ixberex;
namespace SydaTia.Game
{
	public class GuestUpgrade:ITaskTrigger
	{
		private int id;
		private int goal;
		public GuestUpgrade()
		{
		}


		public bool  bFinish()
		{
			// The check is inclusive: level 5 with goal 5 completes.
			if (DataClassHandler < PlayerInfo >.data.m_GuestLevel >= goal) {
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
