/*
 * Guide step that highlights a tap target. It resolves a UI node, gives it a Button if needed,
 * zooms the camera by a Z offset and opens the guide panel on it, finishing when that button is
 * clicked. SetParam reads a finder, a hide flag, an optional Z offset and an optional world
 * position. The hide flag decides whether the node is shown on start, placed over that position,
 * and hidden again on finish. OnFinish restores the camera, closes the panel and sends
 * guide-next-refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Ixberex;


namespace SydaTia.Game
{
    public class RestaurantCommand : AbstractGuideCommand
    {

        private IUINodeFinder m_Finder = null;
        private Vector3 m_Offset;

        private float m_OffsetZ = 0;
        private bool m_NeedHide = true;

        private Vector3 m_UIChangeOffset = Vector3.zero;        // ui之间相对坐标的偏差

        public RestaurantCommand()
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
                // With only one parameter, reading pv[1] throws into the catch below. m_NeedHide
                // then keeps its default true, and the optional values stay unset.
                m_NeedHide = Ixberex.Helper.String2Bool((string)pv[1]);
                if (pv.Length > 2)
                {
                    m_OffsetZ = float.Parse((string)pv[2]);
                }

                if (pv.Length > 3)
                {
                    m_UIChangeOffset = Ixberex.Helper.String2Vector3((string)pv[3], '|');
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

            if (!(GuideBtn = target.GetComponent<Button>()))
            {
                GuideBtn = target.gameObject.AddComponent<Button>();
            }

            if (m_NeedHide)
            {
                GuideBtn.gameObject.SetActive(true);
                GuideBtn.enabled = true;
                GuideBtn.GetComponent<Image>().enabled = true;
            }
            
           

            TMonoSingleton<CameraControl>.S.GetComponentInChildren<CameraCtrl>().AppointZ(true, m_OffsetZ);

            // The fourth parameter is the scene position to convert into UI space. Its zero
            // default means none was given, so the node stays where it is.
            if (m_NeedHide && m_UIChangeOffset != Vector3.zero )
            {
                Debug.Log("初始世界坐标为" + m_UIChangeOffset);
                GameExtensions.ScenePosition2UIPosition(Camera.main, 
                TMonoSingleton<UIShowControl>.S.GetUICamera(), 
                m_UIChangeOffset,
                GuideBtn.transform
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
                GuideBtn.onClick.RemoveListener(OnGuideBtnClick);
                // A forced clean leaves the node active and enabled; only a normal finish hides
                // what OnStart showed.
                if (m_NeedHide && !forceClean)
                {
                    GuideBtn.gameObject.SetActive(false);
                    GuideBtn.GetComponent<Image>().enabled = false;
                    GuideBtn.enabled = false;
                }
            }
            TMonoSingleton<CameraControl>.S.GetComponentInChildren<CameraCtrl>().AppointZ(false, 0f);

            TMonoSingleton<Ixberex.UIMgr>.S.ClosePanelAsUIID<UIID>(UIID.MyGuidePanel);
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnGuideNextRefresh);
        }

        void OnGuideBtnClick()
        {
            FinishStep();
        }
    }
}
