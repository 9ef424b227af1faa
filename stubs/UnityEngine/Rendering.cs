// Stand-in for Unity's Camera, Canvas, CanvasGroup, renderers, particles, Sprite and Gizmos: only what the game, the host and the tests call.
// Nothing is drawn: these keep the fields the code sets.
namespace UnityEngine
{
    /// <summary>Orthographic, on a 1280 × 720 screen with its origin bottom left.</summary>
    public sealed class Camera : Behaviour
    {
        /// <summary>Stored only: the stand-in's cameras are always orthographic.</summary>
        public bool orthographic = true;
        public float orthographicSize = 5f;

        static Camera main_cache;
        static int main_cache_frame = -1;

        /// <summary>The first enabled camera on an active object tagged "MainCamera" (looked up once a frame while it stays valid).</summary>
        public static Camera main
        {
            get
            {
                if (main_cache_frame == Time.frameCount && main_cache != null && main_cache.IsActiveAndEnabled && main_cache.gameObject.tag == "MainCamera") return main_cache;
                main_cache = null;
                main_cache_frame = Time.frameCount;
                foreach (var go in Scene.ActiveObjects())
                {
                    if (go.tag != "MainCamera") continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return main_cache = cam;
                }
                return null;
            }
        }

        /// <summary>Screen pixels per world unit.</summary>
        internal float PixelsPerUnit { get { return 360f / orthographicSize; } }

        /// <summary>screen = (world - camera.xy) × (360 / orthographicSize) + (640, 360); z is the depth from the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var cam = transform.position;
            return new Vector3((position.x - cam.x) * PixelsPerUnit + 640f, (position.y - cam.y) * PixelsPerUnit + 360f, position.z - cam.z);
        }

        /// <summary>The inverse of WorldToScreenPoint; the screen point's z is the depth from the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var cam = transform.position;
            return new Vector3((position.x - 640f) / PixelsPerUnit + cam.x, (position.y - 360f) / PixelsPerUnit + cam.y, position.z + cam.z);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size;
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float widthMultiplier = 1f;

        public void Clear()
        {
        }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] float start_size = 1f;

        /// <summary>Obsolete in Unity, still used by the game.</summary>
        public float startSize { get { return start_size; } set { start_size = value; } }

        /// <summary>A looping system (Unity's default) never dies.</summary>
        public bool IsAlive(bool withChildren) { return true; }
    }

    public sealed class Sprite : Object
    {
        readonly Vector2 sprite_size;

        /// <summary>The stand-in's own constructor: a blank sprite of that size in pixels.</summary>
        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            sprite_size = size;
        }

        public Rect rect { get { return new Rect(0, 0, sprite_size.x, sprite_size.y); } }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
