/*
 * Guide step that points the player from one UI node to another. SetParam takes three node
 * finders, and OnStart resolves them into a target, a start and an end and opens the guide panel's
 * move mode with them. The step finishes when the chef-guide-end event arrives. OnFinish closes
 * the guide panel and unsubscribes, so a later end event cannot finish another step.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Ixberex;


namespace SydaTia.Game
{
    public class ChefGuideCommand : AbstractGuideCommand
    {
        private IUINodeFinder m_Finder = null;
        private IUINodeFinder m_Finder1 = null;
        private IUINodeFinder m_Finder2 = null;
        private Transform Start = null;
        private Transform End = null;
        private Vector3 m_Offset = Vector3.zero;
        private bool m_NeedHide = true;
        public ChefGuideCommand()
        {
           
        }

        public override void SetParam(object[] pv)
        {
            if (pv.Length == 0)
            {
                Ixberex.Log.w("GuideHandCommand Init With Invalid Param.");
                return;
            }

            try
            {
                // The finders are set only when at least three parameters are given.
                if (pv.Length > 2)
                {
                    m_Finder = pv[0] as IUINodeFinder;
                    m_Finder1 = pv[1] as IUINodeFinder;
                    m_Finder2 = pv[2] as IUINodeFinder;
                }
               
                
            }
            catch (Exception e)
            {
                Ixberex.Log.e(e);
            }
        }
        private Button GuideBtn = null;

        protected override void OnStart()
        {
            RectTransform target = m_Finder.FindNode(false) as RectTransform;
            Start = m_Finder1.FindNode(false);
            End = m_Finder2.FindNode(false);
            // Only the target is checked. When it is missing, no end event is registered and the
            // move panel is not opened, so the event cannot finish this step.
            if (target == null)
            {
                Debug.Log("目标点为空");
                return;
            }
            TSingleton<EventSystem>.S.Register<EventID>(
                  EventID.OnChefGuideEnd, OnEventListerner);
            TMonoSingleton<UIShowControl>.S.OpenMyGuidePanel2Move(target, Start, End);
        }

        protected override void OnFinish(bool forceClean)
        {
            TMonoSingleton<Ixberex.UIMgr>.S.ClosePanelAsUIID<UIID>(UIID.MyGuidePanel);
            TSingleton<EventSystem>.S.UnRegister<EventID>
            (EventID.OnChefGuideEnd, OnEventListerner);

        }

        void OnGuideBtnClick()
        {
            FinishStep();
        }

        private void OnEventListerner(int key, params object[] args)
        {
            FinishStep();
        }
    }
}
