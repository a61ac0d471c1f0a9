using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A part of a module manager's object, woken by AddMonoCom.
    /// </summary>
    public class AbstractModule : MonoBehaviour
    {
        internal void AwakeCom()
        {
            OnComAwake();
        }

        protected virtual void OnComAwake()
        {
        }
    }

    /// <summary>
    /// Hands Awake and Start on as OnActorAwake and OnActorStart, and a pause of the app on as
    /// EngineEventID.OnApplicationPauseChange with the pause flag.
    /// </summary>
    public class AbstractModuleMgr : MonoBehaviour
    {
        private void Awake()
        {
            OnActorAwake();
        }

        private void Start()
        {
            OnActorStart();
        }

        private void OnApplicationPause(bool pause)
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationPauseChange, pause);
        }

        protected virtual void OnActorAwake()
        {
        }

        protected virtual void OnActorStart()
        {
        }

        protected T AddMonoCom<T>() where T : AbstractModule
        {
            T com = gameObject.AddComponent<T>();
            com.AwakeCom();
            return com;
        }
    }
}
