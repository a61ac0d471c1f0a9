// Stand-ins for the outside services the game calls: the ad network, analytics, remote config and
// audio. None of them reaches a server or a device here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class AdInterface
    {
        public bool isAdReady;
    }

    /// <summary>
    /// A plain ad network: an ad is ready once preloaded, and a shown ad is finished and rewarded.
    /// Only a test's own call may set an ad not ready or not finished.
    /// </summary>
    public class AdsMgr : TSingleton<AdsMgr>
    {
        private Dictionary<string, AdInterface> m_Interfaces = new Dictionary<string, AdInterface>();
        private bool m_Preloaded;

        public bool isAdFinish = true;

        public void PreloadAllAd()
        {
            m_Preloaded = true;
            foreach (AdInterface ad in m_Interfaces.Values)
            {
                ad.isAdReady = true;
            }
        }

        public AdInterface GetAdInterface(string name)
        {
            if (!m_Interfaces.TryGetValue(name, out AdInterface ad))
            {
                m_Interfaces[name] = ad = new AdInterface { isAdReady = m_Preloaded };
            }
            return ad;
        }
    }

    public class AdDisplayer
    {
        private string m_PlacementID;
        private Action<bool, bool, string> m_Callback;

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetPlacementID(string placementID)
        {
            m_PlacementID = placementID;
            return this;
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, string> callback)
        {
            m_Callback = callback;
            return this;
        }

        public void Show(string rewardID)
        {
            bool finish = TSingleton<AdsMgr>.S.isAdFinish;
            Log.i("Ad shown: " + m_PlacementID + " " + rewardID + (finish ? " (rewarded)" : " (not finished)"));
            if (m_Callback != null)
            {
                m_Callback(true, finish, rewardID);
            }
        }
    }

    /// <summary>
    /// Analytics: each event is logged.
    /// </summary>
    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void CustomEvent(string eventId, string label)
        {
            Log.i("Event: " + eventId + " " + label);
        }

        public void CustomEventWithAppsflyer(string eventId, string label)
        {
            Log.i("Event(appsflyer): " + eventId + " " + label);
        }

        public void CustomEventLifeCircleSingle(string eventId, string label)
        {
            Log.i("Event(once): " + eventId + " " + label);
        }
    }

    /// <summary>
    /// Remote config: there is no server here, so the local settings stay and the listener is
    /// told at once.
    /// </summary>
    public class RemoteConfigMgr : TSingleton<RemoteConfigMgr>
    {
        public void StartChecker(Action onFinish)
        {
            Log.i("Remote config: no server, local settings kept");
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }

    /// <summary>
    /// Audio: no sound device, so each sound is logged.
    /// </summary>
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        public void PlaySoundShoot(string name)
        {
            Log.i("Sound: " + name);
        }
    }
}
