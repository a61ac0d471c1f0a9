/*
 * Name-keyed registry of trigger creators; Create builds a fresh trigger from the creator stored
 * under that name.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class TaskFactory : TSingleton<TaskFactory>
    {
        public delegate ITaskTrigger TaskTriggerCreator();

        Dictionary<string, TaskTriggerCreator> m_CreatorMap = new Dictionary<string, TaskTriggerCreator>();
        public void RegisterCreator(string name, TaskTriggerCreator creator)
        {
            // A repeated name only logs a warning and keeps the first creator.
            if (m_CreatorMap.ContainsKey(name))
            {
                Log.w("Already Add Creator for :" + name);
            }
            else
            {
                m_CreatorMap.Add(name, creator);
            }
        }

        public ITaskTrigger Create(string name)
        {
            TaskTriggerCreator creator = null;
            if (m_CreatorMap.TryGetValue(name, out creator))
            {
                return creator();
            }
            // Unknown names give null, which the step Init loops skip.
            return null;
        }
    }
}
