// Stand-in for Unity's Object, GameObject, Component and the inspector attributes: only what the game, the host and the tests call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string object_name;
        internal bool destroyed;

        public virtual string name { get { return object_name; } set { object_name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a)) return IsNull(b);
            return !IsNull(b) && ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// The type's short name is used here, unlike Unity, which prints the namespace-qualified
        /// name, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Deep-copies the object tree of a GameObject or component (see Scene.Instantiate).</summary>
        public static Object Instantiate(Object original) { return Scene.Instantiate(original); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Scene.Instantiate(original); }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) { Scene.Destroy(obj); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active_self = true;
        internal Transform transform_ref;

        /// <summary>
        /// Any string is stored here, unlike Unity, whose tag setter raises an error for a tag not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>A new active root object; a RectTransform in the list makes its transform a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Attach(rect ? new RectTransform() : new Transform());
            Scene.roots.Add(this);
            foreach (var t in components)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
            }
        }

        /// <summary>A bare object outside the scene, for Instantiate.</summary>
        internal GameObject(string name, bool bare)
        {
            this.name = name;
        }

        internal void Attach(Component c)
        {
            c.game_object = this;
            components.Add(c);
            if (c is Transform t) transform_ref = t;
        }

        public Transform transform { get { return transform_ref; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active_self; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active_self) return false;
                var p = transform_ref.parent_ref;
                return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active_self == value) return;
            bool was = activeInHierarchy;
            active_self = value;
            Scene.ActivationChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        /// <summary>Awake and OnEnable run at once when the object is active in the hierarchy.</summary>
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (FindComponent(req.required) == null) AddComponent(req.required);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform_ref is RectTransform)) ReplaceTransform();
                return transform_ref;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b && activeInHierarchy) Scene.Wake(b);
            return c;
        }

        Component FindComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        void ReplaceTransform()
        {
            var old = transform_ref;
            var rt = new RectTransform();
            rt.game_object = this;
            rt.local_position = old.local_position;
            rt.local_angle = old.local_angle;
            rt.local_scale = old.local_scale;
            rt.parent_ref = old.parent_ref;
            rt.children.AddRange(old.children);
            foreach (var child in rt.children) child.parent_ref = rt;
            if (!ReferenceEquals(old.parent_ref, null))
            {
                var siblings = old.parent_ref.children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            components[components.IndexOf(old)] = rt;
            transform_ref = rt;
            old.destroyed = true;
        }

        /// <summary>Calls the method on every MonoBehaviour of an active object; an error when none has it.</summary>
        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = Scene.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                Scene.Call(c, m);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>The first active object of that name, in scene order.</summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Scene.ActiveObjects())
            {
                // The whole name is compared here, so "a/b" matches only an object named exactly
                // that, unlike Unity, which reads slashes as a path through the hierarchy.
                if (go.name == name) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject game_object;

        public GameObject gameObject { get { return game_object; } }
        public Transform transform { get { return game_object.transform; } }

        public override string name { get { return game_object.name; } set { game_object.name = value; } }

        public T GetComponent<T>() { return game_object.GetComponent<T>(); }
        public void SendMessage(string methodName) { game_object.SendMessage(methodName); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>AddComponent adds the required component first when it is missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type required;

        public RequireComponent(Type requiredComponent) { required = requiredComponent; }
    }
}
