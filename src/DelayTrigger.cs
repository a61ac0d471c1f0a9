/*
 * Guide trigger that, after each guide-next-refresh event, shows a blocking mask and counts timer
 * callbacks. When the count reaches Times, it tells its listener true and removes the mask. Each
 * event cancels the timer stored in TimeIndex before posting a new one, so at most one count runs.
 * GetLastKeyStepKey builds a per-guide key string.
 */
using System;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class DelayTrigger : ITrigger
    {

        private Action<bool, ITrigger> m_Listener;

        /// <summary>
        /// Number of timer callbacks so far; isReady compares it with Times.
        /// </summary>
        private int Count;
        /// <summary>
        /// Defaults to 2 callbacks. SetParam's first parameter, parsed as an int, replaces it.
        /// </summary>
        private int Times = 2;
        private int TimeIndex = -1;

        public bool isReady
        { 
            get
            {
                if (Count >= Times)
                {
                    return true;
                }
                return false;
            }
        }

        public static string GetLastKeyStepKey(int guideID)
        {
            // Example: guide 7 gives "guidekey_7".
            return string.Format("guidekey_{0}", guideID);
        }

        public void SetParam(object[] param)
        {
            if (param.Length> 0 )
            {
               Times = int.Parse((string)param[0]);
            }
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnGuideNextRefresh, OnEventListerner);
        }

        public void Stop()
        {
            m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnGuideNextRefresh, OnEventListerner);
        }

        private void OnEventListerner(int key, params object[] args)
        {
            Ixberex.Log.i("开始延迟引导");
            TMonoSingleton<Ixberex.UIMgr>.S.OpenTopPanel(EngineUI.MaskPanel);
            // Cancelled once ready, or by the next refresh before it starts its own. Count goes back
            // to 0, so the next refresh waits the full number again.
            TMonoSingleton<Ixberex.Timer>.S.Cancel(TimeIndex);
            TimeIndex = TMonoSingleton<Ixberex.Timer>.S.Post2Really((x) =>
            {
                Count++;
                if (isReady)
                {
                    TMonoSingleton<Ixberex.Timer>.S.Cancel(TimeIndex);
                    Ixberex.Log.i("延迟引导正式开始");
                    // Stop may have cleared the listener while a timer is still posted, so it is
                    // checked before use.
                    if (m_Listener != null)
                    {
                        m_Listener.Invoke(true, this);
                    }
                    Count = 0;
                    TMonoSingleton<Ixberex.UIMgr>.S.ClosePanelAsUIID(EngineUI.MaskPanel);
                }
            }, 1, -1);
        }

    }
}
