/*
 * A publish-subscribe hub: listeners register under a key of any IConvertible type, usually an
 * enum, turned into an int, and Send calls each listener of that int.
 */
using System;
using System.Collections.Generic;

namespace Ixberex
{
    public delegate void OnEvent(int key, params object[] param);

    /// <summary>
    /// Engine events. Keys of every enum share one map, so these start at 10000.
    /// </summary>
    public enum EngineEventID
    {
        OnApplicationPauseChange = 10000,
    }

    public class EventSystem : TSingleton<EventSystem>
    {
        private Dictionary<int, List<OnEvent>> m_Listeners = new Dictionary<int, List<OnEvent>>();

        public void Register<T>(T key, OnEvent fun) where T : IConvertible
        {
            int id = key.ToInt32(null);
            if (!m_Listeners.TryGetValue(id, out List<OnEvent> list))
            {
                m_Listeners[id] = list = new List<OnEvent>();
            }
            // Duplicates are not checked, so a delegate registered twice runs twice per Send, and
            // one UnRegister removes only one copy.
            list.Add(fun);
        }

        public void UnRegister<T>(T key, OnEvent fun) where T : IConvertible
        {
            if (m_Listeners.TryGetValue(key.ToInt32(null), out List<OnEvent> list))
            {
                list.Remove(fun);
            }
        }

        public void Send<T>(T key, params object[] args) where T : IConvertible
        {
            int id = key.ToInt32(null);
            if (m_Listeners.TryGetValue(id, out List<OnEvent> list))
            {
                // Dispatch runs over a copy, so listeners may register or unregister while it
                // runs.
                foreach (OnEvent fun in list.ToArray())
                {
                    fun(id, args);
                }
            }
        }
    }
}
