// Stand-in for the Unity engine's MonoBehaviour (script life cycle state, coroutines, Invoke); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Life cycle state, driven by Host.
        internal bool _awoken;
        internal bool _onEnableCalled;
        internal bool _started;
        internal bool _inBehaviourList;
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        public bool useGUILayout { get; set; } = true;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // ---------- coroutines ----------

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Coroutines.StartByName(this, methodName, null, false);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return Coroutines.StartByName(this, methodName, value, true);
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._methodName == methodName)
                {
                    Coroutines.Stop(c);
                }
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (ReferenceEquals(c._routine, routine))
                {
                    Coroutines.Stop(c);
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine._owner, this))
            {
                Coroutines.Stop(routine);
            }
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        // ---------- Invoke ----------

        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Invokes.Add(this, methodName, time, Math.Max(0f, repeatRate));
        }

        public void CancelInvoke()
        {
            Invokes.Cancel(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.Cancel(this, methodName);
        }

        public bool IsInvoking()
        {
            return Invokes.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Invokes.IsInvoking(this, methodName);
        }
    }
}
