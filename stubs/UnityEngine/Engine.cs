// Stands in for Unity's engine (its loop, scenes, time, input and application); it is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, Stack<IEnumerator> coroutine)> coroutines = new List<(MonoBehaviour, Stack<IEnumerator>)>();
        internal static int? sceneToLoad;
        private static GameObject pressed;

        public static void Start(int scene)
        {
            objects.Clear();
            Input.keys.Clear();
            Array.Clear(Input.held);
            Array.Clear(Input.last);
            Load(scene);
        }

        public static void Frame()
        {
            StartDue();
            ForEachBehaviour(behaviour => Send(behaviour, "Update"));
            // Coroutines advance here even while their object is inactive; Unity stops a
            // GameObject's coroutines when it is deactivated.
            foreach ((MonoBehaviour owner, Stack<IEnumerator> coroutine) entry in coroutines.ToList())
            {
                if (Step(entry.coroutine))
                {
                    coroutines.Remove(entry);
                }
            }
            // Only OnMouseUp reaches scripts in this stub; Unity also sends OnMouseDown,
            // OnMouseDrag and OnMouseUpAsButton.
            if (Input.GetMouseButtonDown(0))
            {
                pressed = Physics2D.RaycastAll(Input.mousePosition, Vector2.zero).Select(hit => hit.collider.gameObject)
                    .OrderBy(o => o.GetComponent<SortingGroup>()?.sortingOrder ?? 0).LastOrDefault();
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                pressed.components.ForEach(component => Send(component, "OnMouseUp"));
                pressed = null;
            }
            Array.Copy(Input.held, Input.last, Input.held.Length);
            if (sceneToLoad != null)
            {
                Load(sceneToLoad.Value);
            }
        }

        internal static void Send(Component target, string message)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (target is MonoBehaviour && method != null)
            {
                Try(() => method.Invoke(target, null));
            }
        }

        internal static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine(exception is TargetInvocationException ? exception.InnerException : exception);
            }
        }

        internal static bool Step(Stack<IEnumerator> coroutine)
        {
            while (coroutine.Count > 0)
            {
                bool moved = false;
                Try(() => moved = coroutine.Peek().MoveNext());
                if (!moved)
                {
                    coroutine.Pop();
                }
                else if (coroutine.Peek().Current is IEnumerator nested)
                {
                    coroutine.Push(nested);
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        private static void Load(int scene)
        {
            sceneToLoad = null;
            objects.RemoveAll(o => !o.kept);
            coroutines.RemoveAll(entry => !objects.Contains(entry.owner.gameObject));
            int first = objects.Count;
            scenes[scene]();
            foreach (GameObject gameObject in objects.Skip(first).Where(o => o.activeInHierarchy).ToList())
            {
                foreach (Component component in gameObject.components)
                {
                    Send(component, "Awake");
                    Send(component, "OnEnable");
                }
            }
            Try(SceneManagement.SceneManager.Loaded);
            StartDue();
        }

        private static void StartDue()
        {
            ForEachBehaviour(behaviour =>
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            });
        }

        private static void ForEachBehaviour(Action<MonoBehaviour> action)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                foreach (MonoBehaviour behaviour in objects[i].components.OfType<MonoBehaviour>().ToList())
                {
                    if (objects[i].activeInHierarchy && behaviour.enabled)
                    {
                        action(behaviour);
                    }
                }
            }
        }
    }

    public class SerializeField : Attribute
    {
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 in this stub, unlike Unity, where it is the length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive)
        {
            return System.Random.Shared.Next(minInclusive, maxExclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Quit here only raises quitting and leaves the program running, unlike a Unity player,
        /// which closes.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public enum KeyCode
    {
        LeftShift,
        RightShift,
        LeftControl,
        RightControl
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>
        /// There are two entries, so button 2 (the middle button) throws here, unlike Unity, which
        /// accepts it.
        /// </summary>
        public static readonly bool[] held = new bool[2];
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly bool[] last = new bool[2];

        public static bool GetMouseButton(int button)
        {
            return held[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return held[button] && !last[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !held[button] && last[button];
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }

        internal static void Loaded()
        {
            sceneLoaded?.Invoke(new Scene(), LoadSceneMode.Single);
        }
    }
}
