// Stand-in for the game engine (not available here): coroutines, and the host's side that loads
// the scene's objects, runs frames and moves game time on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Yielded from a coroutine, it resumes once that many seconds of game time have passed.
    /// </summary>
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly double seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine; yielded from another, that one resumes once this one has finished.
    /// </summary>
    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal bool done;
        internal double resumeAt;
        internal Coroutine waitingFor;
    }

    public static class Host
    {
        #region Fields
        public const double FrameTime = 0.05;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static KeyCode? pressed;
        #endregion

        #region Properties
        /// <summary>
        /// Game time in seconds since Reset.
        /// </summary>
        public static double Now { get; private set; }

        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// The on-screen keyboard opened last.
        /// </summary>
        public static TouchScreenKeyboard Keyboard { get; internal set; }

        public static IEnumerable<GameObject> Roots
        {
            get { return Objects.Where(gameObject => gameObject.transform.parent == null).ToList(); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Empties the scene and sets game time back to zero.
        /// </summary>
        public static void Reset()
        {
            Objects.Clear();
            coroutines.Clear();
            pressed = null;
            Now = 0;
            QuitRequested = false;
            Keyboard = null;
        }

        public static GameObject Find(string name)
        {
            return Objects.FirstOrDefault(gameObject => gameObject.name == name);
        }

        /// <summary>
        /// Calls Awake on every component of the scene, then Start, running a Start that returns
        /// IEnumerator as a coroutine.
        /// </summary>
        public static void Load()
        {
            var behaviours = Behaviours(false);
            foreach (var behaviour in behaviours)
            {
                Call(behaviour, "Awake");
            }
            foreach (var behaviour in behaviours)
            {
                var routine = Call(behaviour, "Start") as IEnumerator;
                if (routine != null)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
        }

        /// <summary>
        /// The key is seen by the next frame's Update.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            pressed = key;
        }

        /// <summary>
        /// Types text, if any, into the open keyboard and closes it; false when none is open.
        /// </summary>
        public static bool Type(string text)
        {
            if (Keyboard == null || !Keyboard.active)
            {
                return false;
            }
            Keyboard.text = text ?? Keyboard.text;
            Keyboard.active = false;
            return true;
        }

        /// <summary>
        /// Calls Update on the components of active objects, then resumes the coroutines that are
        /// ready.
        /// </summary>
        public static void Frame()
        {
            Input.down = pressed;
            pressed = null;
            foreach (var behaviour in Behaviours(true))
            {
                Call(behaviour, "Update");
            }
            Input.down = null;
            foreach (var coroutine in coroutines.ToList())
            {
                if ((coroutine.waitingFor == null || coroutine.waitingFor.done) && Now >= coroutine.resumeAt - 1e-9)
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(coroutine => coroutine.done);
        }

        /// <summary>
        /// Moves game time on by seconds, a frame every FrameTime.
        /// </summary>
        public static void Wait(double seconds)
        {
            var end = Now + seconds;
            while (Now < end)
            {
                Now = Math.Min(end, Now + FrameTime);
                Frame();
            }
        }

        internal static Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            Step(coroutine);
            if (!coroutine.done)
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            try
            {
                coroutine.done = !coroutine.routine.MoveNext();
            }
            catch (Exception exception)
            {
                coroutine.done = true;
                Log(exception);
            }
            if (coroutine.done)
            {
                return;
            }
            var current = coroutine.routine.Current;
            var wait = current as WaitForSeconds;
            coroutine.resumeAt = wait == null ? Now : Now + wait.seconds;
            coroutine.waitingFor = current as Coroutine;
        }

        private static List<MonoBehaviour> Behaviours(bool activeOnly)
        {
            return Objects.Where(gameObject => !activeOnly || gameObject.activeInHierarchy)
                          .SelectMany(gameObject => gameObject.GetComponents<MonoBehaviour>())
                          .ToList();
        }

        private static object Call(MonoBehaviour behaviour, string method)
        {
            var info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                                                     null, System.Type.EmptyTypes, null);
            try
            {
                return info == null ? null : info.Invoke(behaviour, null);
            }
            catch (TargetInvocationException exception)
            {
                Log(exception.InnerException);
                return null;
            }
        }

        /// <summary>
        /// An exception in a script is printed, and the program goes on, as on the device.
        /// </summary>
        public static void Log(Exception exception)
        {
            Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message);
        }
        #endregion
    }
}
