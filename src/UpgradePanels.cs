using System;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// A restaurant, opened with its index: an open one shows its level, upgrade price and income
    /// and is upgraded for that price; the next locked one is opened for its unlock price.
    /// </summary>
    public class UpgradeFloatPanel : AbstractPanel
    {
        [SerializeField] private Button button_Back;
        [SerializeField] private Button m_UpgradeButton;
        [SerializeField] private Text m_LevelText;
        [SerializeField] private Text m_PriceText;
        [SerializeField] private Text m_IncomeText;
        private int m_Index;

        protected override void OnUIInit()
        {
            button_Back.onClick.AddListener(CloseSelfPanel);
            m_UpgradeButton.onClick.AddListener(OnUpgradeClick);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            m_Index = (int)args[0];
            UpdateUI();
        }

        private UpgradeInfo GetInfo()
        {
            return TSingleton<UpgradeInfoHelper>.S.GetInfoById(m_Index);
        }

        private BigInteger GetPrice()
        {
            return GetInfo().m_IsUnLock ? GetInfo().GetPrice() : new BigInteger(TDRestaurantTable.GetData(GetInfo().m_ID).unlockPrice);
        }

        private void UpdateUI()
        {
            m_LevelText.text = GetInfo().m_IsUnLock ? "Lv" + GetInfo().m_ItemLevel : "Locked";
            m_PriceText.text = StringHelper.FormatBigMoney(GetPrice());
            m_IncomeText.text = StringHelper.FormatBigMoney(GetInfo().GetIncome());
        }

        /// <summary>
        /// The level goes up, or the restaurant opens, before the gold is taken, so the money
        /// refresh sees the new state.
        /// </summary>
        private void OnUpgradeClick()
        {
            BigInteger price = GetPrice();
            if (PlayerInfo.data.GetGoldCount() < price)
            {
                return;
            }
            if (GetInfo().m_IsUnLock)
            {
                GetInfo().m_ItemLevel++;
                Log.i("Restaurant " + m_Index + " upgraded to level " + GetInfo().m_ItemLevel);
            }
            else if (m_Index == PlayerInfo.data.GetUnlockMainLevel())
            {
                PlayerInfo.data.ADDMianLevel();
            }
            else
            {
                return;
            }
            PlayerInfo.data.AddGoldCount(-price, false);
            // Restaurant 0 at level 10 shows the main screen's restaurant button, and the food
            // lab's guide with it.
            if (m_Index == 0 && GetInfo().m_ItemLevel == 10)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnFoodLabGuideStart);
            }
            UpdateUI();
        }
    }

    /// <summary>
    /// The billboard: the guest level and the cost of the next, which brings customers faster.
    /// The table's last row is the highest level.
    /// </summary>
    public class BandPanel : AbstractPanel
    {
        [SerializeField] private Button button_Back;
        [SerializeField] private Button m_UpgradeButton;
        [SerializeField] private Text m_LevelText;
        [SerializeField] private Text m_PriceText;

        protected override void OnUIInit()
        {
            button_Back.onClick.AddListener(CloseSelfPanel);
            m_UpgradeButton.onClick.AddListener(OnUpgradeClick);
        }

        protected override void OnOpen()
        {
            UpdateUI();
        }

        private bool IsMaxLevel()
        {
            return PlayerInfo.data.m_GuestLevel >= TDGuestTable.dataList.Count;
        }

        private BigInteger GetCost()
        {
            return new BigInteger(TDGuestTable.GetData(PlayerInfo.data.m_GuestLevel - 1).cost);
        }

        private void UpdateUI()
        {
            m_LevelText.text = "Lv" + PlayerInfo.data.m_GuestLevel;
            m_PriceText.text = IsMaxLevel() ? "Max" : StringHelper.FormatBigMoney(GetCost());
        }

        private void OnUpgradeClick()
        {
            BigInteger cost = GetCost();
            if (IsMaxLevel() || PlayerInfo.data.GetGoldCount() < cost)
            {
                return;
            }
            PlayerInfo.data.m_GuestLevel++;
            PlayerInfo.data.AddGoldCount(-cost, false);
            TMonoSingleton<ManController>.S.RunSpawnMan();
            Log.i("Guest level " + PlayerInfo.data.m_GuestLevel);
            UpdateUI();
        }
    }

    /// <summary>
    /// The booster: a rewarded ad adds a third of the boost bar, up to full, and customers come
    /// twice as fast while it lasts.
    /// </summary>
    public class BoosterPanel : AbstractPanel
    {
        /// <summary>
        /// Seconds a finished ad adds, and the full bar.
        /// </summary>
        private const int BoostTime = 7200;
        public const int FullTime = 21600;

        [SerializeField] private Button button_Back;
        [SerializeField] private Button button_Reward;

        protected override void OnUIInit()
        {
            button_Back.onClick.AddListener(CloseSelfPanel);
            button_Reward.onClick.AddListener(() => RewardAdHelper.Show("Booster", AddBoost));
        }

        /// <summary>
        /// The rate level is the thirds of the bar filled, a part filled third counting.
        /// </summary>
        private void AddBoost()
        {
            PlayerInfo data = PlayerInfo.data;
            data.m_RateTime = Math.Min(data.m_RateTime + BoostTime, FullTime);
            data.m_RateLevel = (data.m_RateTime + BoostTime - 1) / BoostTime;
            data.m_GuestRate = 2;
            data.SetDataDirty();
            TMonoSingleton<ManController>.S.RunSpawnMan();
            data.CheckRateTime();
            TSingleton<EventSystem>.S.Send(EventID.OnRateTimeRefresh);
            Log.i("Boost " + data.m_RateTime + " s, rate level " + data.m_RateLevel);
        }
    }
}
