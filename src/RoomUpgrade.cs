/*
 * A task trigger reading a "room#level" parameter, complete once the upgrade entry for that room
 * id has an item level at or above the target, rewarding other-task table gold.
 */
using System;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class RoomUpgrade : ITaskTrigger
	{
		private int id;
		private int roomIndex;
		private int goal;

		public RoomUpgrade ()
		{
		}

		public bool bFinish ()
		{
			if (TSingleton<UpgradeInfoHelper>.S.GetInfoById(roomIndex).m_ItemLevel >= goal) {
				return true;
			}
			return false;
		}

		public void SetParam (int id, params object[] args)
		{
			this.id = id;
			if (args.Length > 0) {
				string param = args[0] as string;
				// For "2#10", room 2 must reach level 10; without a '#' both values stay 0.
				if (param.Contains ("#")) {
					string[] answer = param.Split('#');
					roomIndex = int.Parse (answer [0]);
					goal = int.Parse (answer [1]);
				}
			}
		}

		public void TaskReward ()
		{
			BigInteger reward = new BigInteger (TDTaskOtherTable.dataList [id].reward);
			DataClassHandler<PlayerInfo>.data.AddGoldCount (reward, false, false);
		}
	}
}
