/*
 * Guide trigger that, on each money-refresh event, tells its listener whether the guide check on
 * UIShowControl passes and the player's gold covers the cost in the guest table for the current
 * guest level. Start stores the listener and subscribes; Stop clears it and unsubscribes.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
    public class ADBoradUpdateTrigger : ITrigger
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
                // The table is read at m_GuestLevel - 1, so guest level 4 looks up entry 3. The
                // cost is widened to BigInteger so it can be compared with the gold total.
                return PlayerInfo.data.GetGoldCount() >= new BigInteger(TDGuestTable.GetData(PlayerInfo.data.m_GuestLevel - 1).cost);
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
            Ixberex.Log.i("广告牌引导开始");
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
