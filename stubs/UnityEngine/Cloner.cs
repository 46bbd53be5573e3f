// Stand-in for the Unity engine's Instantiate: a deep copy of a hierarchy with every component, fields copied
// and references into the copied hierarchy pointed at the copy's own parts; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags DeclaredInstance =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceObject = original as GameObject;
            if ((object)sourceObject == null && original is Component)
            {
                sourceObject = ((Component)original)._gameObject;
            }
            if ((object)sourceObject == null)
            {
                return CloneAsset(original);
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(sourceObject, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                Component from = pair.Key as Component;
                Component to = pair.Value as Component;
                if ((object)from != null && !(from is Transform) && (object)to != null && !to._gameObject._inScene)
                {
                    CopyFields(from, pair.Value, from.GetType(), map);
                }
            }
            clone.name = sourceObject.name + "(Clone)";
            Transform t = clone.transform;
            t.localPosition = placed ? position : sourceObject.transform.position;
            t.localRotation = placed ? rotation : sourceObject.transform.rotation;
            Host.SetInScene(clone, true);
            object result;
            map.TryGetValue(original, out result);
            return (Object)result;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy._activeSelf = source._activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy._placeholder = source._placeholder;
            copy._placeholderDepth = source._placeholderDepth;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;

            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                Component cc = (Component)Serialization.NewInstance(c.GetType());
                cc._gameObject = copy;
                copy._components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform._children)
            {
                // Unity's own Instantiate copies every child of the hierarchy; skipping a part
                // that gives way is a rule of this stub alone.
                if (child._destroyed || GivesWay(child._gameObject, map))
                {
                    continue;
                }
                GameObject childCopy = CloneTree(child._gameObject, map);
                childCopy.transform._parent = copy.transform;
                copy.transform._children.Add(childCopy.transform);
            }
            return copy;
        }

        // A prefab's part made for a script that a root object of the scene already carries is not copied: the
        // references to it point at that object, or at nothing where it carries another script of that kind.
        private static bool GivesWay(GameObject part, Dictionary<object, object> map)
        {
            Component carrier = part._sceneKind == null ? null : Placeholders.SceneCarrier(part._sceneKind);
            if ((object)carrier == null)
            {
                return false;
            }
            Component script = part.FindComponent(part._sceneKind);
            GameObject standIn = (object)script != null && script.GetType().IsInstanceOfType(carrier) ? carrier._gameObject : null;
            map[part] = standIn;
            foreach (Component c in part._components)
            {
                map[c] = (object)standIn == null ? null : standIn.FindComponent(c.GetType());
            }
            return true;
        }

        private static Object CloneAsset(Object original)
        {
            Object copy = (Object)Serialization.NewInstance(original.GetType());
            CopyFields(original, copy, original.GetType(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // Instance fields of the type and its bases, except the engine's own bookkeeping in Object, Component and
        // MonoBehaviour (Behaviour's enabled flag is copied).
        private static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (FieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            // Unity's Instantiate copies only the fields its serializer keeps (public or marked
            // SerializeField, not NonSerialized); this stub takes every non-constant instance
            // field, private ones included, so the clone also gets the source's runtime-only
            // state.
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(DeclaredInstance))
                {
                    if (!f.IsLiteral)
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            FieldCache[type] = fields;
            return fields;
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(type))
            {
                object value = f.GetValue(from);
                object copied;
                if (TryCopy(value, map, out copied))
                {
                    f.SetValue(to, copied);
                }
            }
        }

        // The value for the clone: engine objects of the copied hierarchy become the copy's parts, arrays, lists and
        // [Serializable] objects are copied, engine classes shared; other objects (dictionaries, helpers) keep the clone's
        // own initial value, as Unity leaves fields it does not serialize.
        private static bool TryCopy(object value, Dictionary<object, object> map, out object copied)
        {
            copied = value;
            // Unity does not serialize delegate fields, so its clone keeps the field's own initial
            // value; here the source's delegate is carried over as it is.
            if (value == null || value is string || value is Delegate)
            {
                return true;
            }
            Type type = value.GetType();
            if (type.IsValueType)
            {
                return true;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped))
            {
                copied = mapped;
                return true;
            }
            if (value is Object)
            {
                return true;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                if (type.GetArrayRank() != 1)
                {
                    // Unity does not serialize multidimensional arrays, so its clone keeps its own
                    // initial value; here the clone gets a shallow copy of the source's array.
                    copied = source.Clone();
                    return true;
                }
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                map[value] = array;
                for (int i = 0; i < source.Length; i++)
                {
                    object element;
                    TryCopy(source.GetValue(i), map, out element);
                    array.SetValue(element, i);
                }
                copied = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList source = (IList)value;
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in source)
                {
                    object element;
                    TryCopy(item, map, out element);
                    list.Add(element);
                }
                copied = list;
                return true;
            }
            if (Serialization.IsSerializableClass(type))
            {
                object instance = Serialization.NewInstance(type);
                map[value] = instance;
                CopyFields(value, instance, type, map);
                copied = instance;
                return true;
            }
            // Engine classes such as AnimationCurve or GUIStyle are shared, not copied.
            return type.Assembly == typeof(Object).Assembly;
        }
    }
}
