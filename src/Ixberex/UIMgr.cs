using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Opens panels from their prefabs under one UI root, and finds and closes them by UI id. A
    /// panel with no prefab is a blank AbstractPanel.
    /// </summary>
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private static Dictionary<int, string> s_PanelPrefabs = new Dictionary<int, string>();
        private Dictionary<int, AbstractPanel> m_Panels = new Dictionary<int, AbstractPanel>();

        public static void RegisterPanel<T>(T uiID, string prefab) where T : IConvertible
        {
            s_PanelPrefabs[uiID.ToInt32(null)] = prefab;
        }

        public override void OnSingletonInit()
        {
            RegisterPanel(EngineUI.MaskPanel, "UI/MaskPanel");
        }

        public AbstractPanel OpenPanel<T>(T uiID, params object[] args) where T : IConvertible
        {
            return OpenTopPanel(uiID, null, args);
        }

        /// <summary>
        /// An open panel is opened again with the new arguments; listener gets the panel.
        /// </summary>
        public AbstractPanel OpenTopPanel<T>(T uiID, Action<AbstractPanel> listener = null, params object[] args) where T : IConvertible
        {
            int id = uiID.ToInt32(null);
            AbstractPanel panel = FindPanel(uiID);
            if (panel == null)
            {
                GameObject asset = Resources.Load(s_PanelPrefabs[id]) as GameObject;
                GameObject go = asset != null ? Instantiate(asset) : new GameObject(uiID.ToString());
                go.transform.SetParent(transform);
                panel = go.GetComponent<AbstractPanel>() ?? go.AddComponent<AbstractPanel>();
                panel.m_UIID = id;
                m_Panels[id] = panel;
                Log.i("Open panel: " + uiID);
                panel.Init();
            }
            panel.Open(args);
            if (listener != null)
            {
                listener(panel);
            }
            return panel;
        }

        public AbstractPanel FindPanel<T>(T uiID) where T : IConvertible
        {
            return m_Panels.TryGetValue(uiID.ToInt32(null), out AbstractPanel panel) && panel ? panel : null;
        }

        public void ClosePanelAsUIID<T>(T uiID) where T : IConvertible
        {
            AbstractPanel panel = FindPanel(uiID);
            if (panel != null)
            {
                ClosePanel(panel);
            }
        }

        internal void ClosePanel(AbstractPanel panel)
        {
            m_Panels.Remove(panel.m_UIID);
            panel.Close();
            Destroy(panel.gameObject);
        }
    }

    /// <summary>
    /// OnUIInit runs once when the panel is built; OnPanelOpen and OnOpen on every open; events
    /// registered through RegisterEvent are unregistered when it closes.
    /// </summary>
    public class AbstractPanel : MonoBehaviour
    {
        internal int m_UIID;
        private List<KeyValuePair<int, OnEvent>> m_Events = new List<KeyValuePair<int, OnEvent>>();

        internal void Init()
        {
            OnUIInit();
        }

        internal void Open(object[] args)
        {
            OnPanelOpen(args);
            OnOpen();
        }

        internal void Close()
        {
            BeforDestroy();
            foreach (KeyValuePair<int, OnEvent> e in m_Events)
            {
                TSingleton<EventSystem>.S.UnRegister(e.Key, e.Value);
            }
            m_Events.Clear();
        }

        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void BeforDestroy()
        {
        }

        public void CloseSelfPanel()
        {
            TMonoSingleton<UIMgr>.S.ClosePanel(this);
        }

        public Sprite FindSprite(string spriteName)
        {
            return Resources.Load<Sprite>(spriteName);
        }

        protected void RegisterEvent<T>(T key, OnEvent fun) where T : IConvertible
        {
            TSingleton<EventSystem>.S.Register(key, fun);
            m_Events.Add(new KeyValuePair<int, OnEvent>(key.ToInt32(null), fun));
        }
    }

    /// <summary>
    /// A panel that hides with an animation; there is none to play here, so the hide completes
    /// at once.
    /// </summary>
    public class AbstractAnimPanel : AbstractPanel
    {
        public void HideSelfWithAnim()
        {
            OnPanelHideComplete();
        }

        protected virtual void OnPanelHideComplete()
        {
        }
    }
}
