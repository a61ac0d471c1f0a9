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

		/// <summary>
		/// Counts dishes at exactly foodLevel; dishes above it do not count.
		/// </summary>
		public bool bFinish ()
		{
			int num = 0;
			for (int i = 0; i < TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList().Count; i++) {
				if (TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[i].FoodLevel == foodLevel) {
					num++;
				}
			}
			if (num >= foodSum) {
				return true;
			}
			return false;
		}

		public void SetParam (int id, params object[] args)
		{
			this.id = id;
			// Parameter is "sum#level": "3#5" needs at least three dishes at level 5.
			if (args.Length > 0) {
				string text = args[0] as string;
				// Without '#', both fields stay 0 and any count meets the goal.
				if (text.Contains ("#")) {
					string[] array = text.Split(new char[] {
						'#'
					});
					foodSum = int.Parse (array [0]);
					foodLevel = int.Parse (array [1]);
				}
			}
		}

		public void TaskReward ()
		{
			BigInteger bigInteger = new BigInteger (TDTaskFoodTable.dataList [id].reward);
			DataClassHandler<PlayerInfo>.data.AddGoldCount (bigInteger, false, false);
		}
	}
}
