// Stand-in for the Unity engine's scene and game loop (UnityEngine): GameObjects with components,
// Awake/Start/Update, coroutines on a game clock that moves only when the host runs frames, and the
// screen as text lines on Engine.Output. It is not Unity; it does only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the stand-in: the scene's lists, the clock and the screen.</summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        public static TextWriter Output = Console.Out;
        public static double Now => _frame * (double)Step;

        private static long _frame;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> Awoken = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> Started = new HashSet<MonoBehaviour>();
        private static readonly List<Routine> Routines = new List<Routine>();

        private class Routine
        {
            public IEnumerator Body;
            public long WakeFrame;
            public double WakeTime;
        }

        /// <summary>Empties the scene and sets the clock back to 0.</summary>
        public static void Reset()
        {
            _frame = 0;
            Objects.Clear();
            Behaviours.Clear();
            Awoken.Clear();
            Started.Clear();
            Routines.Clear();
        }

        /// <summary>Prints one screen line, prefixed with the game time.</summary>
        public static void Print(string line)
        {
            Output.WriteLine($"[{Now:0.00}] {line}");
        }

        /// <summary>Runs a script's code; an exception is printed as Unity's console does and the game goes on.</summary>
        public static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Print($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");
                return false;
            }
        }

        public static void Run(double seconds)
        {
            long frames = (long)Math.Round(seconds / Step);
            for (long i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            _frame++;
            // Every frame moves the clock on by the fixed Step of 0.02 s, so Time.deltaTime never
            // varies, while in Unity it is the measured length of the last frame.
            Time.deltaTime = Step;
            var live = Behaviours.Where(b => b.gameObject.activeInHierarchy).ToList();
            // Awake runs here, on the first frame its object is active, not inside AddComponent as
            // Unity does for an active object. There is no enabled flag either, so every behaviour
            // on an active object gets its Update.
            foreach (var b in live.Where(b => Awoken.Add(b)))
            {
                Guard(() => Call(b, "Awake"));
            }
            foreach (var b in live.Where(b => Started.Add(b)))
            {
                Guard(() => Call(b, "Start"));
            }
            foreach (var b in live)
            {
                Guard(() => Call(b, "Update"));
            }
            foreach (var r in Routines.ToList())
            {
                if (r.WakeFrame <= _frame && r.WakeTime <= Now + 1e-6)
                {
                    Resume(r);
                }
            }
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            Behaviours.Add(behaviour);
        }

        internal static void StartRoutine(IEnumerator body)
        {
            // A routine belongs to no object here, so it keeps running after its object is hidden,
            // whereas Unity stops a behaviour's coroutines when its object is deactivated.
            var routine = new Routine { Body = body };
            Routines.Add(routine);
            Resume(routine);
        }

        private static void Resume(Routine r)
        {
            bool more = false;
            if (!Guard(() => more = r.Body.MoveNext()) || !more)
            {
                Routines.Remove(r);
                return;
            }
            r.WakeFrame = _frame + 1;
            r.WakeTime = r.Body.Current is WaitForSeconds wait ? Now + wait.Seconds : 0;
        }

        private static void Call(MonoBehaviour b, string name)
        {
            b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, Type.EmptyTypes, null)?.Invoke(b, null);
        }
    }

    public class GameObject
    {
        public readonly string name;
        public readonly Transform transform;
        private readonly List<Component> _components = new List<Component>();
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeSelf => _active;

        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable runs here, unlike Unity; a change of state only prints a screen
        /// line.
        /// </summary>
        public void SetActive(bool value)
        {
            if (_active != value)
            {
                _active = value;
                Engine.Print($"{name}: {(value ? "shown" : "hidden")}");
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            _components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Finds an active object by name, or by a path from a root such as "Managers/GameManager".</summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            GameObject found = Engine.Objects.FirstOrDefault(o => o.name == names[0] && o.activeInHierarchy
                && (names.Length == 1 || o.transform.parent == null));
            for (int i = 1; i < names.Length && found != null; i++)
            {
                GameObject parent = found;
                found = Engine.Objects.FirstOrDefault(o => o.name == names[i] && o.activeInHierarchy && o.transform.parent == parent.transform);
            }
            return found;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        /// <summary>An int from min up to max, max excluded; min when max is not above it.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : _random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print($"Log: {message}");
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Animator : Component
    {
        /// <summary>
        /// Only prints the trigger's name as a screen line; no animation state changes.
        /// </summary>
        public void SetTrigger(string name)
        {
            Engine.Print($"{gameObject.name}: {name}");
        }
    }

    /// <summary>A sound source; each clip stands in as one second long.</summary>
    public class AudioSource : Component
    {
        public const float ClipLength = 1f;
        private double _playedAt = double.NegativeInfinity;

        public bool isPlaying => Engine.Now < _playedAt + ClipLength;

        public void Play()
        {
            _playedAt = Engine.Now;
            Engine.Print($"{gameObject.name}: sound plays");
        }

        public void Stop()
        {
            if (isPlaying)
            {
                _playedAt = double.NegativeInfinity;
                Engine.Print($"{gameObject.name}: sound stops");
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only here so that the scripts' using of this namespace builds; they load no scene.</summary>
    internal static class SceneManager
    {
    }
}
