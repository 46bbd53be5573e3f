// Stand-in for the Unity engine's coroutines and yield instructions (YieldInstruction, Coroutine,
// WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation, WWW) and Invoke timers; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool _isDone;
        internal float _progress;

        public bool isDone
        {
            get { return _isDone; }
        }

        internal static AsyncOperation Done()
        {
            return new AsyncOperation { _isDone = true, _progress = 1f };
        }
    }

    // A web request: file: URLs are read at once; other URLs fail with "no network" after a frame.
    public sealed class WWW : IDisposable
    {
        private readonly string _url;
        private readonly int _startFrame;
        private readonly byte[] _bytes;
        private readonly string _error;
        private readonly bool _local;

        public WWW(string url)
        {
            _url = url ?? "";
            _startFrame = Time._frameCount;
            if (_url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                _local = true;
                string path = _url.Substring(5);
                if (path.StartsWith("///"))
                {
                    path = path.Substring(2);
                }
                else if (path.StartsWith("//"))
                {
                    path = path.Substring(2);
                }
                path = Uri.UnescapeDataString(path);
                try
                {
                    _bytes = File.ReadAllBytes(path);
                }
                catch (Exception e)
                {
                    _error = "Couldn't open file " + path + ": " + e.Message;
                }
            }
            else
            {
                _error = "no network";
            }
        }

        public bool isDone
        {
            get { return _local || Time._frameCount > _startFrame; }
        }

        public string error
        {
            get { return isDone ? _error : null; }
        }

        public string text
        {
            get { return isDone && _bytes != null ? Encoding.UTF8.GetString(_bytes) : ""; }
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where disposing a WWW aborts a download that is
        /// still running and frees the request behind it.
        /// </summary>
        public void Dispose()
        {
        }
    }

    internal enum WaitKind
    {
        NextFrame,
        Seconds,
        EndOfFrame,
        FixedUpdate,
        Operation,
        Coroutine
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal readonly string _methodName;
        internal bool _done;
        internal bool _running;
        internal WaitKind _kind;
        internal int _resumeFrame;
        internal double _resumeTime;
        internal long _resumeFixedStep;
        internal object _operation;
        internal Coroutine _waitingOn;
        internal readonly List<Coroutine> _waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            _owner = owner;
            _routine = routine;
            _methodName = methodName;
        }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> All = new List<Coroutine>();
        internal static bool InEndOfFrame;
        internal static long FixedStepCount;

        // Runs the routine at once up to its first yield, as Unity does.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            // A null routine only logs an error and gives null here, unlike Unity's
            // StartCoroutine, which throws a NullReferenceException for a null routine.
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null (" + owner.GetType().Name + ")");
                return null;
            }
            if (owner._destroyed || (object)owner._gameObject == null || !owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" +
                    ((object)owner._gameObject == null ? "" : owner._gameObject.name) + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            owner._coroutines.Add(c);
            All.Add(c);
            Step(c);
            return c;
        }

        internal static Coroutine StartByName(MonoBehaviour owner, string methodName, object value, bool hasValue)
        {
            foreach (System.Reflection.MethodInfo m in Messages.MethodsNamed(owner.GetType(), methodName))
            {
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                {
                    continue;
                }
                System.Reflection.ParameterInfo[] ps = m.GetParameters();
                object[] args;
                if (ps.Length == 0)
                {
                    args = null;
                }
                else if (ps.Length == 1)
                {
                    Type p = ps[0].ParameterType;
                    args = new object[] { hasValue ? value : (p.IsValueType ? Activator.CreateInstance(p) : null) };
                }
                else
                {
                    continue;
                }
                IEnumerator routine = Messages.Call(owner, m, args) as IEnumerator;
                return routine == null ? null : Start(owner, routine, methodName);
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started! (" + owner.GetType().Name + ")");
            return null;
        }

        internal static void Step(Coroutine c)
        {
            if (c._done || c._running)
            {
                return;
            }
            bool more;
            c._running = true;
            try
            {
                more = c._routine.MoveNext();
            }
            catch (Exception e)
            {
                Host.ReportException(e);
                more = false;
            }
            finally
            {
                c._running = false;
            }
            if (c._done)
            {
                return;
            }
            if (!more)
            {
                Finish(c);
                return;
            }
            Schedule(c, c._routine.Current);
        }

        private static void Schedule(Coroutine c, object yielded)
        {
            c._operation = null;
            c._waitingOn = null;
            c._resumeFrame = Time._frameCount + 1;
            if (yielded is WaitForSeconds)
            {
                c._kind = WaitKind.Seconds;
                c._resumeTime = Time._timeD + ((WaitForSeconds)yielded)._seconds;
            }
            else if (yielded is WaitForEndOfFrame)
            {
                c._kind = WaitKind.EndOfFrame;
                c._resumeFrame = InEndOfFrame ? Time._frameCount + 1 : Time._frameCount;
            }
            else if (yielded is WaitForFixedUpdate)
            {
                c._kind = WaitKind.FixedUpdate;
                c._resumeFixedStep = FixedStepCount + 1;
            }
            else if (yielded is AsyncOperation || yielded is WWW)
            {
                c._kind = WaitKind.Operation;
                c._operation = yielded;
            }
            else if (yielded is Coroutine || yielded is IEnumerator)
            {
                Coroutine inner = yielded as Coroutine;
                if (inner == null)
                {
                    inner = Start(c._owner, (IEnumerator)yielded, null);
                    if (c._done)
                    {
                        return;
                    }
                }
                if (inner == null || inner._done)
                {
                    c._kind = WaitKind.NextFrame;
                }
                else
                {
                    c._kind = WaitKind.Coroutine;
                    c._waitingOn = inner;
                    inner._waiters.Add(c);
                }
            }
            else
            {
                c._kind = WaitKind.NextFrame;
            }
        }

        private static void Finish(Coroutine c)
        {
            Remove(c);
            foreach (Coroutine waiter in c._waiters.ToArray())
            {
                if (!waiter._done && waiter._kind == WaitKind.Coroutine && ReferenceEquals(waiter._waitingOn, c))
                {
                    Step(waiter);
                }
            }
            c._waiters.Clear();
        }

        private static void Remove(Coroutine c)
        {
            c._done = true;
            c._owner._coroutines.Remove(c);
            All.Remove(c);
        }

        internal static void Stop(Coroutine c)
        {
            if (!c._done)
            {
                Remove(c);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in owner._coroutines.ToArray())
            {
                Stop(c);
            }
        }

        private static bool OperationDone(object operation)
        {
            AsyncOperation op = operation as AsyncOperation;
            if (op != null)
            {
                return op.isDone;
            }
            WWW www = operation as WWW;
            return www == null || www.isDone;
        }

        // After Update: next-frame, WaitForSeconds and operation waits.
        internal static void RunUpdatePass()
        {
            foreach (Coroutine c in All.ToArray())
            {
                if (c._done || Time._frameCount < c._resumeFrame)
                {
                    continue;
                }
                bool ready;
                switch (c._kind)
                {
                    case WaitKind.NextFrame:
                        ready = true;
                        break;
                    case WaitKind.Seconds:
                        ready = Time._timeD + 1e-6 >= c._resumeTime;
                        break;
                    case WaitKind.Operation:
                        ready = OperationDone(c._operation);
                        break;
                    default:
                        ready = false;
                        break;
                }
                if (ready)
                {
                    Step(c);
                }
            }
        }

        internal static void RunFixedPass()
        {
            foreach (Coroutine c in All.ToArray())
            {
                if (!c._done && c._kind == WaitKind.FixedUpdate && FixedStepCount >= c._resumeFixedStep)
                {
                    Step(c);
                }
            }
        }

        internal static void RunEndOfFramePass()
        {
            InEndOfFrame = true;
            try
            {
                foreach (Coroutine c in All.ToArray())
                {
                    if (!c._done && c._kind == WaitKind.EndOfFrame && Time._frameCount >= c._resumeFrame)
                    {
                        Step(c);
                    }
                }
            }
            finally
            {
                InEndOfFrame = false;
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in All.ToArray())
            {
                Remove(c);
            }
            All.Clear();
            InEndOfFrame = false;
            FixedStepCount = 0;
        }
    }

    internal sealed class InvokeTimer
    {
        public MonoBehaviour Owner;
        public string MethodName;
        public double Due;
        public float Repeat;
        public bool Cancelled;
    }

    internal static class Invokes
    {
        internal static readonly List<InvokeTimer> All = new List<InvokeTimer>();

        internal static void Add(MonoBehaviour owner, string methodName, float time, float repeat)
        {
            All.Add(new InvokeTimer { Owner = owner, MethodName = methodName, Due = Time._timeD + time, Repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeTimer t in All.ToArray())
            {
                if (ReferenceEquals(t.Owner, owner) && (methodName == null || t.MethodName == methodName))
                {
                    t.Cancelled = true;
                    All.Remove(t);
                }
            }
        }

        internal static void RunPass()
        {
            foreach (InvokeTimer t in All.ToArray())
            {
                if (t.Cancelled)
                {
                    continue;
                }
                if (t.Owner._destroyed)
                {
                    All.Remove(t);
                    continue;
                }
                if (Time._timeD + 1e-6 < t.Due)
                {
                    continue;
                }
                if (t.Repeat < 0f)
                {
                    All.Remove(t);
                }
                else
                {
                    t.Due = t.Repeat > 0f ? t.Due + t.Repeat : Time._timeD + 1e-4;
                }
                if (!Messages.CallByName(t.Owner, t.MethodName))
                {
                    Debug.LogError("Trying to Invoke method: " + t.Owner.GetType().Name + "." + t.MethodName + " couldn't be called.");
                }
            }
        }

        internal static void Clear()
        {
            All.Clear();
        }
    }
}
