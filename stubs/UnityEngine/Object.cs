// Stands in for Unity's engine (objects, GameObjects and components); it is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// This is only a null test; Unity's also gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object target)
        {
            return target != null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// A GameObject argument throws InvalidCastException here, whereas Unity accepts
        /// GameObjects and components alike.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((Component)target).gameObject.kept = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original as GameObject ?? (original as Component).gameObject, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (GameObject gameObject in map.Values.OfType<GameObject>().Where(o => o.activeInHierarchy))
            {
                foreach (Component component in gameObject.components.ToList())
                {
                    Engine.Send(component, "Awake");
                    Engine.Send(component, "OnEnable");
                }
            }
            return (T)map[original];
        }

        private static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            // Copies keep the original name here; Unity appends "(Clone)" to the instantiated
            // root's name.
            var copy = new GameObject(original.name) { layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                var componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
                map[component] = componentCopy;
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static void CopyFields(Object original, Object copy, Dictionary<Object, Object> map)
        {
            for (Type type = original.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField)) || type.Assembly == typeof(Object).Assembly) && !field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        field.SetValue(copy, Remap(field.GetValue(original), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object target)
            {
                return map.GetValueOrDefault(target, target);
            }
            if (value is Array array)
            {
                var arrayCopy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return arrayCopy;
            }
            if (value is IList list)
            {
                var listCopy = (IList)Activator.CreateInstance(list.GetType());
                foreach (object item in list)
                {
                    listCopy.Add(Remap(item, map));
                }
                return listCopy;
            }
            // Other values, such as dictionaries or instances of serializable classes, are shared
            // with the copy by reference here, while Unity gives the copy its own.
            return value;
        }
    }

    public class GameObject : Object
    {
        public int layer;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes; Unity also sends OnEnable or OnDisable to the affected scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Sends no Awake or OnEnable, unlike Unity, which calls them at once for a script added to
        /// an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
    }

    public class Component : Object
    {
        [field: NonSerialized]
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            T component = GetComponent<T>();
            return component != null || transform.parent == null ? component : transform.parent.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so setting it sends no OnEnable or OnDisable, unlike Unity's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Stack<IEnumerator>();
            coroutine.Push(routine);
            if (!Engine.Step(coroutine))
            {
                Engine.coroutines.Add((this, coroutine));
            }
        }
    }

    public class Transform : Component
    {
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        private Vector3 worldPosition;
        [NonSerialized]
        private Transform parentTransform;
        [NonSerialized]
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return worldPosition; }
            set
            {
                foreach (Transform child in children)
                {
                    child.position += value - worldPosition;
                }
                worldPosition = value;
            }
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(localScale, parent.lossyScale);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }
}
