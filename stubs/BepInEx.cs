// Stand-in for the BepInEx plugin loader's API: the plugin base class and its attributes.
using System;
using UnityEngine;

namespace BepInEx
{
    public class BaseUnityPlugin : MonoBehaviour
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public readonly string Name, Version;

        public BepInPlugin(string guid, string name, string version)
        {
            Name = name;
            Version = version;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency = 1
        }

        public BepInDependency(string guid, DependencyFlags flags)
        {
        }
    }
}
