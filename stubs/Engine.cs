// Stand-in for the Unity engine: the frame loop on a simulated clock, coroutines, input, time,
// screen, application and the error log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int resumeFrame;
        internal float resumeTime;
        internal Coroutine waitFor;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Animation> animations = new List<Animation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> loopMethods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        // The fixed step of the simulated clock, in seconds.
        public const float Step = 1f / 30f;

        // Every error logged since the scene began, and a writer that is told of each as it comes.
        public static readonly List<string> Errors = new List<string>();
        public static Action<string> ErrorWriter;

        public static bool QuitRequested { get; internal set; }

        public static IList<GameObject> Objects { get { return objects; } }

        // Destroys the current scene and sets the clock, input and log back to their start.
        public static void NewScene()
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                foreach (Component c in o.Components)
                    c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            animations.Clear();
            coroutines.Clear();
            Errors.Clear();
            frame = 0;
            QuitRequested = false;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            Camera.main = null;
            Input.Clear();
        }

        internal static void Register(GameObject o)
        {
            objects.Add(o);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b)
                behaviours.Add(b);
            if (c is Animation a)
                animations.Add(a);
            // Unity's Camera.main is the first enabled camera tagged MainCamera; here it is just
            // the first Camera registered since the scene began, with no tag or enabled check.
            if (c is Camera cam && Camera.main == null)
                Camera.main = cam;
        }

        internal static GameObject Find(string name)
        {
            foreach (GameObject o in objects)
            {
                if (o.active && o.name == name)
                    return o;
            }
            return null;
        }

        internal static void LogError(string message)
        {
            Errors.Add(message);
            ErrorWriter?.Invoke(message);
        }

        internal static void LogException(Exception e)
        {
            string where = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0].Trim();
            LogError(e.GetType().Name + ": " + e.Message + " " + where);
        }

        // Runs one frame: Start, Update, coroutines, LateUpdate, then the animation states.
        public static void Frame()
        {
            frame++;
            // Unity measures deltaTime from each real frame; here every frame lasts exactly Step,
            // scaled by timeScale.
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;

            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.started && b.enabled && b.gameObject.active && !b.destroyed)
                {
                    b.started = true;
                    CallLoop(b, "Start");
                }
            }
            foreach (MonoBehaviour b in snapshot)
            {
                if (b.started && b.enabled && b.gameObject.active && !b.destroyed)
                    CallLoop(b, "Update");
            }
            ResumeCoroutines();
            foreach (MonoBehaviour b in snapshot)
            {
                if (b.started && b.enabled && b.gameObject.active && !b.destroyed)
                    CallLoop(b, "LateUpdate");
            }
            // Unity evaluates animations after Update and before LateUpdate; here they advance
            // after LateUpdate, so LateUpdate sees the previous frame's state.
            foreach (Animation a in animations.ToArray())
            {
                if (a.gameObject.active)
                    a.Advance(Time.deltaTime);
            }
            Input.EndFrame();
        }

        // Runs frames for that many seconds of the simulated clock's steps, paused or not.
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Step));
            for (int i = 0; i < frames && !QuitRequested; i++)
                Frame();
        }

        static void CallLoop(MonoBehaviour b, string methodName)
        {
            Type type = b.GetType();
            MethodInfo method;
            if (!loopMethods.TryGetValue((type, methodName), out method))
            {
                method = null;
                foreach (MethodInfo candidate in Messages.Find(type, methodName))
                {
                    if (candidate.GetParameters().Length == 0)
                    {
                        method = candidate;
                        break;
                    }
                }
                loopMethods[(type, methodName)] = method;
            }
            if (method != null)
                Messages.Call(b, method, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = owner };
            Advance(c);
            if (!c.done)
                coroutines.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                LogException(e);
                return;
            }
            object yielded = c.routine.Current;
            c.resumeFrame = frame + 1;
            c.resumeTime = float.NegativeInfinity;
            c.waitFor = null;
            if (yielded is WaitForSeconds wait)
                c.resumeTime = Time.time + wait.seconds;
            else if (yielded is Coroutine other)
                c.waitFor = other;
        }

        static void ResumeCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                    continue;
                if (frame < c.resumeFrame || Time.time < c.resumeTime || (c.waitFor != null && !c.waitFor.done))
                    continue;
                // A coroutine whose object is inactive is dropped when it would resume.
                if (c.owner.destroyed || !c.owner.gameObject.active)
                {
                    c.done = true;
                    continue;
                }
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, unlike Unity, which reports the actual window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static bool showCursor { get; set; } = true;
    }

    public static class Application
    {
        // Where saves go: the folder that GAME_DATA_PATH names, else a folder in the user's data.
        public static string persistentDataPath
        {
            get
            {
                // Unity builds this path from the platform and the company and product names, and
                // reads no environment variable.
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "board-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            // Unity closes the player here and ignores the call in the editor; this stub only sets
            // QuitRequested, which stops Run and the host's loop.
            Engine.QuitRequested = true;
        }
    }

    public enum KeyCode
    {
        None,
        Space,
        Escape,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow,
        A,
        D,
        S,
        W,
        Minus,
        Equals
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly bool[] buttonsHeld = new bool[3];
        static readonly bool[] buttonsPressed = new bool[3];
        static float scroll;

        public static Vector3 mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0f);

        public static bool anyKeyDown
        {
            get { return pressed.Count > 0 || buttonsPressed[0] || buttonsPressed[1] || buttonsPressed[2]; }
        }

        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return buttonsPressed[button]; }
        public static bool GetMouseButton(int button) { return buttonsHeld[button]; }

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Jump": return held.Contains(KeyCode.Space) ? 1f : 0f;
                case "Fire1": return buttonsHeld[0] ? 1f : 0f;
                case "Mouse ScrollWheel": return scroll;
                // Unity throws an ArgumentException for an axis that is not set up and smooths
                // Jump and Fire1; here unknown names give 0 and known ones are only 0 or 1.
                default: return 0f;
            }
        }

        // The host's side: a key or button is down on its first frame and held until released.
        public static void PressKey(KeyCode key)
        {
            if (held.Add(key))
                pressed.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            held.Remove(key);
        }

        public static void PressMouse(int button)
        {
            if (!buttonsHeld[button])
                buttonsPressed[button] = true;
            buttonsHeld[button] = true;
        }

        public static void ReleaseMouse(int button)
        {
            buttonsHeld[button] = false;
        }

        public static void Scroll(float amount)
        {
            scroll = amount;
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            Array.Clear(buttonsPressed, 0, buttonsPressed.Length);
            scroll = 0f;
        }

        internal static void Clear()
        {
            held.Clear();
            Array.Clear(buttonsHeld, 0, buttonsHeld.Length);
            EndFrame();
            mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, unlike Unity, which adds the required component when this class is
        /// added.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
