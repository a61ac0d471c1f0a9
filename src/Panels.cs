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

        protected override void OnUIInit()
        {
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
    /// A dish of the food lab: its sprite once unlocked, a lock before.
    /// </summary>
    public class FoodLabItem : BaseItemView<Sprite>
    {
        [SerializeField] private Image m_Icon;
        [SerializeField] private GameObject m_Lock;

        public void BLock(bool isLock)
        {
            m_Lock.SetActive(isLock);
            m_Icon.enabled = !isLock;
        }

        public override void SetItemInfo(BaseItemInfo<Sprite> info)
        {
            m_Icon.sprite = info.Data;
            BLock(false);
        }
    }

    /// <summary>
    /// A country of the rebirth list; tapping the next country opens the rebirth confirm view.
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
        }

        private void OnClick()
        {
            if (m_Country == PlayerInfo.data.m_ReBornCount + 1)
            {
                m_Panel.ShowRebornConfirmPanel();
            }
        }
    }

    /// <summary>
    /// The VIP offer; closing it restarts the bonus cycle.
    /// </summary>
    public class VipBonusPanel : AbstractPanel
    {
        protected override void BeforDestroy()
        {
            TSingleton<EventSystem>.S.Send(EventID.OnRunBonus);
        }
    }

    /// <summary>
    /// The bus offer; closing it restarts the bonus cycle.
    /// </summary>
    public class BusBonusPanel : AbstractPanel
    {
        protected override void BeforDestroy()
        {
            TSingleton<EventSystem>.S.Send(EventID.OnRunBonus);
        }
    }
}
