// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform): only what the game's scripts call, written from their calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        static bool IsNull(Object o) => o is null || o.destroyed;

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued here. A component passed in is ignored, whereas Unity's
            // Destroy removes that component from its object.
            if (obj is GameObject go && go != null) Engine.destroyQueue.Add(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        // A prefab is rebuilt by the function that made it; the copy wakes before it is returned.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // Only a GameObject original works in this stub. A component original gives null from
            // the cast and fails, where Unity would clone the component's whole object.
            GameObject copy = (original as GameObject).build();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (parent != null) copy.transform.SetParent(parent, true);
            Engine.Wake(copy);
            return (T)(Object)copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool template;
        internal bool kept;
        internal Func<GameObject> build;
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            template = Engine.buildingPrefab;
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            if (!template) Engine.roots.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Made through the parameterless constructor, or else the one whose parameters all have defaults.
        public Component AddComponent(Type type)
        {
            var ctor = type.GetConstructor(Type.EmptyTypes) ?? type.GetConstructors()
                .Where(c => c.GetParameters().All(p => p.HasDefaultValue)).OrderBy(c => c.GetParameters().Length).First();
            var component = (Component)ctor.Invoke(ctor.GetParameters().Select(p => p.DefaultValue).ToArray());
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Only the exact name is matched, never a path with slashes as Unity's Find also accepts.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion rotation;

        // World position is the parent's plus the local one.
        public Vector3 position
        {
            // A parent's rotation and scale play no part here, unlike Unity, where the local
            // position is rotated and scaled by the parent.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.template) Engine.roots.Add(gameObject);
            if (worldPositionStays) position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }
}
