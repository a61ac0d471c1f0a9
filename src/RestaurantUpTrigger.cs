/*
 * Guide trigger that, on each money-refresh event, tells its listener whether the guide check
 * passes and the player's gold covers the price of upgrade entry 0. Start subscribes, and Stop
 * unsubscribes and clears the listener.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
    public class RestaurantUpTrigger : ITrigger
    {
        private Action<bool, ITrigger> m_Listener;

        public bool isReady
        { 
            get
            {
                if (!TMonoSingleton<UIShowControl>.S.CheckPanelShowIsGuide())
                {
                    return false;
                }
                return PlayerInfo.data.GetGoldCount() >= TSingleton<UpgradeInfoHelper>.S.GetInfoById(0).GetPrice();
            }
        }

        public void SetParam(object[] param)
        {
           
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

            // Both results are sent, so on every refresh the listener can tell a still-short
            // balance from a ready one.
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
