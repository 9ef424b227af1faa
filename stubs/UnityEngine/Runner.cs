// Stand-in for Unity's Time, Input, KeyCode and Screen, plus the stand-in's own runner UnityStub: only what the game, the host and the tests call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The stand-in's own runner: frames, pointer and keys for the host and the tests.</summary>
    public static class UnityStub
    {
        /// <summary>Runs one frame (1/60 s of unscaled time).</summary>
        public static void Frame() { Scene.Frame(); }

        /// <summary>Runs frames for that much unscaled time, at least one.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds * 60 - 1e-3));
            for (int i = 0; i < frames; i++) Scene.Frame();
        }

        /// <summary>Moves the pointer to the screen pixel and presses; the edge shows in the next frame.</summary>
        public static void PointerDown(float x, float y)
        {
            PointerMove(x, y);
            Input.pending_buttons.Enqueue(true);
        }

        public static void PointerMove(float x, float y) { Input.pointer = new Vector3(x, y, 0); }

        /// <summary>Releases; the edge shows in the next frame (after a pending press's frame).</summary>
        public static void PointerUp() { Input.pending_buttons.Enqueue(false); }

        /// <summary>GetKeyDown(key) is true during the next frame only.</summary>
        public static void PressKey(KeyCode key) { Input.pending_keys.Add(key); }

        /// <summary>Destroys every object at once; resets time, input, Time.timeScale and the current EventSystem. PlayerPrefs stay.</summary>
        public static void Reset()
        {
            Scene.Clear();
            Time.Reset();
            Input.Reset();
            EventSystems.EventSystem.current = null;
        }

        /// <summary>A UI rect on screen as the pointer sees it: centre and size in screen pixels.</summary>
        public static bool ScreenRect(RectTransform rt, out Vector2 centre, out Vector2 size) { return EventSystems.EventSystem.ScreenRect(rt, out centre, out size); }

        /// <summary>The scene's root objects in order.</summary>
        public static IEnumerable<GameObject> Roots() { return Scene.roots.ToArray(); }
    }

    public static class Time
    {
        const double FrameSeconds = 1.0 / 60.0;
        internal static double time_d;
        internal static double unscaled_d;

        /// <summary>1/60 × timeScale, fixed at the start of the frame.</summary>
        public static float deltaTime { get; private set; } = (float)FrameSeconds;
        public static float unscaledDeltaTime { get; private set; } = (float)FrameSeconds;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        /// <summary>Scaled time since the start.</summary>
        public static float time { get { return (float)time_d; } }

        /// <summary>Unscaled simulated time since the start.</summary>
        public static float realtimeSinceStartup { get { return (float)unscaled_d; } }

        internal static void Advance()
        {
            frameCount++;
            unscaled_d += FrameSeconds;
            time_d += FrameSeconds * timeScale;
            deltaTime = (float)(FrameSeconds * timeScale);
            unscaledDeltaTime = (float)FrameSeconds;
        }

        internal static void Reset()
        {
            time_d = unscaled_d = 0;
            frameCount = 0;
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = (float)FrameSeconds;
        }
    }

    public enum KeyCode
    {
        A = 97,
        K = 107,
    }

    /// <summary>One mouse/touch pointer (button 0) in screen pixels, and key presses, set by UnityStub.</summary>
    public static class Input
    {
        internal static Vector3 pointer;
        internal static readonly Queue<bool> pending_buttons = new Queue<bool>();
        internal static HashSet<KeyCode> pending_keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keys_down = new HashSet<KeyCode>();
        static bool held, down, up;

        public static Vector3 mousePosition { get { return pointer; } }

        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys_down.Contains(key); }

        /// <summary>Takes at most one pending press or release, so each edge lasts exactly one frame.</summary>
        internal static void NextFrame()
        {
            down = up = false;
            if (pending_buttons.Count > 0)
            {
                bool press = pending_buttons.Dequeue();
                if (press != held)
                {
                    held = press;
                    down = press;
                    up = !press;
                }
            }
            keys_down = pending_keys;
            pending_keys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            pointer = Vector3.zero;
            pending_buttons.Clear();
            pending_keys.Clear();
            keys_down.Clear();
            held = down = up = false;
        }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }
}
