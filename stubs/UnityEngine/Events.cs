// Stand-in for Unity's UnityEvent, UnityEvent<T>, UnityAction and UnityAction<T>: only what the game, the host and the tests call.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Persistent listeners (the stand-in's AddPersistentListener) survive Instantiate with their target remapped
    /// into the clone; AddListener delegates are runtime only. Invoke calls the persistent ones first.
    /// </summary>
    public abstract class UnityEventBase
    {
        sealed class PersistentCall
        {
            public Object target;
            public string method;
        }

        readonly List<PersistentCall> persistent_calls = new List<PersistentCall>();

        /// <summary>The stand-in's own: calls the named method on the target, passing the event's argument when the method takes one parameter.</summary>
        public void AddPersistentListener(Object target, string method)
        {
            persistent_calls.Add(new PersistentCall { target = target, method = method });
        }

        internal UnityEventBase CloneRemapped(IDictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var call in persistent_calls)
            {
                var target = call.target;
                if (!ReferenceEquals(target, null) && map.TryGetValue(target, out var mapped)) target = mapped;
                copy.persistent_calls.Add(new PersistentCall { target = target, method = call.method });
            }
            return copy;
        }

        protected void InvokePersistent(object[] args)
        {
            foreach (var call in persistent_calls.ToArray())
            {
                if (call.target == null) continue;
                var m = FindListener(call.target.GetType(), call.method, args);
                if (m == null)
                {
                    Debug.LogError("UnityEvent: no method " + call.method + " on " + call.target.GetType().Name);
                    continue;
                }
                try
                {
                    m.Invoke(call.target, m.GetParameters().Length == 1 ? args : null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        static MethodInfo FindListener(Type type, string name, object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo none = null;
            foreach (var m in type.GetMethods(flags))
            {
                if (m.Name != name) continue;
                var ps = m.GetParameters();
                // A parameterless method is used only when no one-parameter method fits the
                // argument. Unity binds each persistent call to a stored argument mode and any
                // fixed argument.
                if (ps.Length == 0) none = none ?? m;
                else if (ps.Length == 1 && args.Length == 1 && (args[0] == null || ps[0].ParameterType.IsInstanceOfType(args[0]))) return m;
            }
            return none;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        /// <summary>
        /// Unlike Unity's UnityEvent, this one has no RemoveListener or RemoveAllListeners.
        /// </summary>
        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var call in calls.ToArray()) call(arg0);
        }
    }
}
