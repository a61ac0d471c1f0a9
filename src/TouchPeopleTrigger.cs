/*
 * Guide trigger that answers on every chef-guide-start event whether the guide check on
 * UIShowControl passes; it has no other condition and takes no parameters. It listens to the same
 * event as ChefMergeTrigger, but answers at once instead of waiting on panels or a delay.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
    public class TouchPeopleTrigger : ITrigger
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
                return true;
            }
        }

        public void SetParam(object[] param)
        {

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

            // Sends false as well, so the listener learns when the check fails.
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
