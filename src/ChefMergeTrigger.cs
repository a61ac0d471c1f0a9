/*
 * Guide trigger for the chef-merge step, woken by the chef-guide-start event. It is ready only
 * while rebirths are under two, the band, offline and VIP-bonus panels are all closed, and the
 * cook-manage panel is open. A positive time parameter also demands that many timer callbacks
 * since the event. With a delay and event arguments it polls on each callback and reports only
 * true. Otherwise it blocks input with a mask and reports the result either way.
 */
using System;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class ChefMergeTrigger : ITrigger
    {
        private Action<bool, ITrigger> m_Listener;
        private int time = 0;
        private int TimeCount = -1;
        public bool isReady
        {
            get
            {
                if (PlayerInfo.data.m_ReBornCount >= 2)
                {
                    return false;
                }
                if (TMonoSingleton<UIMgr>.S.FindPanel(UIID.BandPanel) != null)
                {
                    return false; 
                }
                if (TMonoSingleton<UIMgr>.S.FindPanel(UIID.OfflinePanel) != null)
                {
                    return false;
                }
                if (TMonoSingleton<UIMgr>.S.FindPanel(UIID.VipBonusPanel) != null)
                {
                    return false;
                }
                // Example: with time 3, the event resets TimeCount to 0, so the timer callback
                // must run three times before this can pass, and the cook-manage panel must be
                // open at that moment.
                if (time > 0)
                {
                    if (TimeCount >= time && TMonoSingleton<UIMgr>.S.FindPanel(UIID.CookManagePanel) != null)
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    if (TMonoSingleton<UIMgr>.S.FindPanel(UIID.CookManagePanel) != null)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }

        public void SetParam(object[] param)
        {
            if (param.Length > 0)
            {
                time = int.Parse((string)param[0]);
            }
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnChefGuideStart, OnEventListerner);

        }

        public void Stop()
        {
            m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnChefGuideStart, OnEventListerner);

        }


        private void OnEventListerner(int key, params object[] args)
        {
            // Reset on every event, so each start counts its delay from zero.
            TimeCount = 0;
            // The delayed path also needs at least one event argument. A start event without
            // arguments takes the immediate path below even when time is set.
            if (time > 0 && args.Length > 0)
            {
                TMonoSingleton<Ixberex.Timer>.S.Post2Really((x) =>
                {
                   
                    TimeCount++;
                    if (isReady)
                    {

                        // Only true is reported here. Callbacks that are not ready send nothing,
                        // so the listener keeps waiting.
                        m_Listener.Invoke(true, this);
                    }
                   
                }, 1, time);
            }
            else
            {
                // The mask blocks input until the single check below, which sends true or false.
                // This path does not wait, so the delay counts as passed.
                TimeCount = time;
                TMonoSingleton<Ixberex.UIMgr>.S.OpenTopPanel(EngineUI.MaskPanel);
                TMonoSingleton<Timer>.S.Post2Really((x) =>
                {
                    TMonoSingleton<Ixberex.UIMgr>.S.ClosePanelAsUIID(EngineUI.MaskPanel);
                    if (isReady)
                    {
                        Ixberex.Log.i("厨师引导开始");
                        m_Listener.Invoke(true, this);
                    }
                    else
                    {
                        m_Listener.Invoke(false, this);
                    }
                }, 1, 1);
            }
            
            
                   

        }
    }
}
