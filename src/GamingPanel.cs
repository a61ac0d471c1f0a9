/*
 * Runs the main in-game HUD. It shows gold, level and experience progress, shows or hides the
 * feature buttons by guide and unlock state, runs a rotating timed bonus offer, and handles the
 * rebirth flow that moves the player to the next country. OnUIInit wires the button listeners and
 * event handlers once. After that, most updates arrive as events such as OnMoneyRefresh,
 * OnExpAddRefresh and the rate events, and each handler reads the shared PlayerInfo data. The
 * bonus offer is a loop: RunBonus hides every bonus button and schedules ShowBonusButton, which
 * shows one button on a 15-unit timer; that timer's expiry, or the button's ad callback, calls
 * RunBonus again. The three timer ids use -1 to mean no timer is pending, and OnOpen starts a
 * polling timer that opens the offline reward panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Hooks into the AbstractAnimPanel lifecycle. OnUIInit sets the panel up, OnOpen starts the
    /// offline check, BeforDestroy tears timers down, and OnPanelHideComplete closes the panel
    /// after its hide animation.
    /// </summary>
    public class GamingPanel : AbstractAnimPanel
    {
        [SerializeField] private Text m_LevelText;
        [SerializeField] private Text m_EarnText;
        [SerializeField] private Text m_MoneyText;

        [SerializeField] private Image m_LevelFillIamge;
        [SerializeField] private IUListView m_RebornCountryListView;

        [SerializeField] private Button m_BoosterBtn;
        [SerializeField] private Button m_ChefBtn;
        [SerializeField] private Button m_RestaurantBtn;

        [SerializeField] private Button m_GoldBonusButton;
        [SerializeField] private Button m_VipBonusButton;
        [SerializeField] private Button m_FireBonusButton;
        [SerializeField] private Button m_BusBonusButton;
        [SerializeField] private Text m_GoldBonusCountText;
        [SerializeField] private Image m_FireBG;
        [SerializeField] private Image m_FireF;

        [SerializeField] private Button m_AddGold;

        [SerializeField] private Button m_RebornButton;
        [SerializeField] private GameObject m_RebornPanel;
        [SerializeField] private Button m_RebornBackButton;
        [SerializeField] private GameObject m_RebornPanelBg;

        [SerializeField] private GameObject m_RebornConfirmPanel;
        [SerializeField] private Image m_BeforeCountryIcon;
        [SerializeField] private Image m_NextCountryIcon;
        [SerializeField] private Text RebornConfirmProfitCountText;
        [SerializeField] private Button m_RebornConfirmButton;
        [SerializeField] private Text m_RebornConfirmGoldText;

        [SerializeField] private Button m_GuideBtn;
        [SerializeField] private Button m_GuideBtn2;
        [SerializeField] private Button m_GuideBtn3;
        [SerializeField] private Button m_GuideBtn4;

        [SerializeField] private ParticleSystem m_ParticleSystem;
        /// <summary>
        /// GetColorByIndex reads this list only for indices below 8, so it needs at least eight
        /// entries for those indices to resolve.
        /// </summary>
        [SerializeField] private List<Color> m_ColorList;
        /// <summary>
        /// ShowSpine activates only the entry whose position matches the current rate level (0 to
        /// 3) and deactivates all the others.
        /// </summary>
        [SerializeField] private List<GameObject> m_BoosterSpineList;
        /// <summary>
        /// Fill shows the remaining rate time as a fraction of BoosterPanel.FullTime and is reset
        /// to 0 by UpdateRateState when the time runs out.
        /// </summary>
        [SerializeField] private Image m_Slider;
        /// <summary>
        /// Id of the single pending bonus-loop timer, or -1. Every path that schedules a new one
        /// cancels this id first, so at most one bonus timer is alive at a time.
        /// </summary>
        private int m_BonusTimerId = -1;
        /// <summary>
        /// Captured when a gold or VIP offer is shown, as GetPerMinProf() * 15; for example, a
        /// per-minute profit of 200 gives 3000. OnGoldBonusShowCallBack pays out this stored value,
        /// so the reward matches what the button displayed even if profit changes during the ad.
        /// </summary>
        private BigInteger m_RewardGoldCount = 0;
        /// <summary>
        /// Holds the last fill tween for the level bar so UpdateMyProgressBar can kill it when
        /// progress drops to zero.
        /// </summary>
        private Tween m_ProgressTween;
        /// <summary>
        /// Id of the repeating offline-bonus poll started by DoCheck, or -1 once the poll has
        /// finished or been cancelled.
        /// </summary>
        private int m_TimerID = -1;
        /// <summary>
        /// Not -1 while the fire speed-up effect is running. ShowBonusButton checks it so it never
        /// offers a second fire bonus during an active one.
        /// </summary>
        private int m_TimerFireID = -1;
        private bool isshowleveluppage = false;
        #region 系统函数

        /// <summary>
        /// Wires every button listener and event handler once. It then fills the texts and button
        /// visibility directly, because the event handlers only run when an event is later sent.
        /// </summary>
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BoosterBtn.onClick.AddListener(OnBoosterBtnClick);
            m_ChefBtn.onClick.AddListener(OnChefBtnClick);
            m_RestaurantBtn.onClick.AddListener(OnRestaurantBtnClick);

            m_GoldBonusButton.onClick.AddListener(OnGoldBonusClick);
            m_BusBonusButton.onClick.AddListener(OnBusBonusClick);
            m_VipBonusButton.onClick.AddListener(OnVipBonusClick);
            m_FireBonusButton.onClick.AddListener(OnFireBonusClick);

            m_AddGold.onClick.AddListener(OnAddGold);

            m_RebornButton.onClick.AddListener(OnRebornButtonClick);
            m_RebornBackButton.onClick.AddListener(OnRebornBackButtonClick);
            m_RebornConfirmButton.onClick.AddListener(OnRebornConfirmButtonClick);

            m_GuideBtn.onClick.AddListener(OnGuideBtnClick);
            m_GuideBtn2.onClick.AddListener(OnGuideBtn2Click);
            m_GuideBtn3.onClick.AddListener(OnGuideBtn3Click);
            m_GuideBtn4.onClick.AddListener(OnGuideBtn4Click);
            // Picks the rebirth button flag for rebirth counts 1, 2 and 3; any other count keeps
            // the sprite set on the prefab. UpdateNewCountry repeats the same mapping after each
            // OnReborn or OnMoneyRefresh event.
            if (DataClassHandler<PlayerInfo>.data.m_ReBornCount == 1)
            {
                m_RebornButton.transform.GetComponent<Image>().sprite = FindSprite("JPFlagButton");
            }
            else if (DataClassHandler<PlayerInfo>.data.m_ReBornCount == 2)
            {
                m_RebornButton.transform.GetComponent<Image>().sprite = FindSprite("USAFlagButton");
            }
            else if (DataClassHandler<PlayerInfo>.data.m_ReBornCount == 3)
            {
                m_RebornButton.transform.GetComponent<Image>().sprite = FindSprite("ChinaFlagButton");
            }

            // Both handlers ignore their key, so 0 is passed only to satisfy the event-handler
            // signature.
            UpdateMyUI(0);
            OnMoneyAddRefresh();
            RegisterEvent(EventID.OnRunBonus, RunBonus);
            RegisterEvent(EventID.OnCookerGet, PlayParticle);
            RegisterEvent(EventID.OnReborn, UpdateNewCountry);
            // OnMoneyRefresh drives three handlers: the country list, the button visibility and the
            // money text.
            RegisterEvent(EventID.OnMoneyRefresh, UpdateNewCountry);
            RegisterEvent(EventID.OnMoneyRefresh, OnMoneyAddRefresh);
            RegisterEvent(EventID.OnMoneyRefresh, UpdateMyUI);
            RegisterEvent(EventID.OnExpAddRefresh, OnExpAddRefresh);
            RegisterEvent(EventID.OnRateTimeRefresh, UpdateRateTime);
            RegisterEvent(EventID.OnRateStateRefresh, UpdateRateState);
            // Starts the bonus loop. RunBonus cancels any timer already pending, so this call and
            // later OnRunBonus events never stack parallel loops.
            RunBonus();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
        }

        /// <summary>
        /// Each open cancels any earlier offline poll through DoCheck before starting a new one, so
        /// reopening does not run two polls.
        /// </summary>
        protected override void OnOpen()
        {
            base.OnOpen();
            RegisterEvent(EngineEventID.OnApplicationPauseChange, OnApplicationPauseEvent);
            DoCheck();
        }

        /// <summary>
        /// Cancels the bonus and offline timers before the panel goes away, so their callbacks
        /// cannot run against destroyed UI objects.
        /// </summary>
        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            Timer.S.Cancel(m_BonusTimerId);
            Timer.S.Cancel(m_TimerID);
            m_BoosterBtn.onClick.RemoveAllListeners();
            m_ChefBtn.onClick.RemoveAllListeners();
            m_RestaurantBtn.onClick.RemoveAllListeners();
            m_GuideBtn.onClick.RemoveAllListeners();
        }
        
        /// <summary>
        /// Closes this panel only after the hide animation has finished, so the animation is not
        /// cut off.
        /// </summary>
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        /// <summary>
        /// Resets the cell renderer, then sizes the country list from the rebirth count: 2 cells at
        /// count 1 and 3 cells at counts 2 and 3. The renderer adds 1 to each index, so 2 cells
        /// show items 1 and 2. Any other count leaves the list size and the button sprite
        /// unchanged.
        /// </summary>
        protected void UpdateNewCountry(int key, params object[] param)
        {
            m_RebornCountryListView.SetCellRenderer(OnRebornCountryCellRenderer);
            if (DataClassHandler<PlayerInfo>.data.m_ReBornCount == 1)
            {
                m_RebornCountryListView.SetDataCount(2);
                m_RebornButton.transform.GetComponent<Image>().sprite = FindSprite("JPFlagButton");
            }
            else if (DataClassHandler<PlayerInfo>.data.m_ReBornCount == 2)
            {
                m_RebornCountryListView.SetDataCount(3);
                m_RebornButton.transform.GetComponent<Image>().sprite = FindSprite("USAFlagButton");
            }
            else if (DataClassHandler<PlayerInfo>.data.m_ReBornCount == 3)
            {
                m_RebornCountryListView.SetDataCount(3);
                m_RebornButton.transform.GetComponent<Image>().sprite = FindSprite("ChinaFlagButton");
            }
        }

        /// <summary>
        /// Updates the fill only while rate time is positive. For example, m_RateTime 30 with
        /// FullTime 120 gives 0.25, and the float cast keeps that division fractional. At zero the
        /// old fill stays until UpdateRateState clears it. Rate levels 0 to 3 pick their own spine,
        /// and any other level falls back to spine 0.
        /// </summary>
        protected void UpdateRateTime(int key, params object[] param)
        {
            if (DataClassHandler<PlayerInfo>.data.m_RateTime > 0)
            {
                m_Slider.fillAmount = (float)DataClassHandler<PlayerInfo>.data.m_RateTime / BoosterPanel.FullTime;
            }
            switch (DataClassHandler<PlayerInfo>.data.m_RateLevel)
            {
                case 0:
                    ShowSpine(0);
                    break;
                case 1:
                    ShowSpine(1);
                    break;
                case 2:
                    ShowSpine(2);
                    break;
                case 3:
                    ShowSpine(3);
                    break;
                default:
                    ShowSpine(0);
                    break;
            }

        }

        /// <summary>
        /// When the rate time has run out, shows the base spine 0 and empties the slider.
        /// </summary>
        protected void UpdateRateState(int key, params object[] param)
        {
            if (DataClassHandler<PlayerInfo>.data.m_RateTime <= 0)
            {
                ShowSpine(0);
                m_Slider.fillAmount = 0;
            }

        }
        private void OnCellRenderer(Transform root, int index)
        {
        }

        /// <summary>
        /// Items are numbered from 1, so list cell 0 becomes item 1.
        /// </summary>
        private void OnRebornCountryCellRenderer(Transform root, int index)
        {
            root.GetComponent<CountryUnlockItem>().SetUpgradeInfo(this, index + 1);
        }

        /// <summary>
        /// Formats the BigInteger gold with StringHelper.FormatBigMoney so very large amounts fit
        /// in the text, and shows the current level.
        /// </summary>
        private void UpdateMyUI(int key, params object[] param)
        {
            m_MoneyText.text = StringHelper.FormatBigMoney(DataClassHandler<PlayerInfo>.data.GetGoldCount());
            m_LevelText.text = DataClassHandler<PlayerInfo>.data.m_Level.ToString();
        }
        /// <summary>
        /// When present, param[0] must be a boxed float, because the unboxing cast throws for any
        /// other type. The level-up panel opens whenever this event arrives with experience
        /// progress at or above 1, and it can open again on every such event until the level
        /// changes.
        /// </summary>
        private void OnExpAddRefresh(int key, params object[] param)
        {
            float progress = 0;
            if (param.Length > 0)
            {
                progress = (float)param[0];
                UpdateMyProgressBar(progress);
            }

            m_LevelText.text = DataClassHandler<PlayerInfo>.data.m_Level.ToString();

            //UI升级界面
            if (DataClassHandler<PlayerInfo>.data.GetExpProgress() >= 1)
            {
                UIShowControl.S.OpenLevelUpPanel(DataClassHandler<PlayerInfo>.data.m_Level);
            }

        }
        /// <summary>
        /// The order of the checks matters because later checks override earlier ones. For example,
        /// with guide 0 unfinished the restaurant and rebirth buttons are first hidden, yet upgrade
        /// 0 at level 12 shows the restaurant again, and an unlocked upgrade 1 shows rebirth. A
        /// rebirth count above 1 forces both on regardless. The booster and chef buttons depend
        /// only on guide 0.
        /// </summary>
        private void OnMoneyAddRefresh(int key = 0, params object[] param)
        {
            if (TMonoSingleton<GuideMgr>.S.IsGuideFinish(0))
            {
                m_BoosterBtn.gameObject.SetActive(true);
                m_ChefBtn.gameObject.SetActive(true);
            }
            else
            {
                m_BoosterBtn.gameObject.SetActive(false);
                m_ChefBtn.gameObject.SetActive(false);
                m_RestaurantBtn.gameObject.SetActive(false);
                m_RebornButton.gameObject.SetActive(false);
            }
            if (TSingleton<UpgradeInfoHelper>.S.GetInfoById(0).m_ItemLevel >= 10)
            {
                m_RestaurantBtn.gameObject.SetActive(true);
            }
            else
            {
                m_RestaurantBtn.gameObject.SetActive(false);
            }
            if (TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).m_IsUnLock == true)
            {
                m_RebornButton.gameObject.SetActive(true);
            }
            else
            {
                m_RebornButton.gameObject.SetActive(false);
            }
            if (DataClassHandler<PlayerInfo>.data.m_ReBornCount > 1)
            {
                m_RebornButton.gameObject.SetActive(true);
                m_RestaurantBtn.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Clamps progress to at most 1. Zero or below kills the running tween and snaps the bar to
        /// empty, so a finished tween cannot refill it afterwards. Otherwise the bar either jumps
        /// straight to the value or tweens there from its current fill over a DOTween duration of
        /// 1.
        /// </summary>
        private void UpdateMyProgressBar(float progress, bool IsJump = false)
        {
            if (progress >= 1)
            {
                progress = 1;
            }
            else if (progress <= 0)
            {
                m_ProgressTween.Kill();
                progress = 0;
                m_LevelFillIamge.fillAmount = progress;
                return;
            }

            if (DataClassHandler<PlayerInfo>.data.GetExpProgress() >= 1)
            {
            }
            if (IsJump == true)
            {
                m_LevelFillIamge.fillAmount = progress;
            }
            else
            {
                m_ProgressTween = DOTween.To(() => m_LevelFillIamge.fillAmount, x => m_LevelFillIamge.fillAmount = x, progress, 1);
            }
        }

        private void OnLevelUpBtnClick()
        {
        }
        #endregion

        #region Action

        #region BonusEvent

        /// <summary>
        /// The default parameters let this method serve as the OnRunBonus event handler and also be
        /// called directly. It clears every offer button and schedules the next offer after
        /// RandomHelper.Range(30, 45) timer units.
        /// </summary>
        private void RunBonus(int key = 0, params object[] param)
        {
            if (m_BonusTimerId != -1)
            {
                Timer.S.Cancel(m_BonusTimerId);
            }

            m_GoldBonusButton.gameObject.SetActive(false);
            m_VipBonusButton.gameObject.SetActive(false);
            m_BusBonusButton.gameObject.SetActive(false);
            m_FireBonusButton.gameObject.SetActive(false);

            m_BonusTimerId = Timer.S.Post2Really((int V) =>
            {
                ShowBonusButton();
            }, RandomHelper.Range(30, 45));
        }

        /// <summary>
        /// Chooses which single bonus button to show and arms a 15-unit expiry timer that hides it
        /// and restarts the loop. If ad "Reward0" is not ready, it shows nothing and only restarts
        /// the loop.
        /// </summary>
        private void ShowBonusButton()
        {
            if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                float income = 0;
                // Sums people per second over cashier ids 0 up to the unlocked count, so it
                // assumes the unlocked cashiers are ids 0 to n-1. Example: two cashiers at 1.5 and
                // 2 give an income of 3.5.
                for (int i = 0; i < TSingleton<CashierInfoHelper>.S.GetUnlockCashier(); i++)
                {
                    income += (float)TSingleton<CashierInfoHelper>.S.GetInfoById(i).m_PeoplePerS;
                }
                // When cashier throughput does not exceed the guest arrival speed (for example 3.5
                // against 4), one of gold, VIP or fire is chosen at random. If cashiers outpace
                // guests, a bus offer appears instead when GetBusInitMan() is at least 10;
                // otherwise the same random pick runs.
                if (income <= TMonoSingleton<LevelControl>.S.GetGuestSpeed(DataClassHandler<PlayerInfo>.data.m_GuestLevel))
                {
                    // 0 picks gold, 1 picks VIP, and any other value picks fire.
                    int rand = RandomHelper.Range(0, 3);
                    if (rand == 0)
                    {
                        //显示金币奖励按钮
                        m_GoldBonusButton.gameObject.SetActive(true);
                        m_VipBonusButton.gameObject.SetActive(false);
                        m_BusBonusButton.gameObject.SetActive(false);
                        m_FireBonusButton.gameObject.SetActive(false);

                        if (m_BonusTimerId != -1)
                        {
                            Timer.S.Cancel(m_BonusTimerId);
                            m_BonusTimerId = -1;
                        }
                        m_BonusTimerId = Timer.S.Post2Really((int V) =>
                        {
                            m_GoldBonusButton.gameObject.SetActive(false);
                            RunBonus();
                        }, 15);
                        // The reward is fixed now, at 15 times the per-minute profit, and stored
                        // for the ad callback.
                        m_RewardGoldCount = TMonoSingleton<LevelControl>.S.GetPerMinProf() * 15;
                        m_GoldBonusCountText.text = StringHelper.FormatBigMoney(m_RewardGoldCount);
                        Shake(m_GoldBonusButton.gameObject);
                    }
                    else if (rand == 1)
                    {
                        // A VIP offer is only made while no VIP car is in the scene; otherwise
                        // this branch shows the gold offer instead.
                        if (!TMonoSingleton<LevelControl>.S.m_IsVipCarIns)
                        {
                            m_GoldBonusButton.gameObject.SetActive(false);
                            m_VipBonusButton.gameObject.SetActive(true);
                            m_BusBonusButton.gameObject.SetActive(false);
                            m_FireBonusButton.gameObject.SetActive(false);

                            // The VIP car is allocated as soon as the offer appears, not when the
                            // player clicks the button.
                            TMonoSingleton<LevelControl>.S.AllocateVipCar();

                            if (m_BonusTimerId != -1)
                            {
                                Timer.S.Cancel(m_BonusTimerId);
                                m_BonusTimerId = -1;
                            }
                            m_BonusTimerId = Timer.S.Post2Really((int V) =>
                            {
                                m_VipBonusButton.gameObject.SetActive(false);
                                RunBonus();
                            }, 15);
                            m_RewardGoldCount = TMonoSingleton<LevelControl>.S.GetPerMinProf() * 15;
                            Shake(m_VipBonusButton.gameObject);
                        }
                        else
                        {
                            m_GoldBonusButton.gameObject.SetActive(true);
                            m_VipBonusButton.gameObject.SetActive(false);
                            m_BusBonusButton.gameObject.SetActive(false);
                            m_FireBonusButton.gameObject.SetActive(false);

                            if (m_BonusTimerId != -1)
                            {
                                Timer.S.Cancel(m_BonusTimerId);
                                m_BonusTimerId = -1;
                            }
                            m_BonusTimerId = Timer.S.Post2Really((int V) =>
                            {
                                m_GoldBonusButton.gameObject.SetActive(false);
                                RunBonus();
                            }, 15);
                            m_RewardGoldCount = TMonoSingleton<LevelControl>.S.GetPerMinProf() * 15;
                            m_GoldBonusCountText.text = StringHelper.FormatBigMoney(m_RewardGoldCount);
                            Shake(m_GoldBonusButton.gameObject);
                        }
                    }
                    else
                    {
                        // Fire is offered only while no fire effect is running. During an active
                        // effect this branch falls back to VIP, or to gold when a VIP car already
                        // exists.
                        if (m_TimerFireID == -1)
                        {
                            m_GoldBonusButton.gameObject.SetActive(false);
                            m_VipBonusButton.gameObject.SetActive(false);
                            m_BusBonusButton.gameObject.SetActive(false);
                            m_FireBonusButton.gameObject.SetActive(true);

                            if (m_BonusTimerId != -1)
                            {
                                Timer.S.Cancel(m_BonusTimerId);
                                m_BonusTimerId = -1;
                            }
                            m_BonusTimerId = Timer.S.Post2Really((int V) =>
                            {
                                m_FireBonusButton.gameObject.SetActive(false);
                                RunBonus();
                            }, 15);
                            Shake(m_FireBonusButton.gameObject);
                        }
                        else
                        {
                            if (!TMonoSingleton<LevelControl>.S.m_IsVipCarIns)
                            {
                                m_GoldBonusButton.gameObject.SetActive(false);
                                m_VipBonusButton.gameObject.SetActive(true);
                                m_BusBonusButton.gameObject.SetActive(false);
                                m_FireBonusButton.gameObject.SetActive(false);

                                TMonoSingleton<LevelControl>.S.AllocateVipCar();

                                if (m_BonusTimerId != -1)
                                {
                                    Timer.S.Cancel(m_BonusTimerId);
                                    m_BonusTimerId = -1;
                                }
                                m_BonusTimerId = Timer.S.Post2Really((int V) =>
                                {
                                    m_VipBonusButton.gameObject.SetActive(false);
                                    RunBonus();
                                }, 15);
                                m_RewardGoldCount = TMonoSingleton<LevelControl>.S.GetPerMinProf() * 15;
                                Shake(m_VipBonusButton.gameObject);
                            }
                            else
                            {
                                m_GoldBonusButton.gameObject.SetActive(true);
                                m_VipBonusButton.gameObject.SetActive(false);
                                m_BusBonusButton.gameObject.SetActive(false);
                                m_FireBonusButton.gameObject.SetActive(false);

                                if (m_BonusTimerId != -1)
                                {
                                    Timer.S.Cancel(m_BonusTimerId);
                                    m_BonusTimerId = -1;
                                }
                                m_BonusTimerId = Timer.S.Post2Really((int V) =>
                                {
                                    m_GoldBonusButton.gameObject.SetActive(false);
                                    RunBonus();
                                }, 15);
                                m_RewardGoldCount = TMonoSingleton<LevelControl>.S.GetPerMinProf() * 15;
                                m_GoldBonusCountText.text = StringHelper.FormatBigMoney(m_RewardGoldCount);
                                Shake(m_GoldBonusButton.gameObject);
                            }
                        }                       

                    }

                }
                else if (TMonoSingleton<LevelControl>.S.GetBusInitMan() >= 10)
                {
                    m_GoldBonusButton.gameObject.SetActive(false);
                    m_VipBonusButton.gameObject.SetActive(false);
                    m_BusBonusButton.gameObject.SetActive(true);
                    m_FireBonusButton.gameObject.SetActive(false);

                    if (m_BonusTimerId != -1)
                    {
                        Timer.S.Cancel(m_BonusTimerId);
                        m_BonusTimerId = -1;
                    }
                    m_BonusTimerId = Timer.S.Post2Really((int V) =>
                    {
                        m_BusBonusButton.gameObject.SetActive(false);
                        RunBonus();
                    }, 15);
                    Shake(m_BusBonusButton.gameObject);
                }
                else
                {
                    int rand = RandomHelper.Range(0, 3);
                    if (rand == 0)
                    {
                        //显示金币奖励按钮
                        m_GoldBonusButton.gameObject.SetActive(true);
                        m_VipBonusButton.gameObject.SetActive(false);
                        m_BusBonusButton.gameObject.SetActive(false);
                        m_FireBonusButton.gameObject.SetActive(false);

                        if (m_BonusTimerId != -1)
                        {
                            Timer.S.Cancel(m_BonusTimerId);
                            m_BonusTimerId = -1;
                        }
                        m_BonusTimerId = Timer.S.Post2Really((int V) =>
                        {
                            m_GoldBonusButton.gameObject.SetActive(false);
                            RunBonus();
                        }, 15);
                        m_RewardGoldCount = TMonoSingleton<LevelControl>.S.GetPerMinProf() * 15;
                        m_GoldBonusCountText.text = StringHelper.FormatBigMoney(m_RewardGoldCount);
                        Shake(m_GoldBonusButton.gameObject);
                    }
                    else if (rand == 1)
                    {
                        if (!TMonoSingleton<LevelControl>.S.m_IsVipCarIns)
                        {
                            m_GoldBonusButton.gameObject.SetActive(false);
                            m_VipBonusButton.gameObject.SetActive(true);
                            m_BusBonusButton.gameObject.SetActive(false);
                            m_FireBonusButton.gameObject.SetActive(false);

                            TMonoSingleton<LevelControl>.S.AllocateVipCar();

                            if (m_BonusTimerId != -1)
                            {
                                Timer.S.Cancel(m_BonusTimerId);
                                m_BonusTimerId = -1;
                            }
                            m_BonusTimerId = Timer.S.Post2Really((int V) =>
                            {
                                m_VipBonusButton.gameObject.SetActive(false);
                                RunBonus();
                            }, 15);
                            m_RewardGoldCount = TMonoSingleton<LevelControl>.S.GetPerMinProf() * 15;
                            Shake(m_VipBonusButton.gameObject);
                        }
                        else
                        {
                            m_GoldBonusButton.gameObject.SetActive(true);
                            m_VipBonusButton.gameObject.SetActive(false);
                            m_BusBonusButton.gameObject.SetActive(false);
                            m_FireBonusButton.gameObject.SetActive(false);

                            if (m_BonusTimerId != -1)
                            {
                                Timer.S.Cancel(m_BonusTimerId);
                                m_BonusTimerId = -1;
                            }
                            m_BonusTimerId = Timer.S.Post2Really((int V) =>
                            {
                                m_GoldBonusButton.gameObject.SetActive(false);
                                RunBonus();
                            }, 15);
                            m_RewardGoldCount = TMonoSingleton<LevelControl>.S.GetPerMinProf() * 15;
                            m_GoldBonusCountText.text = StringHelper.FormatBigMoney(m_RewardGoldCount);
                            Shake(m_GoldBonusButton.gameObject);
                        }
                    }
                    else
                    {                        
                        if (m_TimerFireID == -1)
                        {
                            m_GoldBonusButton.gameObject.SetActive(false);
                            m_VipBonusButton.gameObject.SetActive(false);
                            m_BusBonusButton.gameObject.SetActive(false);
                            m_FireBonusButton.gameObject.SetActive(true);

                            if (m_BonusTimerId != -1)
                            {
                                Timer.S.Cancel(m_BonusTimerId);
                                m_BonusTimerId = -1;
                            }
                            m_BonusTimerId = Timer.S.Post2Really((int V) =>
                            {
                                m_FireBonusButton.gameObject.SetActive(false);
                                RunBonus();
                            }, 15);
                            Shake(m_FireBonusButton.gameObject);
                        }
                        else
                        {
                            if (!TMonoSingleton<LevelControl>.S.m_IsVipCarIns)
                            {
                                m_GoldBonusButton.gameObject.SetActive(false);
                                m_VipBonusButton.gameObject.SetActive(true);
                                m_BusBonusButton.gameObject.SetActive(false);
                                m_FireBonusButton.gameObject.SetActive(false);

                                TMonoSingleton<LevelControl>.S.AllocateVipCar();

                                if (m_BonusTimerId != -1)
                                {
                                    Timer.S.Cancel(m_BonusTimerId);
                                    m_BonusTimerId = -1;
                                }
                                m_BonusTimerId = Timer.S.Post2Really((int V) =>
                                {
                                    m_VipBonusButton.gameObject.SetActive(false);
                                    RunBonus();
                                }, 15);
                                m_RewardGoldCount = TMonoSingleton<LevelControl>.S.GetPerMinProf() * 15;
                                Shake(m_VipBonusButton.gameObject);
                            }
                            else
                            {
                                m_GoldBonusButton.gameObject.SetActive(true);
                                m_VipBonusButton.gameObject.SetActive(false);
                                m_BusBonusButton.gameObject.SetActive(false);
                                m_FireBonusButton.gameObject.SetActive(false);

                                if (m_BonusTimerId != -1)
                                {
                                    Timer.S.Cancel(m_BonusTimerId);
                                    m_BonusTimerId = -1;
                                }
                                m_BonusTimerId = Timer.S.Post2Really((int V) =>
                                {
                                    m_GoldBonusButton.gameObject.SetActive(false);
                                    RunBonus();
                                }, 15);
                                m_RewardGoldCount = TMonoSingleton<LevelControl>.S.GetPerMinProf() * 15;
                                m_GoldBonusCountText.text = StringHelper.FormatBigMoney(m_RewardGoldCount);
                                Shake(m_GoldBonusButton.gameObject);
                            }
                        }
                    }
                }
            }
            else
            {
                // No rewarded ad is available, so the loop waits another random delay before
                // trying again.
                RunBonus();
            }
        }

        /// <summary>
        /// One sequence is shared by all the offer buttons. Each Shake kills the previous one, so
        /// only the newest offer shakes.
        /// </summary>
        Sequence m_ShakeTweener;
        /// <summary>
        /// Logs the offer, then resets rotation and scale so a button left mid-turn by a killed
        /// sequence starts upright. The sequence rocks the button to -10, 10, -10, 10 and -10
        /// degrees, returns to 0 and holds for 0.3. That is 1.3 seconds per cycle, and SetLoops(-1)
        /// repeats it until the next Shake kills it.
        /// </summary>
        private void Shake(GameObject objButton)
        {
            Log.i("Bonus offer: " + objButton.name);
            m_ShakeTweener.Kill();
            m_ShakeTweener = DOTween.Sequence();
            objButton.transform.localEulerAngles = Vector3.zero;
            objButton.transform.localScale = Vector3.one;

            m_ShakeTweener.Append(objButton.transform.DOLocalRotate(new Vector3(0f, 0f, -10f), 0.1f));
            m_ShakeTweener.Append(objButton.transform.DOLocalRotate(new Vector3(0f, 0f, 10f), 0.2f));
            m_ShakeTweener.Append(objButton.transform.DOLocalRotate(new Vector3(0f, 0f, -10f), 0.2f));
            m_ShakeTweener.Append(objButton.transform.DOLocalRotate(new Vector3(0f, 0f, 10f), 0.2f));
            m_ShakeTweener.Append(objButton.transform.DOLocalRotate(new Vector3(0f, 0f, -10f), 0.2f));
            m_ShakeTweener.Append(objButton.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f));
            m_ShakeTweener.Append(objButton.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.3f));
            m_ShakeTweener.SetLoops(-1);
        }

        /// <summary>
        /// Activates the entry at the given index and deactivates all the others. An index outside
        /// the list hides every spine.
        /// </summary>
        private void ShowSpine(int index)
        {
            for (int i = 0; i < m_BoosterSpineList.Count; i++)
            {
                if (i == index)
                {
                    m_BoosterSpineList[i].gameObject.SetActive(true);
                }
                else
                {
                    m_BoosterSpineList[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// GetComponentsInChildren with true also returns inactive systems and the root itself.
        /// Clearing each one before Play restarts the burst from empty instead of adding to
        /// particles still alive.
        /// </summary>
        private void PlayParticle(int key, params object[] param)
        {
            ParticleSystem[] ps = m_ParticleSystem.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i].Clear();
                ps[i].Play();
            }
        }


        /// <summary>
        /// param[0] must be the pause flag as a bool. On pause, the leave time is reset and
        /// checked. On resume, the offline-bonus poll restarts so returning players can get the
        /// offline panel.
        /// </summary>
        private void OnApplicationPauseEvent(int key, params object[] param)
        {
            if (param == null || param.Length == 0)
            {
                return;
            }

            bool isPause = (bool)param[0];
            if (isPause == true)
            {
                DataClassHandler<PlayerInfo>.data.ResetLeaveTime();
                DataClassHandler<PlayerInfo>.data.CheckLeaveTime();
            }
            else
            {
                DoCheck();
            }
        }

        /// <summary>
        /// Cancels any running poll before starting a new one, so pause and resume cycles never
        /// leave two polls calling TryOpenOfflinePanel.
        /// </summary>
        private void DoCheck()
        {
            if (m_TimerID != -1)
            {
                Timer.S.Cancel(m_TimerID);
            }
            // The poll callback receives an int that Check4ShowOfflineBouns compares against 10 as
            // its give-up point.
            m_TimerID = Timer.S.Post2Scale(Check4ShowOfflineBouns, 0.5f);
        }
        /// <summary>
        /// While a guide is showing, it returns without cancelling, so polling continues until the
        /// guide ends. It opens the offline panel as soon as ad "Reward0" is ready, or once v
        /// exceeds 10 even without an ad, and clears m_TimerID so DoCheck sees no pending poll.
        /// </summary>
        private void Check4ShowOfflineBouns(int v)
        {
            if (UIShowControl.S.IsGuide())
            {
                return;
            }

            if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                Timer.S.Cancel(m_TimerID);
                m_TimerID = -1;
                TryOpenOfflinePanel();
            }
            else if (v > 10)
            {
                Timer.S.Cancel(m_TimerID);
                m_TimerID = -1;
                TryOpenOfflinePanel();
            }
        }

        /// <summary>
        /// Static, so other code can call it without a panel instance. The panel opens only when
        /// the offline time is above 120, and that time is passed to OfflinePanel as its argument.
        /// </summary>
        public static void TryOpenOfflinePanel()
        {
            long leaveTime = DataClassHandler<PlayerInfo>.data.m_OfflineTime;
            if (leaveTime <= 120)
            {
                return;
            }
            UIMgr.S.OpenPanel(UIID.OfflinePanel, leaveTime);
        }

        /// <summary>
        /// Opens the upgrade float panel for upgrade id 0.
        /// </summary>
        public void OnGuideBtnClick()
        {
            UIShowControl.S.OpenUpgradeFloatPanel(0);
        }
        public void OnGuideBtn2Click()
        {
            UIMgr.S.OpenPanel(UIID.BandPanel);
        }
        public void OnGuideBtn3Click()
        {
            UIMgr.S.OpenPanel(UIID.CashierPanel);
        }
        /// <summary>
        /// Calls AddGoldCount with an amount of 0 and both flags false, then advances the main
        /// level and records that the first guide is done, in that order.
        /// </summary>
        public void OnGuideBtn4Click()
        {
            
            if (DataClassHandler<PlayerInfo>.data.GetGoldCount() >= 0)
            {
                DataClassHandler<PlayerInfo>.data.AddGoldCount(0, false, false);
                DataClassHandler<PlayerInfo>.data.ADDMianLevel();
                DataClassHandler<PlayerInfo>.data.SetIsFirstGuide();
            }
        }

        public void OnNoAdsBtnClick()
        {
        }

        public void SwitchUpgradeArea(int index)
        {
        }

        /// <summary>
        /// Indices 8 and above return yellow instead of reading the list. Indices below 8 read
        /// m_ColorList directly.
        /// </summary>
        public Color GetColorByIndex(int index)
        {
            if (index >= 8)
            {
                return Color.yellow;
            }
            return m_ColorList[index];
        }

        /// <summary>
        /// Swaps the country list background for the confirm view and fills it from the rebirth
        /// count. Count 1 shows the JP to USA flags with reborn table row 1. Counts 2 and 3 both
        /// show USA to China with row 2. Any other count leaves the confirm contents as they were.
        /// </summary>
        public void ShowRebornConfirmPanel()
        {

            m_RebornPanelBg.gameObject.SetActive(false);
            m_RebornConfirmPanel.gameObject.SetActive(true);
            switch (DataClassHandler<PlayerInfo>.data.m_ReBornCount)
            {
                case 1:
                    m_BeforeCountryIcon.sprite = FindSprite("RebornConfirmJPFlag");
                    m_NextCountryIcon.sprite = FindSprite("RebornConfirmUSAFlag");
                    // The profit text is rich text: the multiplier is wrapped in a color tag that
                    // the Text component renders.
                    RebornConfirmProfitCountText.text = "Profit <color=#FF7149FF>× 50</color>";
                    // The unlock cost comes from the table as a value wrapped in a BigInteger so
                    // FormatBigMoney can shorten it.
                    m_RebornConfirmGoldText.text = StringHelper.FormatBigMoney(new BigInteger(TDRebornTable.GetRebornById(1).unlockMoney));
                    break;
                case 2:
                    m_BeforeCountryIcon.sprite = FindSprite("RebornConfirmUSAFlag");
                    m_NextCountryIcon.sprite = FindSprite("RebornConfirmChinaFlag");
                    RebornConfirmProfitCountText.text = "Profit <color=#FF7149FF>× 2.5K</color>";
                    m_RebornConfirmGoldText.text = StringHelper.FormatBigMoney(new BigInteger(TDRebornTable.GetRebornById(2).unlockMoney));
                    break;
                case 3:
                    m_BeforeCountryIcon.sprite = FindSprite("RebornConfirmUSAFlag");
                    m_NextCountryIcon.sprite = FindSprite("RebornConfirmChinaFlag");
                    RebornConfirmProfitCountText.text = "Profit <color=#FF7149FF>× 2.5K</color>";
                    m_RebornConfirmGoldText.text = StringHelper.FormatBigMoney(new BigInteger(TDRebornTable.GetRebornById(2).unlockMoney));
                    break;
                default:
                    break;
            }
        }


        #endregion

        #region ListenerBtnEvent

        private void OnBoosterBtnClick()
        {
            UIMgr.S.OpenPanel(UIID.BoosterPanel);
        }

        /// <summary>
        /// Opens the chef management panel and sets the shared CookManager.roomIndex to 0.
        /// </summary>
        private void OnChefBtnClick()
        {
            UIMgr.S.OpenPanel(UIID.CookManagePanel);
            CookManager.roomIndex = 0;
        }
        private void OnRestaurantBtnClick()
        {
            UIMgr.S.OpenPanel(UIID.FoodLabPanel);
        }

        /// <summary>
        /// The button is hidden whether or not an ad plays. The bonus timer is not cancelled here,
        /// so if no ad runs, its expiry restarts the loop; if an ad runs, the callback restarts it.
        /// </summary>
        private void OnGoldBonusClick()
        {
            if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                AdDisplayer.Builder().SetPlacementID("BounsReward").SetOnAdShowResultCallback(OnGoldBonusShowCallBack).Show("GoldBonus");
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("AD is not available");
            }
            m_GoldBonusButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Cancels the expiry timer before opening VipBonusPanel, so the loop does not restart on
        /// its own from this click.
        /// </summary>
        private void OnVipBonusClick()
        {
            if (m_BonusTimerId != -1)
            {
                Timer.S.Cancel(m_BonusTimerId);
                m_BonusTimerId = -1;
            }
            UIMgr.S.OpenPanel(UIID.VipBonusPanel);
            m_VipBonusButton.gameObject.SetActive(false);
        }
        /// <summary>
        /// Unlike the gold button, this button stays visible when no ad is available, until its
        /// expiry timer hides it.
        /// </summary>
        private void OnFireBonusClick()
        {
            if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                AdDisplayer.Builder().SetPlacementID("BounsReward").SetOnAdShowResultCallback(OnFireBonusShowCallBack).Show("FireBonus");
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("AD is not available");
            }
        }
        /// <summary>
        /// Same as the VIP click: cancels the expiry timer, opens BusBonusPanel and hides the
        /// button.
        /// </summary>
        private void OnBusBonusClick()
        {
            if (m_BonusTimerId != -1)
            {
                Timer.S.Cancel(m_BonusTimerId);
                m_BonusTimerId = -1;
            }
            UIMgr.S.OpenPanel(UIID.BusBonusPanel);
            m_BusBonusButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Pays the stored m_RewardGoldCount only when the ad both showed and rewarded. Either way
        /// RunBonus cancels the pending expiry timer and schedules the next offer.
        /// </summary>
        private void OnGoldBonusShowCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                DataClassHandler<PlayerInfo>.data.AddGoldCount(m_RewardGoldCount, true, true);
                m_GoldBonusButton.gameObject.SetActive(false);
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("The advertisement didn't finish");
            }
            RunBonus();
        }

        /// <summary>
        /// On a rewarded ad, runs the game at 2.5x speed with the fire overlay and the camera
        /// vignette enabled. The overlay fill drains from 1 to 0 over InitFireBonusTimer, and
        /// SetUpdate(true) makes that tween use unscaled time so the 2.5x speed does not shorten
        /// it. A separate timer restores time scale 1, clears m_TimerFireID so fire can be offered
        /// again, and hides the effects.
        /// </summary>
        private void OnFireBonusShowCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                Time.timeScale = 2.5f;
                m_FireBG.gameObject.SetActive(true);

                m_FireF.fillAmount = 1;
                m_FireF.DOFillAmount(0, TMonoSingleton<LevelControl>.S.InitFireBonusTimer).SetUpdate(true);

                Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().enabled = true;

                m_TimerFireID = Timer.S.Post2Really((int V) =>
                {
                    Time.timeScale = 1.0f;
                    m_TimerFireID = -1;
                    Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().enabled = false;
                    m_FireBG.gameObject.SetActive(false);
                }, TMonoSingleton<LevelControl>.S.InitFireBonusTimer, 1);

                m_FireBonusButton.gameObject.SetActive(false);
            }
            else {
                TSingleton<FloatMessage>.S.ShowMsg("The advertisement didn't finish");
            }
            RunBonus();
        }

        #endregion

        /// <summary>
        /// Adds the fixed large BigInteger amount only when gold is at most 100000000000. It then
        /// always calls AddLevel(10, 1f) and AddChefInfo for ids 1, 6, 11, 16 and 21.
        /// </summary>
        private void OnAddGold()
        {
            if (DataClassHandler<PlayerInfo>.data.GetGoldCount() <= 100000000000) {
                DataClassHandler<PlayerInfo>.data.AddGoldCount(new BigInteger("1000000000000000000000000000000000"), true, true);

            }
            DataClassHandler<PlayerInfo>.data.AddLevel(10, 1f);
            DataClassHandler<PlayerInfo>.data.m_ChefInfo.AddChefInfo(1);
            DataClassHandler<PlayerInfo>.data.m_ChefInfo.AddChefInfo(6);
            DataClassHandler<PlayerInfo>.data.m_ChefInfo.AddChefInfo(11);
            DataClassHandler<PlayerInfo>.data.m_ChefInfo.AddChefInfo(16);
            DataClassHandler<PlayerInfo>.data.m_ChefInfo.AddChefInfo(21);
        }


        /// <summary>
        /// Toggles the rebirth list. Opening shows the panel, back button and background, refreshes
        /// the country list, and makes sure the confirm view starts hidden. Closing goes through
        /// the back handler and also hides the confirm view.
        /// </summary>
        private void OnRebornButtonClick()
        {
            if (!m_RebornPanel.gameObject.activeInHierarchy)
            {
                m_RebornPanel.gameObject.SetActive(true);
                m_RebornBackButton.gameObject.SetActive(true);
                m_RebornPanelBg.gameObject.SetActive(true);
                UpdateNewCountry(0);
                m_RebornConfirmPanel.gameObject.SetActive(false);
            }
            else
            {
                OnRebornBackButtonClick();
                m_RebornConfirmPanel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Unlocks the next city, then broadcasts OnReborn; this panel also handles that event
        /// through UpdateNewCountry. The list is refreshed again directly, and the view returns
        /// from the confirm screen to the country list.
        /// </summary>
        private void OnRebornConfirmButtonClick()
        {
            TMonoSingleton<LevelControl>.S.UnLockNewCity();
            TSingleton<EventSystem>.S.Send(EventID.OnReborn);
            UpdateNewCountry(0);
            m_RebornPanel.gameObject.SetActive(true);
            m_RebornBackButton.gameObject.SetActive(true);
            m_RebornPanelBg.gameObject.SetActive(true);
            m_RebornConfirmPanel.gameObject.SetActive(false);

        }

        /// <summary>
        /// Hides only the panel and the back button. The background and confirm view keep their
        /// state, so callers such as OnRebornButtonClick hide the confirm view themselves.
        /// </summary>
        private void OnRebornBackButtonClick()
        {
            m_RebornPanel.gameObject.SetActive(false);
            m_RebornBackButton.gameObject.SetActive(false);
        }
        #endregion
    }
}
