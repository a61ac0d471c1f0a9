/*
 * Keeps a list of posted callbacks and advances each one on every Update by unscaled or game delta
 * time. Post2Really and Post2Scale both go through Post, whose returned id is what Cancel removes
 * by. Update walks a copy of the list, so callbacks may post or cancel while it runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Callbacks after an interval, repeated a number of times (-1: forever). A callback gets how
    /// many times it has fired, from 1.
    /// </summary>
    public class Timer : TMonoSingleton<Timer>
    {
        private class TimeItem
        {
            public int id;
            public Action<int> callback;
            public float interval;
            public int repeat;
            public bool unscaled;
            public float elapsed;
            public int count;
        }

        private List<TimeItem> m_Items = new List<TimeItem>();
        /// <summary>
        /// Ids start at 1 and count up, so each post gets its own.
        /// </summary>
        private int m_NextID = 1;

        /// <summary>
        /// Runs on unscaled time; one shot by default.
        /// </summary>
        public int Post2Really(Action<int> callback, float interval, int repeat = 1)
        {
            return Post(callback, interval, repeat, true);
        }

        /// <summary>
        /// Runs on game time; forever by default.
        /// </summary>
        public int Post2Scale(Action<int> callback, float interval, int repeat = -1)
        {
            return Post(callback, interval, repeat, false);
        }

        public void Cancel(int id)
        {
            m_Items.RemoveAll(item => item.id == id);
        }

        private int Post(Action<int> callback, float interval, int repeat, bool unscaled)
        {
            TimeItem item = new TimeItem { id = m_NextID++, callback = callback, interval = interval, repeat = repeat, unscaled = unscaled };
            m_Items.Add(item);
            return item.id;
        }

        private void Update()
        {
            foreach (TimeItem item in m_Items.ToArray())
            {
                item.elapsed += item.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                // A long frame fires more than once, e.g. interval 0.5 and delta 1.2 fire twice,
                // leaving 0.2; the Contains check stops firing once a callback cancels its own
                // item.
                while (item.elapsed >= item.interval && m_Items.Contains(item))
                {
                    item.elapsed -= item.interval;
                    item.count++;
                    // -1 never matches, so the item repeats forever; a repeat of 0 or 1 fires
                    // once.
                    if (item.repeat != -1 && item.count >= item.repeat)
                    {
                        m_Items.Remove(item);
                    }
                    item.callback(item.count);
                }
            }
        }
    }
}
