using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Reports to its listener whether its guide may start.
    /// </summary>
    public interface ITrigger
    {
        bool isReady { get; }
        void SetParam(object[] param);
        void Start(Action<bool, ITrigger> l);
        void Stop();
    }

    /// <summary>
    /// Finds a UI node for a guide step.
    /// </summary>
    public interface IUINodeFinder
    {
        Transform FindNode(bool activeOnly);
    }

    /// <summary>
    /// Finds a node by its path under the UI root, such as "GamingPanel/m_GuideBtn4"; a hidden
    /// node too unless activeOnly, since a guide step may show its target.
    /// </summary>
    public class UINodeFinder : IUINodeFinder
    {
        private string m_Path;

        public UINodeFinder(string path)
        {
            m_Path = path;
        }

        public Transform FindNode(bool activeOnly)
        {
            Transform node = TMonoSingleton<UIMgr>.S.transform.Find(m_Path);
            if (node == null || activeOnly && !node.gameObject.activeInHierarchy)
            {
                return null;
            }
            return node;
        }
    }

    /// <summary>
    /// One action of a guide step; the step ends when one of its commands calls FinishStep.
    /// </summary>
    public class AbstractGuideCommand
    {
        internal Action<AbstractGuideCommand> m_OnFinishStep;

        public virtual void SetParam(object[] param)
        {
        }

        internal void Start()
        {
            OnStart();
        }

        internal void Finish(bool forceClean)
        {
            OnFinish(forceClean);
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnFinish(bool forceClean)
        {
        }

        public void FinishStep()
        {
            if (m_OnFinishStep != null)
            {
                m_OnFinishStep(this);
            }
        }
    }
}
