/*
 * Guide trigger for the food-lab step. The food-lab-guide-start event sets
 * UIShowControl.IsFoodLabGuideReady, then reports true to the listener if the player has fewer
 * than two rebirths and the guide check passes. It never reports false, so an event that arrives
 * while the check fails leaves the guide waiting for another one.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
    public class FoodLabTirgger : ITrigger
    {
        private Action<bool, ITrigger> m_Listener;
        private int time = 1;
        private int TimeCount = -1;
        private int TimeIndex = -1;
        public bool isReady
        { 
            get
            {
                if (PlayerInfo.data.m_ReBornCount >= 2)
                {
                    return false;
                }
                if (!TMonoSingleton<UIShowControl>.S.CheckPanelShowIsGuide())
                {
                    return false;
                }
                return TMonoSingleton<UIShowControl>.S.IsFoodLabGuideReady;
            }
        }

        public void SetParam(object[] param)
        {
           

        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnFoodLabGuideStart, OnEventListerner);
        }

        public void Stop()
        {
            m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnFoodLabGuideStart, OnEventListerner);
        }
        


        private void OnEventListerner(int key, params object[] args)
        {
                // Set before the check, because isReady returns this flag as its last condition;
                // the same event can therefore pass.
                TMonoSingleton<UIShowControl>.S.IsFoodLabGuideReady = true;
                if (isReady)
                {
                    if (m_Listener != null)
                    {
                        UnityEngine.Debug.Log("是否准备好" + isReady);
                        m_Listener.Invoke(true, this);
                    }
                    TMonoSingleton<Timer>.S.Cancel(TimeIndex);
                }
           
        }


    }
}
