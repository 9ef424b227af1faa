// Stand-in for Unity's player loop and scene (not a Unity type): the root objects, life cycle messages,
// coroutines, Invoke timers, end-of-frame destroys and Instantiate's deep copy. Used by the rest of the stand-in only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Scene
    {
        internal sealed class InvokeCall
        {
            internal MonoBehaviour owner;
            internal string name;
            internal double due;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<Object> pending_destroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> method_cache = new Dictionary<(Type, string), MethodInfo>();
        const double Epsilon = 1e-6;

        #region Messages
        /// <summary>A parameterless instance method by name, private or inherited; the most derived wins.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (method_cache.TryGetValue((type, name), out var found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            }
            method_cache[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static void Call(object target, MethodInfo m)
        {
            try
            {
                m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static void Send(Behaviour b, string message)
        {
            var m = FindMethod(b.GetType(), message);
            if (m != null) Call(b, m);
        }
        #endregion

        #region Activation
        /// <summary>Awake once, then OnEnable when enabled, for a behaviour on an object active in the hierarchy.</summary>
        internal static void Wake(Behaviour b)
        {
            if (b.destroyed || !b.game_object.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled_flag && !b.on && !b.destroyed && b.game_object.activeInHierarchy)
            {
                b.on = true;
                Send(b, "OnEnable");
            }
        }

        internal static void TurnOff(Behaviour b)
        {
            if (!b.on) return;
            b.on = false;
            Send(b, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool was_active)
        {
            bool now = go.activeInHierarchy;
            if (now && !was_active) Activate(go);
            else if (was_active && !now) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b) Wake(b);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (child.gameObject.active_self) Activate(child.gameObject);
            }
        }

        /// <summary>OnDisable for the subtree, and its coroutines stop.</summary>
        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b) TurnOff(b);
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.active_self) Deactivate(child.gameObject);
            }
        }
        #endregion

        #region Scene order
        /// <summary>Objects active in the hierarchy, depth first in scene order.</summary>
        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var root in roots) Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            if (!go.active_self || go.destroyed) return;
            list.Add(go);
            foreach (var child in go.transform.children) Collect(child.gameObject, list);
        }

        static List<T> ActiveComponents<T>() where T : Behaviour
        {
            var list = new List<T>();
            foreach (var go in ActiveObjects())
            {
                foreach (var c in go.components)
                {
                    if (c is T t) list.Add(t);
                }
            }
            return list;
        }
        #endregion

        #region Frame
        /// <summary>Input edges, Start, Update, Invokes, coroutines, animator clocks, end of frame, destroys.</summary>
        internal static void Frame()
        {
            Time.Advance();
            Input.NextFrame();
            var behaviours = ActiveComponents<MonoBehaviour>();
            foreach (var mb in behaviours)
            {
                if (mb.started || !mb.IsActiveAndEnabled) continue;
                mb.started = true;
                Send(mb, "Start");
            }
            foreach (var mb in behaviours)
            {
                if (mb.started && mb.IsActiveAndEnabled) Send(mb, "Update");
            }
            RunInvokes();
            foreach (var c in coroutines.ToArray())
            {
                if (!c.done && !c.end_of_frame && Time.frameCount > c.wait_frame && Time.time_d >= c.wait_until - Epsilon) Step(c);
            }
            foreach (var animator in ActiveComponents<Animator>())
            {
                if (animator.IsActiveAndEnabled) animator.Tick();
            }
            foreach (var c in coroutines.ToArray())
            {
                if (!c.done && c.end_of_frame) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            FlushDestroys();
        }

        static void RunInvokes()
        {
            foreach (var call in invokes.ToArray())
            {
                if (call.due > Time.time_d + Epsilon || !invokes.Remove(call) || call.owner == null) continue;
                var m = FindMethod(call.owner.GetType(), call.name);
                if (m == null) Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.name + " couldn't be called.");
                else Call(call.owner, m);
            }
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Resumes the coroutine and reads what it waits for next; a nested routine counts as null.</summary>
        static void Step(Coroutine c)
        {
            bool running;
            try
            {
                running = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                running = false;
            }
            if (!running)
            {
                c.done = true;
                return;
            }
            object current = c.routine.Current;
            c.wait_frame = Time.frameCount;
            // Only WaitForSeconds and WaitForEndOfFrame are told apart here. Any other yielded
            // value, a Coroutine included, resumes on the next frame, unlike Unity, which waits
            // for that coroutine to finish.
            c.wait_until = current is WaitForSeconds w ? Time.time_d + w.seconds : -1;
            c.end_of_frame = current is WaitForEndOfFrame;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner)) c.done = true;
            }
        }
        #endregion

        #region Destroy
        internal static void Destroy(Object obj)
        {
            if (obj != null && !pending_destroy.Contains(obj)) pending_destroy.Add(obj);
        }

        static void FlushDestroys()
        {
            while (pending_destroy.Count > 0)
            {
                var batch = pending_destroy.ToArray();
                pending_destroy.Clear();
                foreach (var obj in batch) DestroyNow(obj);
            }
        }

        /// <summary>OnDisable, then OnDestroy for what had woken; the object leaves the scene and equals null.</summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                var parent = go.transform.parent_ref;
                if (ReferenceEquals(parent, null)) roots.Remove(go);
                else parent.children.Remove(go.transform);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.game_object.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                TurnOff(b);
                if (b.awoken) Send(b, "OnDestroy");
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
            }
            c.destroyed = true;
        }

        /// <summary>Destroys every object at once and forgets pending work.</summary>
        internal static void Clear()
        {
            pending_destroy.Clear();
            for (int guard = 0; roots.Count > 0 && guard < 100; guard++)
            {
                foreach (var root in roots.ToArray()) DestroyNow(root);
                FlushDestroys();
            }
            roots.Clear();
            coroutines.Clear();
            invokes.Clear();
            pending_destroy.Clear();
        }
        #endregion

        #region Instantiate
        /// <summary>
        /// Copies the object tree (names, active flags, tags, components), then the public and [SerializeField]
        /// fields of every component, with references into the copied tree remapped to the copies. The clone's
        /// root is a root named "name(Clone)"; it wakes when active.
        /// </summary>
        internal static Object Instantiate(Object original)
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            // Any other Object, such as a Sprite or AudioClip, throws here, unlike Unity, which
            // can clone any Object.
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or component.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(source, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            clone.name = source.name + "(Clone)";
            clone.transform.local_position = source.transform.position;
            clone.transform.local_angle = source.transform.WorldAngle;
            roots.Add(clone);
            if (clone.activeInHierarchy) Activate(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true) { active_self = source.active_self, tag = source.tag };
            map[source] = go;
            foreach (var c in source.components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            go.transform.parent_ref = parent;
            if (!ReferenceEquals(parent, null)) parent.children.Add(go.transform);
            foreach (var child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(flags))
                {
                    if (IsSerialized(f) && TryClone(f.GetValue(source), f.FieldType, map, out object copy)) f.SetValue(target, copy);
                }
            }
        }

        /// <summary>The copy of a serialized value; false for what Unity does not serialize (delegates, plain classes).</summary>
        static bool TryClone(object value, Type declared, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (typeof(Delegate).IsAssignableFrom(declared)) return false;
            if (value == null || value is string) return true;
            if (value is Object o)
            {
                if (map.TryGetValue(o, out var mapped)) copy = mapped;
                return true;
            }
            if (value is UnityEventBase e)
            {
                copy = e.CloneRemapped(map);
                return true;
            }
            var type = value.GetType();
            if (value is Array array)
            {
                var element = type.GetElementType();
                var a = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (TryClone(array.GetValue(i), element, map, out object item)) a.SetValue(item, i);
                }
                copy = a;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var element = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    list.Add(TryClone(item, element, map, out object c) ? c : null);
                }
                copy = list;
                return true;
            }
            bool serializable = type.IsDefined(typeof(SerializableAttribute), false);
            if (type.IsValueType)
            {
                if (serializable) CopyFields(value, value, map); // value is already a boxed copy
                return true;
            }
            if (!serializable) return false;
            copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return true;
        }
        #endregion
    }
}
