using LitJson;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// The app's settings, read from Resources/AppConfig.json.
    /// </summary>
    public class AppConfig : TSingleton<AppConfig>
    {
        public bool isGuideActive;

        public override void OnSingletonInit()
        {
            JsonData config = JsonMapper.ToObject(Resources.Load<TextAsset>("AppConfig").text);
            isGuideActive = (bool)config["isGuideActive"];
        }
    }

    /// <summary>
    /// The framework's own panels. UI ids of every enum share one map, so these start at 10000.
    /// </summary>
    public enum EngineUI
    {
        MaskPanel = 10000,
    }
}
