using System;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Calls the Action it is opened with after a short show, then closes.
    /// </summary>
    public class LogoPanel : AbstractPanel
    {
        protected override void OnPanelOpen(params object[] args)
        {
            Action onFinish = (Action)args[0];
            TMonoSingleton<Ixberex.Timer>.S.Post2Really((v) =>
            {
                Log.i("Logo finished");
                CloseSelfPanel();
                onFinish();
            }, 1);
        }
    }

    /// <summary>
    /// The cashier list: one UpgradeButton row per cashier.
    /// </summary>
    public class UpgradeButtonHolderPanel : AbstractPanel
    {
        [SerializeField] private IUListView m_ListView;
        [SerializeField] private Button button_Back;

        protected override void OnUIInit()
        {
            button_Back.onClick.AddListener(CloseSelfPanel);
            m_ListView.SetCellRenderer((cell, index) =>
            {
                cell.GetComponent<UpgradeButton>().SetUpgradeInfo(this, TSingleton<CashierInfoHelper>.S.GetInfoById(index));
            });
        }

        protected override void OnOpen()
        {
            m_ListView.SetDataCount(TSingleton<CashierInfoHelper>.S.GetCashierInfoList().Count);
        }
    }

    /// <summary>
    /// A dish of the food lab: its sprite once unlocked, a lock before. Once unlocked, a rewarded
    /// ad raises its restaurant's dish level; then its button waits 300 s of game time, or until
    /// OnCleanAllAdCD.
    /// </summary>
    public class FoodLabItem : BaseItemView<Sprite>
    {
        [SerializeField] private Image m_Icon;
        [SerializeField] private GameObject m_Lock;
        [SerializeField] private Button m_UpgradeButton;
        [SerializeField] private Text m_TimeText;
        private UpgradeInfo m_Info;

        private void Awake()
        {
            m_UpgradeButton.onClick.AddListener(OnUpgradeClick);
            TSingleton<EventSystem>.S.Register(EventID.OnCleanAllAdCD, OnCleanAllAdCD);
        }

        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnCleanAllAdCD, OnCleanAllAdCD);
        }

        public void BLock(bool isLock)
        {
            m_Lock.SetActive(isLock);
            m_Icon.enabled = !isLock;
            m_UpgradeButton.gameObject.SetActive(!isLock);
        }

        public override void SetItemInfo(BaseItemInfo<Sprite> info)
        {
            m_Icon.sprite = info.Data;
            m_Info = TSingleton<UpgradeInfoHelper>.S.GetInfoById(info.Index);
            BLock(false);
        }

        private void OnUpgradeClick()
        {
            if (m_Info.GetFoodWaitTime() > 0)
            {
                return;
            }
            RewardAdHelper.Show("FoodLevel", () =>
            {
                m_Info.FoodLevel++;
                m_Info.SetFoodWaitTime(300);
                m_Info.SetDataDirty();
                Log.i("Dish " + (m_Info.m_ID + 1) + " at level " + m_Info.FoodLevel);
            });
        }

        private void OnCleanAllAdCD(int key, params object[] param)
        {
            if (m_Info != null)
            {
                m_Info.SetFoodWaitTime(0);
            }
        }

        private void Update()
        {
            float wait = m_Info != null ? m_Info.GetFoodWaitTime() : 0;
            m_UpgradeButton.enabled = wait <= 0;
            m_TimeText.text = wait > 0 ? (int)Math.Ceiling(wait) + "s" : "";
        }
    }

    /// <summary>
    /// A country of the rebirth list; tapping the next country opens the rebirth confirm view
    /// once gold covers its price. Its button is enabled while it does.
    /// </summary>
    public class CountryUnlockItem : MonoBehaviour
    {
        [SerializeField] private Button m_Button;
        [SerializeField] private Image m_Flag;
        private GamingPanel m_Panel;
        private int m_Country;

        private void Awake()
        {
            m_Button.onClick.AddListener(OnClick);
        }

        public void SetUpgradeInfo(GamingPanel panel, int country)
        {
            m_Panel = panel;
            m_Country = country;
            m_Flag.sprite = panel.FindSprite("CountryFlag" + country);
            m_Button.enabled = CanUnlock();
        }

        /// <summary>
        /// The next country, for the unlockMoney of its table row, as the confirm view shows it.
        /// </summary>
        private bool CanUnlock()
        {
            return m_Country == PlayerInfo.data.m_ReBornCount + 1
                && PlayerInfo.data.GetGoldCount() >= new BigInteger(TDRebornTable.GetRebornById(m_Country - 1).unlockMoney);
        }

        private void OnClick()
        {
            if (CanUnlock())
            {
                m_Panel.ShowRebornConfirmPanel();
            }
        }
    }

    /// <summary>
    /// Shows a rewarded ad as the gold offer does: readiness on "Reward0", the ad under the
    /// placement "BounsReward"; onReward runs only when the ad was shown and rewarded.
    /// </summary>
    public static class RewardAdHelper
    {
        public static void Show(string rewardID, Action onReward)
        {
            if (!TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                TSingleton<FloatMessage>.S.ShowMsg("AD is not available");
                return;
            }
            AdDisplayer.Builder().SetPlacementID("BounsReward").SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, id) =>
            {
                if (isShowSuccess && isRewardSuccess)
                {
                    onReward();
                }
                else
                {
                    TSingleton<FloatMessage>.S.ShowMsg("The advertisement didn't finish");
                }
            }).Show(rewardID);
        }
    }

    /// <summary>
    /// An offer of the bonus cycle: its reward button shows a rewarded ad, pays the offer and
    /// closes it; closing it restarts the bonus cycle.
    /// </summary>
    public abstract class BonusPanel : AbstractPanel
    {
        [SerializeField] private Button button_Back;
        [SerializeField] private Button button_Reward;
        [SerializeField] protected Text m_RewardText;

        protected override void OnUIInit()
        {
            button_Back.onClick.AddListener(CloseSelfPanel);
            button_Reward.onClick.AddListener(() => RewardAdHelper.Show(GetType().Name, () =>
            {
                Reward();
                CloseSelfPanel();
            }));
        }

        protected abstract void Reward();

        protected override void BeforDestroy()
        {
            TSingleton<EventSystem>.S.Send(EventID.OnRunBonus);
        }
    }

    /// <summary>
    /// The VIP offer: 15 minutes of profit.
    /// </summary>
    public class VipBonusPanel : BonusPanel
    {
        private BigInteger m_RewardGoldCount = 0;

        protected override void OnOpen()
        {
            m_RewardGoldCount = TMonoSingleton<LevelControl>.S.GetPerMinProf() * 15;
            m_RewardText.text = StringHelper.FormatBigMoney(m_RewardGoldCount);
        }

        protected override void Reward()
        {
            PlayerInfo.data.AddGoldCount(m_RewardGoldCount, true, true);
        }
    }

    /// <summary>
    /// The bus offer: a bus of customers at once.
    /// </summary>
    public class BusBonusPanel : BonusPanel
    {
        protected override void OnOpen()
        {
            m_RewardText.text = TMonoSingleton<LevelControl>.S.GetBusInitMan().ToString();
        }

        protected override void Reward()
        {
            int count = TMonoSingleton<LevelControl>.S.GetBusInitMan();
            for (int i = 0; i < count; i++)
            {
                TMonoSingleton<ManController>.S.SpawnMan();
            }
            Log.i("Bus brought " + count + " customers");
        }
    }

    /// <summary>
    /// The time away and what it earned: the profit per minute for each whole minute, paid when
    /// the popup closes.
    /// </summary>
    public class OfflinePanel : AbstractPanel
    {
        [SerializeField] private Button button_Back;
        [SerializeField] private Text m_TimeText;
        [SerializeField] private Text m_EarnText;
        private BigInteger m_EarnCount = 0;

        protected override void OnUIInit()
        {
            button_Back.onClick.AddListener(CloseSelfPanel);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            long seconds = (long)args[0];
            m_EarnCount = TMonoSingleton<LevelControl>.S.GetPerMinProf() * (seconds / 60);
            m_TimeText.text = TimeSpan.FromSeconds(seconds).ToString();
            m_EarnText.text = StringHelper.FormatBigMoney(m_EarnCount);
            Log.i("Away " + m_TimeText.text + ", earned " + m_EarnText.text);
        }

        protected override void BeforDestroy()
        {
            PlayerInfo.data.AddGoldCount(m_EarnCount, true, true);
        }
    }

    /// <summary>
    /// Shows the new level; closing it sends the new progress so the main screen shows it.
    /// </summary>
    public class LevelUpPanel : AbstractPanel
    {
        [SerializeField] private Button button_Back;
        [SerializeField] private Text m_LevelText;

        protected override void OnUIInit()
        {
            button_Back.onClick.AddListener(CloseSelfPanel);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            m_LevelText.text = args[0].ToString();
            Log.i("Level up: " + m_LevelText.text);
        }

        protected override void BeforDestroy()
        {
            TSingleton<EventSystem>.S.Send(EventID.OnExpAddRefresh, PlayerInfo.data.GetExpProgress());
        }
    }
}
