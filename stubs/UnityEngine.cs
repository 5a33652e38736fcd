// A plain stand-in for the Unity engine, not a rebuild: only the members that the game's scripts and
// the example call, and the engine's part of a frame (scene load, Awake, Start, Update).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public enum KeyCode { Escape }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public class Sprite
    {
    }

    public class Material
    {
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.GetValueOrDefault(name); }
    }

    public class Component
    {
        public GameObject gameObject;
        internal bool started;
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Console.WriteLine(message); }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
        }

        /// <summary>
        /// Calls the method of that name, public or not, on each component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                Send(component, methodName, value);
            }
        }

        /// <summary>
        /// An exception thrown inside the method goes to the error console, as Unity logs it, and
        /// the caller goes on.
        /// </summary>
        internal static void Send(Component component, string methodName, object value)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException.GetType().Name + " in " + component.GetType().Name + "." + methodName + ": " + e.InnerException.Message);
            }
        }
    }

    /// <summary>
    /// The engine's host part: the loaded scene's objects and one frame at a time.
    /// </summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        /// <summary>Lays out the scene's objects; handed in by the example.</summary>
        public static Action layout;
        internal static bool loading;

        /// <summary>
        /// Finishes a pending scene load (dropping the old objects and sending Awake), then sends
        /// Start once to each active object's components before their first Update, then Update.
        /// </summary>
        public static void Frame(float seconds)
        {
            if (loading)
            {
                loading = false;
                objects.Clear();
                layout();
                foreach (Component component in Active())
                {
                    GameObject.Send(component, "Awake", null);
                }
            }
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Component component in Active())
            {
                if (!component.started)
                {
                    component.started = true;
                    GameObject.Send(component, "Start", null);
                }
            }
            foreach (Component component in Active())
            {
                GameObject.Send(component, "Update", null);
            }
            Input.keyDown = null;
        }

        static Component[] Active()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToArray();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return ints.GetValueOrDefault(key, defaultValue); }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Input
    {
        /// <summary>The key that is down for the coming frame.</summary>
        public static KeyCode? keyDown;
        public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
    }

    public static class Application
    {
        public static int loadedLevel;
        /// <summary>Set by Quit; ends the example's run.</summary>
        public static bool hasQuit;
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
        public static void Quit() { hasQuit = true; }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load finishes at the start of the next frame, as in Unity.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Application.loadedLevel = sceneBuildIndex;
            Engine.loading = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
