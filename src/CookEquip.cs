/*
 * A task trigger that counts filled chef slots across all upgrade entries and, once that count
 * reaches a configured goal, pays gold from the cook task table row for its id.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class CookEquip : ITaskTrigger
	{
		private int id;
		private int goal;

		public CookEquip ()
		{
		}

		public bool bFinish ()
		{
			int count = 0;
			// Each entry adds 0, 1 or 2, since -1 marks an empty slot: Chef1 set and Chef2 at -1
			// adds one.
			for (int i = 0; i < TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList ().Count; i++) {
				if (TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList () [i].Chef1 != -1) {
					count++;
				}
				if (TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList () [i].Chef2 != -1) {
					count++;
				}
			}
			if (count >= goal) {
				return true;
			}
			return false;
		}

		public void SetParam (int id, params object[] args)
		{
			this.id = id;
			// With no arguments goal stays 0, so bFinish is true even with no chefs.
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
