/*
 * Guide trigger fired by the first-guide event. It stores the event's world position and Man in
 * UIShowControl for FirstGuideCommand, closes all panels and, if ready, reports true to its
 * listener. Readiness needs fewer than two rebirths and a passing guide check, then depends on
 * PlayerInfo.IsFirstGuide.
 */
using System;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class RoomUnlockTrigger : ITrigger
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
                // When IsFirstGuide is false, readiness means zero gold with upgrade entry 0 still
                // locked. When it is true, readiness follows IsFirstGuideReady, which the event
                // sets and FirstGuideCommand clears on tap.
                if (!PlayerInfo.data.IsFirstGuide)
                {
                    if (PlayerInfo.data.GetGoldCount() == 0 && !TSingleton<UpgradeInfoHelper>.S.GetInfoById(0).m_IsUnLock)
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    if (TMonoSingleton<UIShowControl>.S.IsFirstGuideReady)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }

        public void SetParam(object[] param)
        {
           

        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnFirstGuideTrigger, OnEventListerner);
        }

        public void Stop()
        {
            m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnFirstGuideTrigger, OnEventListerner);
        }
        


        private void OnEventListerner(int key, params object[] args)
        {

            TMonoSingleton<UIShowControl>.S.IsFirstGuideReady = true;
            if (args.Length > 0)
            {
                // args[0] must hold a Vector3 and args[1] a Man; the casts throw on any other
                // type.
                TMonoSingleton<UIShowControl>.S.m_FirstGuidePos = (Vector3)args[0];
            }
            if (args.Length > 1)
            {
                TMonoSingleton<UIShowControl>.S.m_Man = (Man)args[1];
            }
            TMonoSingleton<UIShowControl>.S.CloseAllPanel();
            if (isReady)
            {
                if (m_Listener != null)
                {
                    UnityEngine.Debug.Log("是否准备好" + isReady);
                    m_Listener.Invoke(true, this);
                }

            }
        }


    }
}
