// Stand-in for the Unity engine's serialized content: serialized fields of new scripts start as Unity's
// deserializer leaves them, and blank placeholder objects fill their component references (DESIGN.md); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        private const BindingFlags DeclaredInstance =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, FieldInfo[]> SerializedFieldCache = new Dictionary<Type, FieldInfo[]>();

        // A type of the game or its plug-ins: not the engine's own, not the framework's.
        internal static bool IsScriptType(Type type)
        {
            if (type.Assembly == typeof(Object).Assembly || type.Assembly == typeof(object).Assembly)
            {
                return false;
            }
            string ns = type.Namespace ?? "";
            return ns != "System" && !ns.StartsWith("System.") && !ns.StartsWith("Microsoft.");
        }

        // Public or [SerializeField] instance fields, not [NonSerialized], readonly or const, of the type and its
        // script bases (the engine's own classes are left out).
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (SerializedFieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && IsScriptType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(DeclaredInstance))
                {
#pragma warning disable SYSLIB0050 // [NonSerialized] is exactly what Unity's serializer honours
                    bool notSerialized = (f.Attributes & FieldAttributes.NotSerialized) != 0;
#pragma warning restore SYSLIB0050
                    if (f.IsInitOnly || f.IsLiteral || notSerialized)
                    {
                        continue;
                    }
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            SerializedFieldCache[type] = fields;
            return fields;
        }

        // As Unity's deserializer leaves a new script: null strings are "", null arrays and lists are empty,
        // null [Serializable] class fields hold a new instance.
        internal static void InitializeFields(Component c)
        {
            if (!(c is MonoBehaviour) || !IsScriptType(c.GetType()))
            {
                return;
            }
            InitializeFields(c, c.GetType(), 0);
        }

        private static void InitializeFields(object target, Type type, int depth)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                if (f.GetValue(target) != null)
                {
                    continue;
                }
                object value = EmptyValue(f.FieldType, depth);
                if (value != null)
                {
                    f.SetValue(target, value);
                }
            }
        }

        private static object EmptyValue(Type type, int depth)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (depth < 3 && IsSerializableClass(type))
            {
                object instance;
                try
                {
                    instance = Activator.CreateInstance(type, true);
                }
                catch (Exception)
                {
                    return null;
                }
                InitializeFields(instance, type, depth + 1);
                return instance;
            }
            return null;
        }

        internal static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) &&
                !typeof(Delegate).IsAssignableFrom(type) && type != typeof(string) && !type.IsArray &&
                type.IsDefined(typeof(SerializableAttribute), false) && IsScriptType(type) &&
                type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }
    }

    internal static class Placeholders
    {
        internal const int MaxDepth = 4;

        // A type that can be added for the asked one: itself, or for an abstract engine type a concrete one.
        internal static Type ConcreteType(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            if (!type.IsAbstract && !type.IsInterface)
            {
                return type;
            }
            if (type.Assembly != typeof(Object).Assembly)
            {
                return null;
            }
            Type best = null;
            foreach (Type t in typeof(Object).Assembly.GetTypes())
            {
                if (t.IsPublic && !t.IsAbstract && type.IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    if (best == null || string.CompareOrdinal(t.Name, best.Name) < 0)
                    {
                        best = t;
                    }
                }
            }
            return best;
        }

        internal static Component AddMissing(GameObject go, Type type)
        {
            if (type == typeof(Transform) || type == typeof(Component))
            {
                return null;
            }
            Type concrete = ConcreteType(type);
            if (concrete == null)
            {
                return null;
            }
            return Host.AddComponent(go, concrete);
        }

        // Fills each null serialized reference to GameObject, Transform or a component: a component of that type
        // on the object or an ancestor, else a new placeholder child named after the field.
        internal static void FillFields(GameObject go, Component c)
        {
            if (!Serialization.IsScriptType(c.GetType()))
            {
                return;
            }
            foreach (FieldInfo f in Serialization.SerializedFields(c.GetType()))
            {
                if (c._destroyed || go._destroyed)
                {
                    return;
                }
                if (f.GetValue(c) != null)
                {
                    continue;
                }
                Type ft = f.FieldType;
                if (ft == typeof(GameObject) || ft == typeof(Transform))
                {
                    GameObject child = NewChild(go, f.Name);
                    if ((object)child != null)
                    {
                        f.SetValue(c, ft == typeof(GameObject) ? (object)child : child.transform);
                    }
                }
                else if (typeof(Component).IsAssignableFrom(ft))
                {
                    Component found = FindOnSelfOrAncestors(go, ft);
                    if ((object)found == null)
                    {
                        Type concrete = ConcreteType(ft);
                        if (concrete == null)
                        {
                            continue;
                        }
                        GameObject child = NewChild(go, f.Name);
                        if ((object)child == null)
                        {
                            continue;
                        }
                        found = Host.AddComponent(child, concrete);
                    }
                    if ((object)found != null)
                    {
                        f.SetValue(c, found);
                    }
                }
            }
        }

        private static Component FindOnSelfOrAncestors(GameObject go, Type type)
        {
            for (Transform t = go.transform; (object)t != null; t = t._parent)
            {
                Component found = t._gameObject.FindComponent(type);
                if ((object)found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject NewChild(GameObject parent, string name)
        {
            if (parent._placeholderDepth >= MaxDepth)
            {
                return null;
            }
            GameObject child = new GameObject(name, false);
            child._placeholder = true;
            child._placeholderDepth = parent._placeholderDepth + 1;
            child.transform.SetParent(parent.transform, false);
            return child;
        }
    }
}
