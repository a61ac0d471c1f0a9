/*
 * Base SDK adapter that keeps the adapter config handed to InitWithConfig, reports its priority
 * from it and passes setup to an overridable hook that succeeds by default.
 */
using SydaTia.Game;
using UnityEngine;
using UnityEngine.Assertions;

namespace Ixberex
{
    public class AbstractSDKAdapter : ISDKAdapter
    {
        protected SDKAdapterConfig m_AdapterConfig;

        public AbstractSDKAdapter()
        {
        }

        public int GetPriorityScore()
        {
            if (m_AdapterConfig == null)
            {
                return 0;
            }

            return m_AdapterConfig.priority;
        }

        public bool InitWithConfig(SDKConfig config, SDKAdapterConfig adapterConfig)
        {
            // Stored before the hook runs, so subclasses can read it there; until then the
            // priority reads as 0.
            m_AdapterConfig = adapterConfig;

            return DoAdapterInit(config, adapterConfig);
        }

        protected virtual bool DoAdapterInit(SDKConfig config, SDKAdapterConfig adapterConfig)
        {
            return true;
        }
    }
}
