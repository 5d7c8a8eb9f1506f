// Stand-in for the Unity engine: objects, components, transforms and messages, with only the
// members that the game's scripts and its start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Object
    {
        string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in Unity, a destroyed object compares equal to null and tests false.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        readonly Transform objectTransform;

        public GameObject(string name)
        {
            this.name = name;
            objectTransform = new Transform();
            objectTransform.owner = this;
            components.Add(objectTransform);
            Engine.Register(this);
        }

        // The object's own flag, as in Unity 3.
        public bool active { get; set; } = true;

        public Transform transform { get { return objectTransform; } }
        public GameObject gameObject { get { return this; } }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        internal List<Component> Components { get { return components; } }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.owner = this;
            components.Add(component);
            Engine.Register(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is T found)
                    return found;
            }
            return null;
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.SetActiveRecursively(state);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = active && Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Engine.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!active)
                return;
            if (!Broadcast(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Engine.LogError("BroadcastMessage " + methodName + " has no receiver on " + name + "!");
        }

        bool Broadcast(string methodName, object value)
        {
            bool received = Messages.Send(this, methodName, value);
            List<Transform> children = new List<Transform>(transform.Children);
            foreach (Transform child in children)
            {
                if (child.gameObject.active && child.gameObject.Broadcast(methodName, value))
                    received = true;
            }
            return received;
        }

        // Finds an active object by name.
        public static GameObject Find(string name)
        {
            return Engine.Find(name);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public AudioSource audio { get { return owner.audio; } }
        public Animation animation { get { return owner.animation; } }
        public Camera camera { get { return owner.camera; } }

        public T GetComponent<T>() where T : class
        {
            return owner.GetComponent<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            owner.SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            owner.BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.BroadcastMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// position and rotation are plain world values that no parent affects, so moving or
        /// turning a parent leaves its children where they are, whereas in Unity children follow
        /// their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal List<Transform> Children { get { return children; } }

        // A reparented child goes last among its new siblings.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public int GetChildCount()
        {
            return children.Count;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        // Moves along the object's own axes, as Unity's default Space.Self does.
        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }

        public void LookAt(Transform target)
        {
            Vector3 forward = target.position - position;
            if (forward.magnitude > 0f)
                rotation = Quaternion.LookRotation(forward);
        }
    }

    // Delivers a message to the methods of that name on an object's behaviours.
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The methods of that name taking no parameter or one, the most derived declaration first.
        internal static MethodInfo[] Find(Type type, string methodName)
        {
            MethodInfo[] found;
            if (cache.TryGetValue((type, methodName), out found))
                return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(Flags))
                {
                    if (method.Name == methodName && method.GetParameters().Length <= 1 && !method.IsGenericMethod)
                        list.Add(method);
                }
            }
            found = list.ToArray();
            cache[(type, methodName)] = found;
            return found;
        }

        internal static bool Send(GameObject target, string methodName, object value)
        {
            bool received = false;
            List<Component> components = new List<Component>(target.Components);
            foreach (Component component in components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null)
                    continue;
                MethodInfo method = Pick(Find(behaviour.GetType(), methodName), value);
                if (method == null)
                    continue;
                received = true;
                Call(behaviour, method, value);
            }
            return received;
        }

        static MethodInfo Pick(MethodInfo[] methods, object value)
        {
            if (value != null)
            {
                foreach (MethodInfo method in methods)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(value))
                        return method;
                }
            }
            foreach (MethodInfo method in methods)
            {
                if (method.GetParameters().Length == 0)
                    return method;
            }
            if (value == null && methods.Length > 0)
                return methods[0];
            return null;
        }

        internal static void Call(MonoBehaviour behaviour, MethodInfo method, object value)
        {
            object[] arguments = null;
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length == 1)
            {
                object argument = value;
                if (argument == null && parameters[0].HasDefaultValue)
                    argument = parameters[0].DefaultValue;
                else if (argument == null && parameters[0].ParameterType.IsValueType)
                    argument = Activator.CreateInstance(parameters[0].ParameterType);
                arguments = new object[] { argument };
            }
            try
            {
                object result = method.Invoke(behaviour, arguments);
                IEnumerator routine = result as IEnumerator;
                if (routine != null)
                    behaviour.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Engine.LogException(e.InnerException ?? e);
            }
        }
    }
}
