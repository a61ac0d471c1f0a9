/*
 * Guide trigger for the first cashier's upgrade. On each money-refresh event it tells its listener
 * whether three things hold: the player has fewer than two rebirths, the guide check passes, and
 * gold covers the upgrade price of m_CashierInfoList[0]. Start subscribes and Stop unsubscribes
 * and drops the listener.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
    public class CashierTrigger : ITrigger
    {
        private Action<bool, ITrigger> m_Listener;
        private int time = 0;
        private int TimeCount = -1;

        public bool isReady
        {
            get
            {
                // From the second rebirth on, this guide never reports ready, whatever the gold.
                if (PlayerInfo.data.m_ReBornCount >= 2)
                {
                    return false;
                }
                if (!TMonoSingleton<UIShowControl>.S.CheckPanelShowIsGuide())
                {
                    return false;
                }
                if (PlayerInfo.data.GetGoldCount() >= PlayerInfo.data.m_CashierInfoList[0].GetUpPrice())
                {
                    return true;
                }
                return false;
            }
        }

        public void SetParam(object[] param)
        {
            if (param.Length > 0)
            {
                // The first parameter must be a string holding an int; any other value throws
                // here.
                time = int.Parse((string)param[0]);
            }
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnMoneyRefresh, OnEventListerner);

        }

        public void Stop()
        {
            m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnMoneyRefresh, OnEventListerner);

        }


        private void OnEventListerner(int key, params object[] args)
        {

            if (isReady)
            {
                m_Listener.Invoke(true, this);
            }
            else
            {
                m_Listener.Invoke(false, this);
            }

        }

    }


}
