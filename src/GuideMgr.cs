/*
 * Builds live trigger objects for every guide the player has not finished, choosing each trigger
 * class by the type name in the table. It then starts the first guide whose triggers all report
 * ready. A running guide creates all commands of its current step and starts them together. The
 * first command to report back closes the whole step and moves on to the next. m_Running,
 * m_StepIndex and m_Commands hold that progress, and both type maps must be filled through the
 * Register methods before StartGuideTrack runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TDGuideAction
    {
        public string type;
        public List<string> param = new List<string>();
    }

    public class TDGuideStep
    {
        public List<TDGuideAction> commands;
    }

    /// <summary>
    /// A guide: its triggers and its steps. A param "UI:path" is handed on as a UINodeFinder.
    /// </summary>
    public class TDGuide
    {
        public int id;
        public List<TDGuideAction> triggers;
        public List<TDGuideStep> steps;
    }

    /// <summary>
    /// Tracks the unfinished guides of Resources/Table/TDGuide.json. A guide starts when all its
    /// triggers are ready (checked when tracking starts and whenever a trigger reports ready),
    /// one guide at a time, and runs its steps in order; a finished guide stops its triggers and
    /// is saved.
    /// </summary>
    public class GuideMgr : TMonoSingleton<GuideMgr>
    {
        private class Guide
        {
            public TDGuide data;
            public List<ITrigger> triggers = new List<ITrigger>();
        }

        /// <summary>
        /// Keyed by Type.Name without the namespace, so registering two types with the same short
        /// name keeps only the later one.
        /// </summary>
        private Dictionary<string, Type> m_TriggerTypes = new Dictionary<string, Type>();
        private Dictionary<string, Type> m_CommandTypes = new Dictionary<string, Type>();
        private List<Guide> m_Guides = new List<Guide>();
        /// <summary>
        /// Null while no guide runs; TryStartGuide returns early otherwise, which keeps it to one
        /// guide at a time.
        /// </summary>
        private Guide m_Running;
        private int m_StepIndex;
        private List<AbstractGuideCommand> m_Commands = new List<AbstractGuideCommand>();

        public void RegisterGuideTrigger(Type type)
        {
            m_TriggerTypes[type.Name] = type;
        }

        public void RegisterGuideCommand(Type type)
        {
            m_CommandTypes[type.Name] = type;
        }

        public bool IsGuideFinish(int id)
        {
            return PlayerInfo.data.m_FinishGuideList.Contains(id);
        }

        public bool IsGuideRunning()
        {
            return m_Running != null;
        }

        public void StartGuideTrack()
        {
            foreach (TDGuide row in TableLoader.Load<TDGuide>("TDGuide"))
            {
                if (IsGuideFinish(row.id))
                {
                    continue;
                }
                Guide guide = new Guide { data = row };
                foreach (TDGuideAction action in row.triggers)
                {
                    // A type name that was never registered makes the dictionary indexer throw
                    // KeyNotFoundException, so the later guides in the table stay untracked.
                    ITrigger trigger = (ITrigger)Activator.CreateInstance(m_TriggerTypes[action.type]);
                    trigger.SetParam(Params(action));
                    trigger.Start(OnTrigger);
                    guide.triggers.Add(trigger);
                }
                m_Guides.Add(guide);
            }
            // One check after every guide is listed catches triggers that were already ready when
            // created.
            TryStartGuide();
        }

        private static object[] Params(TDGuideAction action)
        {
            // For example "UI:Main/Shop" becomes a UINodeFinder for "Main/Shop", while "3" stays
            // the string "3".
            return action.param.Select(p => p.StartsWith("UI:") ? (object)new UINodeFinder(p.Substring(3)) : p).ToArray();
        }

        private void OnTrigger(bool ready, ITrigger trigger)
        {
            if (ready)
            {
                TryStartGuide();
            }
        }

        private void TryStartGuide()
        {
            if (m_Running != null)
            {
                return;
            }
            // The first ready guide in table order wins; a guide with no triggers counts as ready,
            // since All is true on an empty list.
            Guide guide = m_Guides.FirstOrDefault(g => g.triggers.All(t => t.isReady));
            if (guide == null)
            {
                return;
            }
            Log.i("Guide start: " + guide.data.id);
            m_Running = guide;
            m_Guides.Remove(guide);
            m_StepIndex = 0;
            // A guide with no steps throws ArgumentOutOfRangeException at steps[0] in RunStep.
            RunStep();
        }

        private void RunStep()
        {
            m_Commands.Clear();
            foreach (TDGuideAction action in m_Running.data.steps[m_StepIndex].commands)
            {
                AbstractGuideCommand command = (AbstractGuideCommand)Activator.CreateInstance(m_CommandTypes[action.type]);
                command.SetParam(Params(action));
                command.m_OnFinishStep = OnFinishStep;
                m_Commands.Add(command);
            }
            // Started from a copy, because a command that finishes inside Start runs OnFinishStep,
            // which clears or refills m_Commands.
            m_Commands.ToList().ForEach(c => c.Start());
        }

        private void OnFinishStep(AbstractGuideCommand command)
        {
            if (!m_Commands.Contains(command))
            {
                return;
            }
            // Copied and cleared before the Finish calls, so any report made while finishing fails
            // the Contains check above and is dropped.
            AbstractGuideCommand[] commands = m_Commands.ToArray();
            m_Commands.Clear();
            foreach (AbstractGuideCommand c in commands)
            {
                c.Finish(false);
            }
            // With three steps, finishing index 2 raises it to 3, which is not below 3, so the
            // guide is done.
            if (++m_StepIndex < m_Running.data.steps.Count)
            {
                RunStep();
                return;
            }
            Log.i("Guide finish: " + m_Running.data.id);
            m_Running.triggers.ForEach(t => t.Stop());
            PlayerInfo.data.m_FinishGuideList.Add(m_Running.data.id);
            PlayerInfo.data.SetDataDirty();
            m_Running = null;
            TryStartGuide();
        }
    }
}
