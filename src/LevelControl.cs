using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Owns the map and hands the position calls on to it; holds the customer and bonus rules.
    /// </summary>
    public class LevelControl : TMonoSingleton<LevelControl>
    {
        [SerializeField] private TotalMap m_TotalMap;

        public bool m_IsVipCarIns;
        /// <summary>
        /// Seconds a speed-up bonus lasts.
        /// </summary>
        public float InitFireBonusTimer = 60;

        public TotalMap totalMap
        {
            get { return m_TotalMap; }
        }

        public Vector3 GetRandomInitManPosition()
        {
            return m_TotalMap.GetRandomInitManPosition();
        }

        public Vector3 GetRandomEnterRoadPosition()
        {
            return m_TotalMap.GetRandomEnterRoadPosition();
        }

        public Transform GetCookerEndPosition(int index)
        {
            return m_TotalMap.GetCookerEndPosition(index);
        }

        public Vector3 GetRecycleCookerPositionByIndex(int restaurant, int index)
        {
            return m_TotalMap.GetRecycleCookerPositionByIndex(restaurant, index);
        }

        /// <summary>
        /// Customers come once a restaurant is open.
        /// </summary>
        public bool JudegeIsInitMan()
        {
            return PlayerInfo.data.GetUnlockMainLevel() > 0;
        }

        /// <summary>
        /// Customers per minute at a guest level.
        /// </summary>
        public float GetGuestSpeed(int guestLevel)
        {
            return (float)TDGuestTable.GetData(guestLevel - 1).speed;
        }

        /// <summary>
        /// Seconds between customers at a guest level.
        /// </summary>
        public float GetGuestCal(int guestLevel)
        {
            return 60 / GetGuestSpeed(guestLevel);
        }

        /// <summary>
        /// What one customer pays: the income of every open restaurant, times 50 for each rebirth
        /// done.
        /// </summary>
        public BigInteger GetManIncome()
        {
            BigInteger income = 0;
            foreach (UpgradeInfo info in TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList())
            {
                if (info.m_IsUnLock)
                {
                    income = income + info.GetIncome();
                }
            }
            for (int i = 1; i < PlayerInfo.data.m_ReBornCount; i++)
            {
                income = income * 50;
            }
            return income;
        }

        /// <summary>
        /// Profit per minute: a customer's pay times the customers coming per minute, in
        /// hundredths.
        /// </summary>
        public BigInteger GetPerMinProf()
        {
            double perMinute = GetGuestSpeed(PlayerInfo.data.m_GuestLevel) * PlayerInfo.data.m_GuestRate;
            return GetManIncome() * (long)(perMinute * 100) / 100;
        }

        /// <summary>
        /// A bus brings one minute of customers.
        /// </summary>
        public int GetBusInitMan()
        {
            return (int)GetGuestSpeed(PlayerInfo.data.m_GuestLevel);
        }

        /// <summary>
        /// A VIP car comes and waits while its 15 second offer lasts.
        /// </summary>
        public void AllocateVipCar()
        {
            m_IsVipCarIns = true;
            TMonoSingleton<Ixberex.Timer>.S.Post2Really((v) =>
            {
                m_IsVipCarIns = false;
            }, 15);
        }

        /// <summary>
        /// Rebirth in the next country: the run's gold, restaurants, cashiers, customers and chefs
        /// start over, with the first restaurant open.
        /// </summary>
        public void UnLockNewCity()
        {
            PlayerInfo data = PlayerInfo.data;
            data.m_ReBornCount++;
            data.AddGoldCount(-data.GetGoldCount(), false);
            TMonoSingleton<ManController>.S.Reborn();
            m_TotalMap.ResetAllRestaurant();
            foreach (UpgradeInfo info in TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList())
            {
                info.m_ItemLevel = 1;
                info.FoodLevel = 1;
                info.Chef1 = info.Chef2 = -1;
                info.m_IsUnLock = false;
            }
            foreach (CashierInfo info in TSingleton<CashierInfoHelper>.S.GetCashierInfoList())
            {
                info.RebornCashier();
            }
            data.m_MainLevel = 1;
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(0).Unlock();
            m_TotalMap.InitTotalMap();
            Log.i("Reborn in country " + data.m_ReBornCount);
        }
    }
}
