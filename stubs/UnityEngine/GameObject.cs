// Stand-in for the Unity engine's GameObject (components, activation, tags, find, messages); not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        private readonly Transform _transform;
        internal bool _activeSelf = true;
        internal bool _inScene;
        internal bool _dontDestroyOnLoad;
        internal bool _destroying;
        // Blank placeholder (see DESIGN.md): answers GetComponent of a missing type by adding it.
        internal bool _placeholder;
        internal int _placeholderDepth;
        // A prefab's placeholder part made for a script of this kind: its clone gives way to the scene's own (Cloner).
        internal Type _sceneKind;
        private string _tag = "Untagged";
        private int _layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            _inScene = inScene;
            if (inScene)
            {
                Host.AddSceneObject(this);
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return _tag; }
            // Any string is accepted here and null becomes "Untagged", while Unity throws when the
            // tag is not defined in the project's tag list.
            set { _tag = value ?? "Untagged"; }
        }

        public int layer
        {
            get { return _layer; }
            // Any int is stored here, while Unity rejects a layer outside the range 0 to 31 with
            // an error.
            set { _layer = value; }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        // ---------- activation ----------

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _inScene && ActiveInTree; }
        }

        // Active by its own flag and its parents' flags, whether in the scene or in a prefab.
        internal bool ActiveInTree
        {
            get
            {
                GameObject go = this;
                while ((object)go != null)
                {
                    if (!go._activeSelf)
                    {
                        return false;
                    }
                    Transform p = go._transform._parent;
                    go = (object)p == null ? null : p._gameObject;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object silently ignores the call here, while in Unity using a destroyed
            // GameObject throws a MissingReferenceException.
            if (_activeSelf == value || _destroyed)
            {
                return;
            }
            _activeSelf = value;
            if (_inScene)
            {
                Host.RefreshActivation(this);
            }
        }

        // ---------- components ----------

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Host.AddComponent(this, componentType);
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c) && !c._destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component found = FindComponent(type);
            if ((object)found == null && _placeholder && !_destroyed)
            {
                found = Placeholders.AddMissing(this, type);
            }
            return found;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in _components)
            {
                Type t = c.GetType();
                if ((t.Name == type || t.FullName == type) && !c._destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in _components)
            {
                if (c is T && !c._destroyed)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (Component c in CollectInChildren(type, includeInactive, true))
            {
                return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            foreach (Component c in CollectInChildren(typeof(T), includeInactive, false))
            {
                found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        // Depth first, this object first. Unity skips inactive objects unless asked.
        private List<Component> CollectInChildren(Type type, bool includeInactive, bool firstOnly)
        {
            List<Component> found = new List<Component>();
            if (!includeInactive && !ActiveInTree)
            {
                return found;
            }
            CollectInChildren(this, type, includeInactive, firstOnly, found);
            return found;
        }

        private static void CollectInChildren(GameObject go, Type type, bool includeInactive, bool firstOnly, List<Component> found)
        {
            foreach (Component c in go._components)
            {
                if (type.IsInstanceOfType(c) && !c._destroyed)
                {
                    found.Add(c);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                if (!includeInactive && !child._gameObject._activeSelf)
                {
                    continue;
                }
                CollectInChildren(child._gameObject, type, includeInactive, firstOnly, found);
                if (firstOnly && found.Count > 0)
                {
                    return;
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            Component[] all = GetComponentsInParent(type, false);
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            foreach (Component c in GetComponentsInParent(typeof(T), includeInactive))
            {
                found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Transform t = _transform;
            while ((object)t != null)
            {
                GameObject go = t._gameObject;
                if (includeInactive || go.ActiveInTree)
                {
                    foreach (Component c in go._components)
                    {
                        if (type.IsInstanceOfType(c) && !c._destroyed)
                        {
                            found.Add(c);
                        }
                    }
                }
                t = t._parent;
            }
            return found.ToArray();
        }

        // ---------- messages ----------

        public void SendMessage(string methodName)
        {
            Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Messages.Send(this, methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Messages.Send(this, methodName, value, true, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            Messages.Broadcast(this, methodName, parameter, true, options);
        }

        // ---------- finding ----------

        // By name, or by path "a/b" (an object b whose parent is a; "/a/b" starts at a root). Active objects only.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = go._transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t._parent;
                    match = (object)t != null && t._gameObject.name == parts[i];
                }
                if (match && fromRoot && (object)t._parent != null)
                {
                    match = false;
                }
                if (match)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
