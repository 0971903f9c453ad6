// Stand-in for the Unity engine: the frame loop, coroutines, time and input. PlayerLoop.Step,
// PlayerLoop.Reset and Input.SetPointer are the stand-in's own calls for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float time;
        }

        internal static readonly List<Routine> coroutines = new List<Routine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        // Native messages (UnitySendMessage): object name, method name, message.
        internal static readonly Queue<string[]> messages = new Queue<string[]>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool inFrame;

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // Empties the scene, so that a fresh one can be built.
        public static void Reset()
        {
            foreach (var go in GameObject.scene.ToArray())
            {
                Object.DestroyImmediate(go);
            }
            coroutines.Clear();
            destroyQueue.Clear();
            messages.Clear();
            Time.frameCount = 0;
            Input.SetPointer(Vector3.zero, false);
            Input.EndFrame();
        }

        static void Frame()
        {
            inFrame = true;
            while (messages.Count > 0)
            {
                var message = messages.Dequeue();
                var receiver = GameObject.Find(message[0]);
                foreach (var component in receiver?.components.OfType<MonoBehaviour>().ToArray() ?? new MonoBehaviour[0])
                {
                    Call(component, message[1], message[2]);
                }
            }
            var behaviours = GameObject.scene.SelectMany(go => go.components).OfType<MonoBehaviour>().ToArray();
            foreach (var behaviour in behaviours.Where(b => !b.started && Live(b)))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.started && Live(b)))
            {
                // This stub runs FixedUpdate exactly once per Frame and moves each Rigidbody once
                // by fixedDeltaTime. Unity instead runs the fixed step zero or more times per
                // frame to keep pace with elapsed time.
                Call(behaviour, "FixedUpdate");
            }
            foreach (var body in GameObject.scene.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Rigidbody>()).Where(b => b != null).ToArray())
            {
                body.position += body.velocity * Time.fixedDeltaTime;
            }
            foreach (var behaviour in behaviours.Where(b => b.started && Live(b)))
            {
                Call(behaviour, "Update");
            }
            foreach (var routine in coroutines.ToArray())
            {
                if (!coroutines.Contains(routine) || Time.frameCount < routine.frame || Time.time < routine.time - 1e-4f)
                {
                    continue;
                }
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy || !Advance(routine))
                {
                    coroutines.Remove(routine);
                }
            }
            foreach (var obj in destroyQueue.ToArray())
            {
                Object.DestroyImmediate(obj);
            }
            destroyQueue.Clear();
            Time.frameCount++;
            Input.EndFrame();
            inFrame = false;
        }

        static bool Live(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed;

        // Runs to the first yield at once.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
            {
                coroutines.Add(routine);
            }
        }

        static bool Advance(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            // A yield goes on next frame, or once the WaitForSeconds has passed.
            routine.frame = Time.frameCount + (inFrame ? 1 : 0);
            routine.time = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        // Calls the script's method of that name, public or not, declared on its class or a base;
        // an exception it throws is logged.
        internal static void Call(MonoBehaviour target, string name, params object[] args)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = target.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
                }
                methods[key] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Goes on with the frame's coroutines, after Update.
    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        /// <summary>
        /// This stub fixes deltaTime at 1/60 s and derives time from frameCount / 60, so both
        /// follow frames, whereas Unity measures them from the clock.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; internal set; }
        public static float time => (float)(frameCount / 60.0);
    }

    public static class Input
    {
        static bool held, wasHeld;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// This stub ignores the button argument, so every button reports the one pointer state,
        /// while Unity tracks each mouse button on its own.
        /// </summary>
        public static bool GetMouseButton(int button) => held;

        public static bool GetMouseButtonDown(int button) => held && !wasHeld;

        public static bool GetMouseButtonUp(int button) => !held && wasHeld;

        // Host call: the pointer's screen position and whether it is pressed.
        public static void SetPointer(Vector3 position, bool pressed)
        {
            mousePosition = position;
            held = pressed;
        }

        internal static void EndFrame() => wasHeld = held;
    }
}
