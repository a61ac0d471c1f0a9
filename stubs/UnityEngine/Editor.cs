// Stand-in for the Unity editor and engine namespaces the scripts import but do not call into.
using System;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MenuItem : Attribute
    {
        public string menuItem;

        public MenuItem(string itemName) { menuItem = itemName; }
    }
}

namespace UnityEngine.Advertisements
{
    internal static class Namespace { }
}

namespace UnityEngine.Assertions
{
    internal static class Namespace { }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// A renderer effect: only its enabled flag matters here.
    /// </summary>
    public class VignetteAndChromaticAberration : UnityEngine.Behaviour
    {
    }
}

namespace ZMiningSpace
{
    internal static class Namespace { }
}
