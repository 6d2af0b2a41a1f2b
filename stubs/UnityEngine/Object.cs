// Stands in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject). Lifetime and messages are driven by Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = string.Empty;
        internal bool m_Destroyed;

        /// <summary>The name; a component's name is its GameObject's name.</summary>
        public string name
        {
            get { return this is Component c ? c.m_GameObject.name : m_Name; }
            set
            {
                if (this is Component c) c.m_GameObject.name = value;
                else m_Name = value ?? string.Empty;
            }
        }

        /// <summary>Unity's null: a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed;
            bool bNull = (object)b == null || b.m_Destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);

        /// <summary>Moves the root of the object's hierarchy to the scene that scene loads never unload.</summary>
        public static void DontDestroyOnLoad(Object target) => Engine.DontDestroyOnLoad(target);

        /// <summary>The first object of the type on an active GameObject (or a live asset), else null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.FindObjects(typeof(T), false))
                return (T)o;
            return null;
        }

        /// <summary>Every object of the type on active GameObjects (and live assets), in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T), false))
                result.Add((T)o);
            return result.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal bool m_ActiveSelf = true;
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal Engine.SceneData m_Scene;
        string m_Tag = "Untagged";

        public GameObject(string name) : this(name, null) { }

        /// <summary>A new active root object in the active scene, with a Transform (a RectTransform when listed) and the listed components.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Engine.RegisterGameObject(this);
            m_Transform = (Transform)Engine.CreateComponent(this, rect ? typeof(RectTransform) : typeof(Transform));
            if (components != null)
                foreach (Type type in components)
                    if (type != typeof(Transform) && type != typeof(RectTransform))
                        AddComponent(type);
        }

        public Transform transform => m_Transform;
        public int layer { get; set; }

        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag) => m_Tag == tag;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy =>
            !m_Destroyed && m_ActiveSelf && (m_Transform == null || m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);

        /// <summary>Activates or deactivates the object: OnEnable/OnDisable (and first Awake) run on the hierarchy whose active state changed.</summary>
        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value)
                return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (before != activeInHierarchy)
                Engine.HierarchyActivationChanged(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t)
                    result.Add(t);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>Components of the type on this object and its descendants, depth first; inactive objects only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && c is T t)
                    result.Add(t);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                CollectInChildren(child.m_GameObject, includeInactive, result);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal long m_Serial;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>Enabling or disabling an awake behaviour on an active object sends OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (!m_Destroyed)
                    Engine.RefreshBehaviour(this);
            }
        }

        public bool isActiveAndEnabled => !m_Destroyed && m_Enabled && m_GameObject.activeInHierarchy && (!(this is MonoBehaviour mb) || mb.m_OnEnableCalled);
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;
        internal bool m_Held;

        /// <summary>Calls the named method (any access level) after <paramref name="time"/> seconds of game time.</summary>
        public void Invoke(string methodName, float time) => Engine.ScheduleInvoke(this, methodName, time);

        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        /// <summary>Runs the routine at once up to its first yield, then once a frame as its yields allow.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        /// <summary>Starts the named IEnumerator method; StopCoroutine(name) stops only routines started this way.</summary>
        public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, null, methodName);

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.m_Owner == (object)this && c.m_MethodName == methodName);
    }

    public class ScriptableObject : Object
    {
        internal bool m_Enabled;

        /// <summary>A new instance: the serializer's defaults, then Awake and OnEnable.</summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type) => Engine.CreateScriptableObject(type);
    }

    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine, as StartCoroutine returns it.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal object m_Wait;
        internal long m_WaitFrame;
        internal double m_ResumeTime;
        internal bool m_Done;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }

        public override bool keepWaiting => !m_Predicate();
    }

    /// <summary>An operation (scene load/unload, web request) that finishes over later frames.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool m_IsDone;

        public bool isDone => m_IsDone;
    }
}
