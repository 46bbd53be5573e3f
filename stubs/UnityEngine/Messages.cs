// Stand-in for the Unity engine's script messaging: methods found by name through reflection
// (any accessibility, cached per type), SendMessage and BroadcastMessage; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    // The life cycle messages of one script type (null where the type has none).
    internal sealed class MessageTable
    {
        public MethodInfo Awake;
        public MethodInfo Start;
        public MethodInfo Update;
        public MethodInfo LateUpdate;
        public MethodInfo FixedUpdate;
        public MethodInfo OnEnable;
        public MethodInfo OnDisable;
        public MethodInfo OnDestroy;
        public MethodInfo OnGUI;
        public MethodInfo OnApplicationQuit;
        public MethodInfo OnApplicationPause;
        public MethodInfo OnLevelWasLoaded;
    }

    internal static class Messages
    {
        private const BindingFlags DeclaredInstance =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, MessageTable> Tables = new Dictionary<Type, MessageTable>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> ByName = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MessageTable Table(Type type)
        {
            MessageTable table;
            if (!Tables.TryGetValue(type, out table))
            {
                table = new MessageTable
                {
                    Awake = Find(type, "Awake"),
                    Start = Find(type, "Start"),
                    Update = Find(type, "Update"),
                    LateUpdate = Find(type, "LateUpdate"),
                    FixedUpdate = Find(type, "FixedUpdate"),
                    OnEnable = Find(type, "OnEnable"),
                    OnDisable = Find(type, "OnDisable"),
                    OnDestroy = Find(type, "OnDestroy"),
                    OnGUI = Find(type, "OnGUI"),
                    OnApplicationQuit = Find(type, "OnApplicationQuit"),
                    OnApplicationPause = Find(type, "OnApplicationPause", typeof(bool)),
                    OnLevelWasLoaded = Find(type, "OnLevelWasLoaded", typeof(int))
                };
                Tables[type] = table;
            }
            return table;
        }

        // Every method of that name on the type and its bases, most derived first, overridden ones left out.
        internal static MethodInfo[] MethodsNamed(Type type, string name)
        {
            MethodInfo[] methods;
            if (ByName.TryGetValue((type, name), out methods))
            {
                return methods;
            }
            List<MethodInfo> found = new List<MethodInfo>();
            HashSet<MethodInfo> overridden = new HashSet<MethodInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(DeclaredInstance))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.IsAbstract)
                    {
                        continue;
                    }
                    MethodInfo baseDefinition = m.GetBaseDefinition();
                    if (overridden.Contains(baseDefinition) && m != baseDefinition)
                    {
                        continue;
                    }
                    if (overridden.Contains(m))
                    {
                        continue;
                    }
                    found.Add(m);
                    overridden.Add(baseDefinition);
                }
            }
            methods = found.ToArray();
            ByName[(type, name)] = methods;
            return methods;
        }

        private static MethodInfo Find(Type type, string name, params Type[] parameters)
        {
            foreach (MethodInfo m in MethodsNamed(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != parameters.Length)
                {
                    continue;
                }
                bool match = true;
                for (int i = 0; i < ps.Length; i++)
                {
                    match &= ps[i].ParameterType == parameters[i];
                }
                if (match)
                {
                    return m;
                }
            }
            return null;
        }

        // A receiver for a message: with a value, a one-parameter method that the value fits, else a
        // parameterless one; without a value, a parameterless one, else a one-parameter one given its default.
        internal static MethodInfo FindReceiver(Type type, string name, object value, bool hasValue, out object[] args)
        {
            MethodInfo[] methods = MethodsNamed(type, name);
            args = null;
            if (hasValue)
            {
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && Fits(value, ps[0].ParameterType))
                    {
                        args = new object[] { value };
                        return m;
                    }
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == 0)
                {
                    return m;
                }
            }
            if (!hasValue)
            {
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1)
                    {
                        Type p = ps[0].ParameterType;
                        args = new object[] { p.IsValueType ? Activator.CreateInstance(p) : null };
                        return m;
                    }
                }
            }
            return null;
        }

        private static bool Fits(object value, Type parameterType)
        {
            if (value == null)
            {
                return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
            }
            return parameterType.IsInstanceOfType(value);
        }

        // Calls a script method; an exception is logged and recorded, as Unity logs it and goes on.
        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Host.ReportException(e);
                return null;
            }
        }

        // Calls a message; one that is written as an IEnumerator is run as a coroutine, as in Unity.
        internal static void CallMessage(MonoBehaviour mb, MethodInfo method, object[] args)
        {
            if (method == null)
            {
                return;
            }
            object result = Call(mb, method, args);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !mb._destroyed)
            {
                Coroutines.Start(mb, routine, null);
            }
        }

        internal static bool SendTo(GameObject go, string methodName, object value, bool hasValue)
        {
            bool received = false;
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb._destroyed)
                {
                    continue;
                }
                object[] args;
                MethodInfo m = FindReceiver(mb.GetType(), methodName, value, hasValue, out args);
                if (m != null)
                {
                    received = true;
                    CallMessage(mb, m, args);
                }
            }
            return received;
        }

        private static void NoReceiver(GameObject go, string methodName, SendMessageOptions options, bool received)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + go.name + ")");
            }
        }

        internal static void Send(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            if (!Object.IsAlive(go) || !go.activeInHierarchy)
            {
                return;
            }
            NoReceiver(go, methodName, options, SendTo(go, methodName, value, hasValue));
        }

        internal static void Broadcast(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            if (!Object.IsAlive(go) || !go.activeInHierarchy)
            {
                return;
            }
            NoReceiver(go, methodName, options, BroadcastTree(go, methodName, value, hasValue));
        }

        private static bool BroadcastTree(GameObject go, string methodName, object value, bool hasValue)
        {
            if (!Object.IsAlive(go) || !go.activeInHierarchy)
            {
                return false;
            }
            bool received = SendTo(go, methodName, value, hasValue);
            foreach (Transform child in go.transform._children.ToArray())
            {
                received |= BroadcastTree(child._gameObject, methodName, value, hasValue);
            }
            return received;
        }

        // Calls a parameterless method by name (Invoke); false when there is none.
        internal static bool CallByName(MonoBehaviour mb, string methodName)
        {
            foreach (MethodInfo m in MethodsNamed(mb.GetType(), methodName))
            {
                if (m.GetParameters().Length == 0)
                {
                    CallMessage(mb, m, null);
                    return true;
                }
            }
            return false;
        }
    }
}
