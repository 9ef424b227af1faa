// Stand-in for Unity's Transform, RectTransform and RectTransformUtility: only what the game, the host and the tests call.
// Transforms are 2D: a position, a rotation about z (degrees) and a scale, each relative to the parent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField] internal Vector3 local_position;
        [SerializeField] internal float local_angle;
        [SerializeField] internal Vector3 local_scale = Vector3.one;
        internal Transform parent_ref;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        #region Maths
        static Vector3 Rotate2D(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180.0;
            double c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }

        internal float WorldAngle
        {
            get { return (ReferenceEquals(parent_ref, null) ? 0 : parent_ref.WorldAngle) + local_angle; }
        }

        float ParentAngle { get { return ReferenceEquals(parent_ref, null) ? 0 : parent_ref.WorldAngle; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = local_position + Rotate2D(Mul(local_scale, point), local_angle);
            return ReferenceEquals(parent_ref, null) ? p : parent_ref.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = ReferenceEquals(parent_ref, null) ? point : parent_ref.InverseTransformPoint(point);
            return Div(Rotate2D(p - local_position, -local_angle), local_scale);
        }
        #endregion

        #region Position, rotation, scale
        public Vector3 localPosition { get { return local_position; } set { local_position = value; } }

        public Vector3 position
        {
            get { return ReferenceEquals(parent_ref, null) ? local_position : parent_ref.TransformPoint(local_position); }
            set { local_position = ReferenceEquals(parent_ref, null) ? value : parent_ref.InverseTransformPoint(value); }
        }

        /// <summary>Only z is used; it reads back in [0, 360).</summary>
        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat360(WorldAngle)); }
            set { local_angle = value.z - ParentAngle; }
        }

        public Vector3 localEulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat360(local_angle)); }
            set { local_angle = value.z; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, WorldAngle); }
            set { eulerAngles = value.eulerAngles; }
        }

        public Vector3 localScale { get { return local_scale; } set { local_scale = value; } }

        public Vector3 lossyScale
        {
            get { return ReferenceEquals(parent_ref, null) ? local_scale : Mul(parent_ref.lossyScale, local_scale); }
        }

        /// <summary>Moves along the object's own rotated axes (scale does not apply).</summary>
        public void Translate(Vector3 translation) { position += Rotate2D(translation, WorldAngle); }

        /// <summary>
        /// Unity rotates about all three axes, but this stub ignores x and y and adds only z to the
        /// local angle.
        /// </summary>
        public void Rotate(Vector3 eulers) { local_angle += eulers.z; }

        /// <summary>
        /// As with the vector overload, xAngle and yAngle are ignored here, while Unity applies
        /// them.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) { local_angle += zAngle; }

        /// <summary>
        /// Turns the forward (z) axis to the point. With world up kept, such a rotation has no roll
        /// about z, so in this 2D stand-in the object ends with a z rotation of 0.
        /// </summary>
        public void LookAt(Vector3 worldPosition) { eulerAngles = Vector3.zero; }
        #endregion

        #region Hierarchy
        public Transform parent { get { return parent_ref; } set { SetParent(value, true); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == null) p = null; // a destroyed parent counts as none
            if (ReferenceEquals(p, parent_ref)) return;
            bool was = gameObject.activeInHierarchy;
            var world_position = position;
            float world_angle = WorldAngle;
            var world_scale = lossyScale;
            if (ReferenceEquals(parent_ref, null)) Scene.roots.Remove(gameObject);
            else parent_ref.children.Remove(this);
            parent_ref = p;
            if (ReferenceEquals(p, null)) Scene.roots.Add(gameObject);
            else p.children.Add(this);
            if (worldPositionStays)
            {
                position = world_position;
                local_angle = world_angle - ParentAngle;
                local_scale = ReferenceEquals(p, null) ? world_scale : Div(world_scale, p.lossyScale);
            }
            Scene.ActivationChanged(gameObject, was);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public int GetSiblingIndex()
        {
            return ReferenceEquals(parent_ref, null) ? Scene.roots.IndexOf(gameObject) : parent_ref.children.IndexOf(this);
        }

        public void SetAsLastSibling()
        {
            if (ReferenceEquals(parent_ref, null))
            {
                Scene.roots.Remove(gameObject);
                Scene.roots.Add(gameObject);
            }
            else
            {
                parent_ref.children.Remove(this);
                parent_ref.children.Add(this);
            }
        }

        /// <summary>A direct child by name, inactive ones too; "a/b" walks down.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var child in current.children)
                {
                    if (child.name == part) { next = child; break; }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }
        #endregion
    }

    /// <summary>The transform of a UI object: the anchored position is the local position and sizeDelta its size around the centre.</summary>
    public class RectTransform : Transform
    {
        [SerializeField] internal Vector2 size_delta = new Vector2(100, 100);
        [SerializeField] internal Vector2 anchor_min = new Vector2(0.5f, 0.5f);
        [SerializeField] internal Vector2 anchor_max = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get { return local_position; }
            set { local_position = new Vector3(value.x, value.y, local_position.z); }
        }

        public Vector3 anchoredPosition3D { get { return local_position; } set { local_position = value; } }

        public Vector2 sizeDelta { get { return size_delta; } set { size_delta = value; } }

        /// <summary>Stored only.</summary>
        public Vector2 anchorMin { get { return anchor_min; } set { anchor_min = value; } }

        /// <summary>Stored only.</summary>
        public Vector2 anchorMax { get { return anchor_max; } set { anchor_max = value; } }

        public Rect rect { get { return new Rect(-size_delta.x / 2, -size_delta.y / 2, size_delta.x, size_delta.y); } }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point seen through the camera (screen pixels as world units when it is null), in the rect's local space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
            world.z = rect.position.z;
            localPoint = rect.InverseTransformPoint(world);
            // This stub always returns true; Unity returns false when the camera ray cannot meet
            // the rect's plane.
            return true;
        }
    }
}
