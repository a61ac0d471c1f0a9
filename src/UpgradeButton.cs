/*
 * List row that shows one cashier's level, serving rate and upgrade or unlock price, and spends
 * gold to upgrade or unlock it. SetUpgradeInfo binds the CashierInfo and the panel, and UpdateUI
 * redraws from them. UpdateUI also runs again on level-up and money events, so the affordable
 * state follows the gold count. A long click pays for a level or an unlock. The upgrade-all event
 * adds a level at no cost.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UpgradeButton : IUListItemView
    {
        public Text m_LevelText;

        public Text m_TitleTexBefore;
        public Text m_TitleText;

        public LongClickBtn m_UpgradeButton;
        public Image m_UpgradeButtonBg;
        public Image m_UpgradeButtonGoldIcon;

        public GameObject m_IsUnlock;
        public Text m_GoldText;


        public GameObject m_NoUnlock;
        public Text m_Index;
        /// <summary>
        /// One is the colour for an affordable upgrade, two for anything the player can't afford,
        /// three for an affordable unlock, and four for gold text the player can't pay.
        /// </summary>
        public Color m_OneColor;
        public Color m_TwoColor;
        public Color m_ThreeColor;
        public Color m_FourColor;

        protected CashierInfo m_CashierInfo;
        protected UpgradeButtonHolderPanel m_HolderPanel;
        public UpgradeButtonHolderPanel holderPanel
        {
            get
            {
                return m_HolderPanel;
            }
        }

        public void SetUpgradeInfo(UpgradeButtonHolderPanel panel, CashierInfo cashierInfo)
        {
            // Binding the same cashier again returns early and does not redraw.
            if (m_CashierInfo == cashierInfo)
            {
                return;
            }

            m_HolderPanel = panel;
            m_CashierInfo = cashierInfo;

            UpdateUI();
        }

        protected void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnPlayerLevelUp, UpdateUI);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMoneyRefresh, UpdateUI);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnUpgradeAllCashier, AdClick);
        }

        private void OnPriceValueUpdate()
        {
         
            m_GoldText.text = StringHelper.FormatBigMoney(new BigInteger(m_CashierInfo.m_UpgradePrice));
        }

        /// <summary>
        /// The event-handler signature with defaults lets events call it and lets code call
        /// UpdateUI() directly. It does nothing until a cashier is bound.
        /// </summary>
        protected void UpdateUI(int key = 0, params object[] param)
        {
            if (m_CashierInfo == null)
            {
                return;
            }

            if (m_CashierInfo.m_isUnlock)
            {
                m_IsUnlock.SetActive(true);
                m_NoUnlock.SetActive(false);
                // IDs start at 0, so cashier 0 is shown as 1.
                m_Index.text = (m_CashierInfo.m_ID + 1).ToString();
                m_LevelText.text = "Lv" + m_CashierInfo.m_level.ToString();
                OnPriceValueUpdate();
                m_TitleTexBefore.text = "Customer Served:";
                // One decimal, so 12.34 shows as "12.3/min".
                m_TitleText.text = m_CashierInfo.m_PeoplePerS.ToString("0.0") + "/min";
                // If gold covers the price, the button is enabled with the gold look. Otherwise it
                // gets the gray icon and is disabled.
                if (new BigInteger(m_CashierInfo.m_UpgradePrice) <= DataClassHandler<PlayerInfo>.data.GetGoldCount())
                {
                    m_UpgradeButtonBg.color = m_OneColor;
                    m_UpgradeButtonGoldIcon.sprite = holderPanel.FindSprite("UpgradeButtonIconGold");

                    m_GoldText.color = Color.white;
                    m_UpgradeButton.enabled = true;
                }
                else
                {
                    m_UpgradeButtonBg.color = m_TwoColor;

                    m_UpgradeButtonGoldIcon.sprite = holderPanel.FindSprite("UpgradeButtonIconGray");
                    m_GoldText.color =m_FourColor;
                    m_UpgradeButton.enabled = false;
                }
            }
            else
            {
                m_IsUnlock.SetActive(false);
                m_NoUnlock.SetActive(true);
                m_GoldText.text = StringHelper.FormatBigMoney(new BigInteger(m_CashierInfo.m_UnlockPrice));
                m_TitleTexBefore.text = "Require level ";
                m_TitleText.text = "LV." + m_CashierInfo.m_levelLimit.ToString();

                // Same test against the unlock price. Only the background colour differs from the
                // upgrade case.
                if (new BigInteger(m_CashierInfo.m_UnlockPrice) <= DataClassHandler<PlayerInfo>.data.GetGoldCount())
                {
                    m_UpgradeButtonBg.color = m_ThreeColor;
                    m_UpgradeButtonGoldIcon.sprite = holderPanel.FindSprite("UpgradeButtonIconGold");

                    m_GoldText.color = Color.white;
                    m_UpgradeButton.enabled = true;
                }
                else
                {
                    m_UpgradeButtonBg.color = m_TwoColor;

                    m_UpgradeButtonGoldIcon.sprite = holderPanel.FindSprite("UpgradeButtonIconGray");
                    m_GoldText.color = m_FourColor;
                    m_UpgradeButton.enabled = false;
                }
            }

           
        }

        protected void Awake()
        {
            // OnDestroy unregisters these events.
            m_UpgradeButton.onLonClick.AddListener(OnClickActionButton);
            TSingleton<EventSystem>.S.Register(EventID.OnPlayerLevelUp, UpdateUI);
            TSingleton<EventSystem>.S.Register(EventID.OnMoneyRefresh, UpdateUI);
            TSingleton<EventSystem>.S.Register(EventID.OnUpgradeAllCashier, AdClick);

        }

        protected void OnClickActionButton()
        {
            if (m_CashierInfo == null)
            {
                return;
            }


            if (m_CashierInfo.m_isUnlock)
            {
                // The price is checked against the current gold rather than relying on the
                // button's enabled state.
                if (new BigInteger(m_CashierInfo.m_UpgradePrice) > DataClassHandler<PlayerInfo>.data.GetGoldCount())
                {
                    return;
                }
                // Gold is taken before ADDLevel because ADDLevel replaces m_UpgradePrice with the
                // next level's price. In the other order the new price would be charged.
                DataClassHandler<PlayerInfo>.data.AddGoldCount(-new BigInteger(m_CashierInfo.m_UpgradePrice),false,false);
                m_CashierInfo.ADDLevel();
            }
            else
            {
                if (new BigInteger(m_CashierInfo.m_UnlockPrice) > DataClassHandler<PlayerInfo>.data.GetGoldCount())
                {
                    return;
                }
                // Unlock does not change m_UnlockPrice, so taking gold after it charges the same
                // amount.
                m_CashierInfo.Unlock();
                DataClassHandler<PlayerInfo>.data.AddGoldCount(-new BigInteger(m_CashierInfo.m_UnlockPrice), false, false);
                TMonoSingleton<CashierController>.S.UnlockNewCashier(m_CashierInfo.m_ID);
				TSingleton<EventSystem>.S.Send(EventID.OnUnlockNewCashier);
            }

            // Both events are sent after either path, and then this row is redrawn.
            TSingleton<EventSystem>.S.Send(EventID.OnRefreshCashierLevelUpButton);
            TSingleton<EventSystem>.S.Send(EventID.OnLevelUpCashier);
            
            UpdateUI();
        }

        protected void AdClick(int key, params object[] param)
        {
            if (m_CashierInfo == null)
            {
                return;
            }
            if (m_CashierInfo.m_isUnlock)
            {
                // Levels an unlocked cashier without checking or spending gold. Every view that
                // registered in Awake and has an unlocked cashier bound does this when
                // OnUpgradeAllCashier is sent.
                m_CashierInfo.ADDLevel();
                UpdateUI();
                TSingleton<EventSystem>.S.Send(EventID.OnLevelUpCashier);
            }
        }
    }
}
