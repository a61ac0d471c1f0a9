namespace Ixberex
{
    public interface ISDKAdapter
    {
        int GetPriorityScore();
        bool InitWithConfig(SDKConfig config, SDKAdapterConfig adapterConfig);
    }

    /// <summary>
    /// The settings common to every SDK.
    /// </summary>
    public class SDKConfig
    {
    }

    /// <summary>
    /// One adapter's settings; a higher priority is preferred.
    /// </summary>
    public class SDKAdapterConfig
    {
        public int priority;
    }
}
