/*
 * A task trigger reading a "count#level" parameter, complete once at least that many upgrade
 * entries sit at that food level, with gold taken from the food task table.
 */
using System;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class FoodLevel : ITaskTrigger
	{
		private int id;
		private int foodSum;
		private int foodLevel;

		public FoodLevel ()
		{
		}

		public bool bFinish ()
		{
			int count = 0;
			for (int i = 0; i < TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList().Count; i++) {
				// Only an exact level match counts, so an entry above the level is skipped.
				if (TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[i].FoodLevel == foodLevel) {
					count++;
				}
			}
			if (count >= foodSum) {
				return true;
			}
			return false;
		}

		public void SetParam (int id, params object[] args)
		{
			this.id = id;
			if (args.Length > 0) {
				string param = args[0] as string;
				// Without a '#' both fields keep 0, and bFinish then returns true.
				if (param.Contains ("#")) {
					string[] answer = param.Split('#');
					foodSum = int.Parse (answer [0]);
					foodLevel = int.Parse (answer [1]);
				}
			}
		}

		public void TaskReward ()
		{
			BigInteger reward = new BigInteger (TDTaskFoodTable.dataList [id].reward);
			DataClassHandler<PlayerInfo>.data.AddGoldCount (reward, false, false);
		}
	}
}
