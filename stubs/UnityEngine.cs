// Stand-in for the Unity engine: plain objects and components, no scene, physics or rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Copies the object and its components, each pointing at the copy, then wakes them.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            foreach (Component component in original.components)
            {
                copy.Attach((Component)component.MemberwiseClone());
            }
            return copy;
        }

        public static void DestroyImmediate(Object obj)
        {
            Component component = (Component)obj;
            component.gameObject.components.Remove(component);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return Attach((Component)Activator.CreateInstance(type));
        }

        /// <summary>Adds the component and calls its Awake(), as Unity does.</summary>
        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            component.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponents<T>();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class Transform : Component
    {
    }

    public class MonoBehaviour : Component
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The game's bodies under Prefabs/CharacterBodies/, any other path a bare named object.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(path, out Object obj))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                loaded[path] = obj = path.StartsWith("Prefabs/CharacterBodies/", StringComparison.OrdinalIgnoreCase) ? RoR2.GameBodies.Make(name) : new GameObject(name);
            }
            return (T)obj;
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public struct LayerMask
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
