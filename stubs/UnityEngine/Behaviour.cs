// Stand-in for Unity's Behaviour, MonoBehaviour, Coroutine and the yield instructions: only what the game, the host and the tests call.
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] internal bool enabled_flag = true;
        internal bool awoken;   // Awake has run
        internal bool on;       // OnEnable has run, OnDisable not yet
        internal bool started;  // Start has run

        public bool enabled
        {
            get { return enabled_flag; }
            set
            {
                if (enabled_flag == value) return;
                enabled_flag = value;
                if (value) Scene.Wake(this);
                else Scene.TurnOff(this);
            }
        }

        internal bool IsActiveAndEnabled { get { return enabled_flag && !destroyed && game_object.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        #region Coroutines
        /// <summary>Runs to the first yield at once; an inactive object cannot start one.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scene.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Scene.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Scene.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        /// <summary>Stops the coroutines started by that name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (var c in Scene.coroutines)
            {
                if (ReferenceEquals(c.owner, this) && c.name == methodName) c.done = true;
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Scene.coroutines)
            {
                if (ReferenceEquals(c.owner, this) && c.routine == routine) c.done = true;
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines() { Scene.StopCoroutines(this); }
        #endregion

        #region Invoke
        /// <summary>Calls the method after that much scaled time; the timer runs on while the object is inactive.</summary>
        public void Invoke(string methodName, float time)
        {
            Scene.invokes.Add(new Scene.InvokeCall { owner = this, name = methodName, due = Time.time_d + time });
        }

        public void CancelInvoke() { Scene.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }

        public void CancelInvoke(string methodName)
        {
            Scene.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Scene.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.name == methodName);
        }
        #endregion
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal int wait_frame;        // resume in a later frame than this
        internal double wait_until;     // scaled time of a WaitForSeconds, else -1
        internal bool end_of_frame;     // waiting for WaitForEndOfFrame

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        /// <summary>Waits on scaled time.</summary>
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}
