using System;
using System.IO;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SydaTia.Game.Tests
{
    /// <summary>
    /// Each test starts the player afresh: no objects, no singletons, no loaded data, and an
    /// empty save folder of its own.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected GameTest()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
            Restart();
        }

        /// <summary>
        /// A new launch of the app: the save folder stays.
        /// </summary>
        protected static void Restart()
        {
            PlayerLoop.Reset();
            foreach (Type type in typeof(GameMgr).Assembly.GetTypes())
            {
                for (Type t = type; t != null; t = t.BaseType)
                {
                    if (t.IsGenericType && !t.ContainsGenericParameters && (t.GetGenericTypeDefinition() == typeof(TSingleton<>) || t.GetGenericTypeDefinition() == typeof(DataClassHandler<>)))
                    {
                        t.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).First().SetValue(null, null);
                    }
                }
            }
            PlayerInfoMgr.dataDirtyRecorder.isDirty = false;
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            if (Directory.Exists(Application.persistentDataPath))
            {
                Directory.Delete(Application.persistentDataPath, true);
            }
        }

        protected static void Run(float seconds, float step = 0.05f)
        {
            for (float t = 0; t < seconds; t += step)
            {
                PlayerLoop.Step(step);
            }
        }

        /// <summary>
        /// Starts GameMgr and runs it until the start process has set up the player's data.
        /// </summary>
        protected static void StartProcess()
        {
            GameMgr.S.InitGameMgr();
            Run(0.1f);
        }

        /// <summary>
        /// Starts the game as the host does and runs it until gameplay has started.
        /// </summary>
        protected static void StartGame()
        {
            GameMgr.S.InitGameMgr();
            Run(1.2f);
        }
    
        /// <summary>
        /// The component T on the node at that path under a panel or object.
        /// </summary>
        protected static T Node<T>(Component root, string path)
        {
            return root.transform.Find(path).GetComponent<T>();
        }

        protected static AbstractPanel Panel(UIID id)
        {
            return TMonoSingleton<UIMgr>.S.FindPanel(id);
        }

        /// <summary>
        /// Presses the button at that path under a panel or object.
        /// </summary>
        protected static void Press(Component root, string button)
        {
            Node<UnityEngine.UI.Button>(root, button).onClick.Invoke();
        }

        /// <summary>
        /// Counts how often an event is sent.
        /// </summary>
        protected static int[] Count(EventID id)
        {
            int[] count = { 0 };
            TSingleton<EventSystem>.S.Register(id, (key, param) => count[0]++);
            return count;
        }
    }
}
