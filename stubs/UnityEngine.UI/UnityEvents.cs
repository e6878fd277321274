// Stand-in for UnityEngine.Events (Unity's UnityEvent system): UnityAction, UnityEvent, UnityEvent<T0>, UnityEvent<T0, T1>,
// with persistent calls (what a scene file stores) invoked by reflection, then runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    // How a persistent call gets its argument: EventDefined passes the invoked value (if the method takes
    // one), Void calls with none, the others pass the stored static argument.
    public enum PersistentListenerMode
    {
        EventDefined = 0,
        Void = 1,
        Object = 2,
        Int = 3,
        Float = 4,
        String = 5,
        Bool = 6
    }

    // One listener as a scene file stores it: a target object, a method name and an optional argument.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;

        object StaticArgument()
        {
            switch (mode)
            {
                case PersistentListenerMode.Object: return objectArgument;
                case PersistentListenerMode.Int: return intArgument;
                case PersistentListenerMode.Float: return floatArgument;
                case PersistentListenerMode.String: return stringArgument;
                case PersistentListenerMode.Bool: return boolArgument;
                default: return null;
            }
        }

        Type StaticArgumentType()
        {
            switch (mode)
            {
                case PersistentListenerMode.Object: return objectArgument != null ? objectArgument.GetType() : typeof(Object);
                case PersistentListenerMode.Int: return typeof(int);
                case PersistentListenerMode.Float: return typeof(float);
                case PersistentListenerMode.String: return typeof(string);
                case PersistentListenerMode.Bool: return typeof(bool);
                default: return null;
            }
        }

        // Finds methodName on the target's type (any access level, base types too) taking the given
        // parameter types.
        static MethodInfo Find(Type type, string name, Type[] parameters)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
                | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != parameters.Length)
                    {
                        continue;
                    }
                    bool fits = true;
                    for (int i = 0; i < ps.Length; i++)
                    {
                        if (!ps[i].ParameterType.IsAssignableFrom(parameters[i]))
                        {
                            fits = false;
                        }
                    }
                    if (fits)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        internal void Invoke(Type[] eventArgTypes, object[] eventArgs)
        {
            // As in Unity, a call on a missing or destroyed target does nothing.
            if (target == null || string.IsNullOrEmpty(methodName))
            {
                return;
            }
            Type type = target.GetType();
            MethodInfo method = null;
            object[] args = new object[0];
            if (mode == PersistentListenerMode.EventDefined || mode == PersistentListenerMode.Void)
            {
                if (mode == PersistentListenerMode.EventDefined && eventArgTypes.Length > 0)
                {
                    method = Find(type, methodName, eventArgTypes);
                    args = eventArgs;
                }
                // In EventDefined mode a method taking the event's parameters is tried first and a
                // parameterless one second, while Unity matches an EventDefined call only against
                // the event's parameters.
                if (method == null)
                {
                    method = Find(type, methodName, Type.EmptyTypes);
                    args = new object[0];
                }
            }
            else
            {
                method = Find(type, methodName, new[] { StaticArgumentType() });
                args = new[] { StaticArgument() };
            }
            if (method == null)
            {
                // A method that cannot be found throws here, unlike Unity, which skips a
                // persistent call it cannot resolve.
                throw new MissingMethodException(type.FullName, methodName);
            }
            try
            {
                method.Invoke(method.IsStatic ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    // Holds the persistent calls (serialized, so Instantiate copies and remaps them) and the runtime
    // listeners (not serialized).
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        protected List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        [NonSerialized]
        protected List<Delegate> m_RuntimeCalls = new List<Delegate>();

        protected List<PersistentCall> PersistentCalls
        {
            get
            {
                if (m_PersistentCalls == null)
                {
                    m_PersistentCalls = new List<PersistentCall>();
                }
                return m_PersistentCalls;
            }
        }

        protected List<Delegate> RuntimeCalls
        {
            get
            {
                if (m_RuntimeCalls == null)
                {
                    m_RuntimeCalls = new List<Delegate>();
                }
                return m_RuntimeCalls;
            }
        }

        PersistentCall Add(Object target, string methodName, PersistentListenerMode mode)
        {
            PersistentCall call = new PersistentCall { target = target, methodName = methodName, mode = mode };
            PersistentCalls.Add(call);
            return call;
        }

        // Wires target.methodName() as a scene file would; for UnityEvent<T..> a method taking the event's
        // parameters gets the invoked values.
        public void AddPersistentListener(Object target, string methodName)
        {
            // These adders sit on the event itself here, while Unity offers persistent-listener
            // wiring only in the editor's UnityEventTools.
            Add(target, methodName, PersistentListenerMode.EventDefined);
        }

        public void AddPersistentListener(Object target, string methodName, Object argument)
        {
            Add(target, methodName, PersistentListenerMode.Object).objectArgument = argument;
        }

        public void AddPersistentListener(Object target, string methodName, int argument)
        {
            Add(target, methodName, PersistentListenerMode.Int).intArgument = argument;
        }

        public void AddPersistentListener(Object target, string methodName, float argument)
        {
            Add(target, methodName, PersistentListenerMode.Float).floatArgument = argument;
        }

        public void AddPersistentListener(Object target, string methodName, string argument)
        {
            Add(target, methodName, PersistentListenerMode.String).stringArgument = argument;
        }

        public void AddPersistentListener(Object target, string methodName, bool argument)
        {
            Add(target, methodName, PersistentListenerMode.Bool).boolArgument = argument;
        }

        protected void InvokeAll(Type[] argTypes, object[] args, Action<Delegate> callRuntime)
        {
            foreach (PersistentCall call in PersistentCalls.ToArray())
            {
                call.Invoke(argTypes, args);
            }
            foreach (Delegate listener in RuntimeCalls.ToArray())
            {
                callRuntime(listener);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            RuntimeCalls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            // List.Remove drops only the first equal delegate, so a listener added twice stays
            // once, while Unity removes every matching listener.
            RuntimeCalls.Remove(call);
        }

        public void Invoke()
        {
            InvokeAll(Type.EmptyTypes, new object[0], d => ((UnityAction)d)());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            RuntimeCalls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RuntimeCalls.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokeAll(new[] { typeof(T0) }, new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            RuntimeCalls.Add(call);
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            RuntimeCalls.Remove(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokeAll(new[] { typeof(T0), typeof(T1) }, new object[] { arg0, arg1 },
                d => ((UnityAction<T0, T1>)d)(arg0, arg1));
        }
    }
}
