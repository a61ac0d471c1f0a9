/*
 * A task trigger that is complete when the player's chef list contains the goal value, paying gold
 * from the cook task table by id.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class CookStar : ITaskTrigger
	{
		private int id;
		private int goal;

		public CookStar ()
		{
		}

		public bool bFinish ()
		{
			// Returns on the first exact match; an empty list gives false.
			for (int i = 0; i < DataClassHandler<PlayerInfo>.data.m_ChefInfo.ChefList.Count; i++) {
				if (DataClassHandler<PlayerInfo>.data.m_ChefInfo.ChefList [i] == goal) {
					return true;
				}
			}
			return false;
		}

		public void SetParam (int id, params object[] args)
		{
			this.id = id;
			if (args.Length > 0) {
				goal = int.Parse (args [0] as string);
			}
		}

		public void TaskReward ()
		{
			BigInteger reward = new BigInteger (TDTaskCookTable.dataList [id].reward);
			DataClassHandler<PlayerInfo>.data.AddGoldCount (reward, false, false);
		}
	}
}
