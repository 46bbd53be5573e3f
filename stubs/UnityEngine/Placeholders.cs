// Stand-in for the Unity engine's serialized content: serialized fields of new scripts start as Unity's
// deserializer leaves them, and blank placeholder objects fill their component references (DESIGN.md); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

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
        // null [Serializable] class fields hold a new instance, and those already made are filled the same way.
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
                object value = f.GetValue(target);
                if (value == null)
                {
                    value = EmptyValue(f.FieldType, depth);
                    if (value != null)
                    {
                        f.SetValue(target, value);
                    }
                }
                else if (depth < Placeholders.MaxDepth && IsSerializableClass(value.GetType()))
                {
                    InitializeFields(value, value.GetType(), depth + 1);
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
            if (depth < Placeholders.MaxDepth && IsSerializableClass(type))
            {
                object instance = NewInstance(type);
                InitializeFields(instance, type, depth + 1);
                return instance;
            }
            return null;
        }

        // As Unity makes a serialized object: by its parameterless constructor, or without a constructor where
        // the class has none.
        internal static object NewInstance(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
            return Activator.CreateInstance(type, true);
        }

        internal static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) &&
                !typeof(Delegate).IsAssignableFrom(type) && type != typeof(string) && !type.IsArray &&
                type.IsDefined(typeof(SerializableAttribute), false) && IsScriptType(type);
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

        // Fills each null serialized reference to GameObject, Transform or a component, in the script and in its
        // [Serializable] class fields (DESIGN.md): a component of that type on the object or an ancestor; for one of
        // the script's own code, the scene's root object that carries it; else a new placeholder child named after
        // the field.
        internal static void FillFields(GameObject go, Component c)
        {
            if (!Serialization.IsScriptType(c.GetType()))
            {
                return;
            }
            FillFields(go, c, c, c.GetType(), 0);
        }

        private static void FillFields(GameObject go, Component c, object target, Type type, int depth)
        {
            foreach (FieldInfo f in Serialization.SerializedFields(type))
            {
                if (c._destroyed || go._destroyed)
                {
                    return;
                }
                object value = f.GetValue(target);
                if (value == null)
                {
                    value = Part(go, c, f.Name, f.FieldType);
                    if (value != null)
                    {
                        f.SetValue(target, value);
                    }
                }
                else if (depth < MaxDepth && Serialization.IsSerializableClass(value.GetType()))
                {
                    FillFields(go, c, value, value.GetType(), depth + 1);
                }
            }
        }

        private static object Part(GameObject go, Component c, string name, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Transform))
            {
                GameObject child = NewChild(go, name);
                if ((object)child == null)
                {
                    return null;
                }
                return type == typeof(GameObject) ? (object)child : child.transform;
            }
            if (!typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            Component found = FindOnSelfOrAncestors(go, type);
            if ((object)found != null)
            {
                return found;
            }
            Type kind = SceneKind(type, c);
            Component carrier = kind != null && go._inScene ? SceneCarrier(kind) : null;
            if ((object)carrier != null)
            {
                return type.IsInstanceOfType(carrier) ? carrier : null;
            }
            GameObject part = type.IsAbstract ? null : NewChild(go, name);
            if ((object)part == null)
            {
                return null;
            }
            if (!go._inScene)
            {
                part._sceneKind = kind;
            }
            return Host.AddComponent(part, type);
        }

        // For a field of a script of the same code as the filled one, the kind that a scene holds once: the
        // script's outermost abstract base of that code (a MiniGame), else the script itself.
        private static Type SceneKind(Type type, Component c)
        {
            if (!typeof(MonoBehaviour).IsAssignableFrom(type) || type.Assembly != c.GetType().Assembly)
            {
                return null;
            }
            Type kind = type;
            for (Type t = type.BaseType; t != null && t.Assembly == type.Assembly; t = t.BaseType)
            {
                if (t.IsAbstract)
                {
                    kind = t;
                }
            }
            return kind;
        }

        // The first root object of the scene that carries a script of that kind.
        internal static Component SceneCarrier(Type kind)
        {
            foreach (GameObject root in Host.SceneObjects())
            {
                Component found = (object)root.transform._parent == null ? root.FindComponent(kind) : null;
                if ((object)found != null)
                {
                    return found;
                }
            }
            return null;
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
