// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not rebuilt): coroutines and Invoke, all
// found by method name as Unity does; the life cycle itself is run by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<InvokeCall> invokes = new List<InvokeCall>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = EngineLoop.CallMethod(this, methodName, value, true);
            IEnumerator routine = result as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine(routine, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            StopWhere(c => c.methodName == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            StopWhere(c => c == routine);
        }

        public void StopAllCoroutines()
        {
            StopWhere(c => true);
        }

        void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (match(c))
                {
                    c.finished = true;
                    coroutines.Remove(c);
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new InvokeCall(methodName, Time.time + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // Unity throws for a repeatRate of zero or below; here the rate is stored as given.
            invokes.Add(new InvokeCall(methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.methodName == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return invokes.Exists(i => i.methodName == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    internal sealed class InvokeCall
    {
        public readonly string methodName;
        public float time;
        public readonly float repeatRate;

        public InvokeCall(string methodName, float time, float repeatRate)
        {
            this.methodName = methodName;
            this.time = time;
            this.repeatRate = repeatRate;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal object waitingOn;
        internal int waitFrame;
        internal float waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner;
            this.root = root;
            this.methodName = methodName;
            stack.Push(root);
        }

        internal bool AtEndOfFrame
        {
            get { return waitingOn is WaitForEndOfFrame; }
        }

        internal bool Ready
        {
            get
            {
                if (finished || AtEndOfFrame)
                {
                    return false;
                }
                if (Time.frameCount <= waitFrame)
                {
                    return false;
                }
                if (waitingOn is WaitForSeconds)
                {
                    return Time.time >= waitUntil;
                }
                if (waitingOn is Coroutine c)
                {
                    return c.finished;
                }
                if (waitingOn is CustomYieldInstruction custom)
                {
                    return !custom.keepWaiting;
                }
                if (waitingOn is AsyncOperation op)
                {
                    return op.isDone;
                }
                return true;
            }
        }

        internal void Step()
        {
            waitingOn = null;
            while (stack.Count > 0 && !finished)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (finished)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waitingOn = current;
                waitFrame = Time.frameCount;
                if (current is WaitForSeconds w)
                {
                    waitUntil = Time.time + w.seconds;
                }
                return;
            }
            finished = true;
            owner.coroutines.Remove(this);
        }
    }
}
