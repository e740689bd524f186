// Stand-in for UnityEngine.Events (Unity engine, not rebuilt): events with the inspector's
// persistent calls (read from prefab files, copied by Instantiate).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentCall(Object target, string methodName, string argument)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        protected void InvokePersistent(object dynamicArgument, bool hasDynamicArgument)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                MethodInfo method = null;
                // The method is chosen by name and parameter count only, as the first public
                // instance match. Unity binds a persistent call to the method with the exact
                // argument type recorded for that call.
                foreach (MethodInfo m in call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == call.methodName && (count == 0 || (count == 1 && (call.argument != null || hasDynamicArgument))))
                    {
                        method = m;
                        break;
                    }
                }
                if (method == null)
                {
                    Debug.LogError("Event call " + call.methodName + " not found on " + call.target.GetType().Name);
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = null;
                if (parameters.Length == 1)
                {
                    Type pt = parameters[0].ParameterType;
                    args = new[] { call.argument == null ? dynamicArgument : pt.IsEnum ? Enum.Parse(pt, call.argument) : Convert.ChangeType(call.argument, pt, CultureInfo.InvariantCulture) };
                }
                // An exception from a called method is logged here, and the remaining calls still
                // run. Unity's UnityEvent.Invoke lets the exception propagate, which skips the
                // calls after it.
                try
                {
                    method.Invoke(call.target, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void Invoke()
        {
            InvokePersistent(null, false);
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
        }
    }
}
