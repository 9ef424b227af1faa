// Stand-in for Unity's Animator, AudioSource and AudioClip: only what the game, the host and the tests call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Parameters and speed; its clips are the stand-in's own events set up by the scene: AddEvent calls a method
    /// some animator-clock time after the object turns on, AddLoopEvent calls one again and again while a bool is true.
    /// The clock advances by deltaTime × speed once a frame.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        [Serializable]
        sealed class ClipEvent
        {
            public string method;
            public float time;
        }

        [Serializable]
        sealed class LoopEvent
        {
            public string bool_name;
            public string method;
            public float interval;
        }

        public float speed = 1f;
        [SerializeField] List<ClipEvent> clip_events = new List<ClipEvent>();
        [SerializeField] List<LoopEvent> loop_events = new List<LoopEvent>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        float clock;
        int next_clip_event;
        float[] loop_clocks = new float[0];

        #region Parameters
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        #endregion

        #region Clip events
        /// <summary>The stand-in's own: SendMessage(method) on this object `time` seconds of animator clock after it turns on.</summary>
        public void AddEvent(string method, float time)
        {
            int i = 0;
            while (i < clip_events.Count && clip_events[i].time <= time) i++;
            clip_events.Insert(i, new ClipEvent { method = method, time = time });
        }

        /// <summary>The stand-in's own: SendMessage(method) every `interval` seconds of animator clock while the bool is true.</summary>
        public void AddLoopEvent(string boolName, string method, float interval)
        {
            loop_events.Add(new LoopEvent { bool_name = boolName, method = method, interval = interval });
        }

        void OnEnable()
        {
            clock = 0;
            next_clip_event = 0;
            loop_clocks = new float[loop_events.Count];
        }

        internal void Tick()
        {
            float step = Time.deltaTime * speed;
            clock += step;
            while (next_clip_event < clip_events.Count && clip_events[next_clip_event].time <= clock + 1e-5f)
            {
                var e = clip_events[next_clip_event++];
                gameObject.SendMessage(e.method);
                if (!IsActiveAndEnabled) return;
            }
            if (loop_clocks.Length != loop_events.Count) Array.Resize(ref loop_clocks, loop_events.Count);
            for (int i = 0; i < loop_events.Count; i++)
            {
                var e = loop_events[i];
                if (!GetBool(e.bool_name) || e.interval <= 0)
                {
                    loop_clocks[i] = 0;
                    continue;
                }
                loop_clocks[i] += step;
                while (loop_clocks[i] >= e.interval - 1e-5f && IsActiveAndEnabled)
                {
                    loop_clocks[i] -= e.interval;
                    gameObject.SendMessage(e.method);
                }
            }
        }
        #endregion
    }

    public sealed class AudioClip : Object
    {
        /// <summary>The stand-in's own constructor: a silent clip.</summary>
        public AudioClip(string name) { this.name = name; }
    }

    public sealed class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float time;
        public AudioClip clip;

        /// <summary>The stand-in's own: the last clip played by PlayOneShot.</summary>
        public AudioClip LastPlayed { get; private set; }

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { LastPlayed = clip; }
    }
}
