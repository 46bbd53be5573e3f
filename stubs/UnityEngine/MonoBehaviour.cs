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

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        // ---------- Invoke ----------

        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time, -1f);
        }
    }
}
