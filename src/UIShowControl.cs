using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// What the guides ask of the UI: whether a guide may show, the first guide's customer, and
    /// the guide, level-up and upgrade panels.
    /// </summary>
    public class UIShowControl : TMonoSingleton<UIShowControl>
    {
        [SerializeField] private Camera m_UICamera;

        public bool IsFirstGuideReady;
        public bool IsFoodLabGuideReady;
        public Vector3 m_FirstGuidePos = Vector3.zero;
        [NonSerialized] public Man m_Man;

        private static readonly UIID[] s_Popups = { UIID.OfflinePanel, UIID.VipBonusPanel, UIID.BusBonusPanel, UIID.LevelUpPanel };

        /// <summary>
        /// A guide may show over the main screen while no popup is open.
        /// </summary>
        public bool CheckPanelShowIsGuide()
        {
            if (TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel) == null)
            {
                return false;
            }
            return Array.TrueForAll(s_Popups, id => TMonoSingleton<UIMgr>.S.FindPanel(id) == null);
        }

        public bool IsGuide()
        {
            return TMonoSingleton<GuideMgr>.S.IsGuideRunning();
        }

        /// <summary>
        /// Closes every panel but the main screen and the guide's own.
        /// </summary>
        public void CloseAllPanel()
        {
            foreach (UIID id in Enum.GetValues(typeof(UIID)))
            {
                if (id != UIID.GamingPanel && id != UIID.GuideTipsPanel && id != UIID.MyGuidePanel)
                {
                    TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(id);
                }
            }
        }

        public Camera GetUICamera()
        {
            return m_UICamera;
        }

        public void OpenMyGuidePanel(Transform target)
        {
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.MyGuidePanel, null, target);
        }

        public void OpenMyGuidePanel2Move(Transform target, Transform start, Transform end)
        {
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.MyGuidePanel, null, target, start, end);
        }

        /// <summary>
        /// The exp bar is full: the player goes up a level and the panel shows it.
        /// </summary>
        public void OpenLevelUpPanel(int level)
        {
            PlayerInfo.data.LevelUp();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.LevelUpPanel, PlayerInfo.data.m_Level);
        }

        public void OpenUpgradeFloatPanel(int index)
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.UpgradeFloatPanel, index);
        }
    }

    /// <summary>
    /// Shows its text argument at its offset argument.
    /// </summary>
    public class GuideTipsPanel : AbstractPanel
    {
        [SerializeField] private UnityEngine.UI.Text m_TipsText;

        protected override void OnPanelOpen(params object[] args)
        {
            m_TipsText.text = (string)args[0];
            if (args.Length > 1)
            {
                m_TipsText.transform.localPosition = (Vector3)args[1];
            }
            Log.i("Guide tip: " + m_TipsText.text);
        }
    }

    /// <summary>
    /// Points its hand at the target; with a start and an end it moves the hand between them.
    /// </summary>
    public class MyGuidePanel : AbstractPanel
    {
        [SerializeField] private Transform m_Hand;
        private Transform m_Start;
        private Transform m_End;

        protected override void OnPanelOpen(params object[] args)
        {
            Transform target = (Transform)args[0];
            m_Hand.position = target.position;
            m_Start = args.Length > 2 ? (Transform)args[1] : null;
            m_End = args.Length > 2 ? (Transform)args[2] : null;
            Log.i("Guide hand on: " + target.name);
        }

        private void Update()
        {
            if (m_Start != null && m_End != null)
            {
                m_Hand.position = Vector3.Lerp(m_Start.position, m_End.position, Time.unscaledTime % 1);
            }
        }
    }
}
