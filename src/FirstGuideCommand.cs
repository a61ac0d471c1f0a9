/*
 * Guide step that makes a UI node clickable, zooms the camera and opens the guide panel on it; the
 * step finishes when the player taps that node. If UIShowControl holds a nonzero first-guide world
 * position, the node is first moved over that point in UI space. OnFinish undoes the button,
 * camera and panel changes, then sends the guide-next-refresh event that DelayTrigger listens for.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Ixberex;

namespace SydaTia.Game
{
    public class FirstGuideCommand : AbstractGuideCommand
    {
        private IUINodeFinder m_Finder = null;
        private Vector3 m_UIChangeOffset = Vector3.zero;

        private float m_OffsetZ = 0;

        public FirstGuideCommand()
        {
           
        }

        public override void SetParam(object[] pv)
        {
            if (pv.Length == 0)
            {
                return;
            }

            try
            {
                m_Finder = pv[0] as IUINodeFinder;
                if (pv.Length > 1)
                {
                    // The optional second parameter is the camera Z offset, given as a string. If
                    // it fails to parse, the catch logs it and the finder from the first parameter
                    // stays set.
                    m_OffsetZ = float.Parse((string)pv[1]);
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
            if (target == null)
            {
                Debug.Log("目标点为空");
                return;
            }

            // Uses the Button already on the node and adds one only when none exists, so GuideBtn
            // is never null after this point.
            if (!(GuideBtn = target.GetComponent<Button>()))
            {
                GuideBtn = target.gameObject.AddComponent<Button>();
            }
            GuideBtn.gameObject.SetActive(true);
            GuideBtn.enabled = true;
            GuideBtn.GetComponent<Image>().enabled = true;
            
            TMonoSingleton<CameraControl>.S.GetComponentInChildren<CameraCtrl>().AppointZ(true, m_OffsetZ);

            if (TMonoSingleton<UIShowControl>.S.m_FirstGuidePos != Vector3.zero)
            {
                Debug.Log("初始世界坐标为" + m_UIChangeOffset);
                GameExtensions.ScenePosition2UIPosition(Camera.main, 
                TMonoSingleton<UIShowControl>.S.GetUICamera(), 
                TMonoSingleton<UIShowControl>.S.m_FirstGuidePos,
                target.transform
                );
            }
            
            GuideBtn.onClick.AddListener(OnGuideBtnClick);
            TMonoSingleton<UIShowControl>.S.OpenMyGuidePanel(target);

        }

        protected override void OnFinish(bool forceClean)
        {
            // GuideBtn is null when OnStart found no target.
            if (GuideBtn != null)
            {
                // Removing the listener keeps later taps from running this step again.
                GuideBtn.onClick.RemoveListener(OnGuideBtnClick);
                GuideBtn.GetComponent<Image>().enabled = false;
                GuideBtn.enabled = false;
            }
            TMonoSingleton<CameraControl>.S.GetComponentInChildren<CameraCtrl>().AppointZ(false, 0f);
                       
            TMonoSingleton<Ixberex.UIMgr>.S.ClosePanelAsUIID<UIID>(UIID.MyGuidePanel);
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnGuideNextRefresh);
        }

        void OnGuideBtnClick()
        {

            // Clears the flag that RoomUnlockTrigger's readiness reads, so that check fails until
            // the flag is set again. The tap is then passed on to the stored Man before the step
            // ends.
            TMonoSingleton<UIShowControl>.S.IsFirstGuideReady = false;
            TMonoSingleton<UIShowControl>.S.m_Man.OnManBeClicked();
            FinishStep();
        }
    }
}
