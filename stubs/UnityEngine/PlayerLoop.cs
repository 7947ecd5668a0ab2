// Stand-in for Unity's player loop (UnityEngine), written for this project: not Unity's code.
using System;
using System.Collections;

namespace UnityEngine
{
    // Runs the game's frames at a fixed step, for the start and the tests.
    public static class PlayerLoop
    {
        public const float Step = 1f / 60f;

        public static bool QuitRequested { get; private set; }

        // One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, then the frame's
        // input is cleared and queued destroys take effect.
        public static void Frame()
        {
            Time.deltaTime = Step;
            Time.time += Step;
            Time.frameCount++;
            Input.BeginFrame();
            foreach (MonoBehaviour behaviour in MonoBehaviour.all.ToArray())
            {
                if (behaviour.enabledCalled && !behaviour.started)
                {
                    behaviour.started = true;
                    if (behaviour.Call("Start") is IEnumerator routine)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }
            Each("FixedUpdate");
            Each("Update");
            Coroutine.ResumeAll();
            Each("LateUpdate");
            Each("OnGUI");
            Input.EndFrame();
            Object.DestroyPending();
        }

        // enabledCalled: live, active in the hierarchy and enabled.
        static void Each(string method)
        {
            foreach (MonoBehaviour behaviour in MonoBehaviour.all.ToArray())
            {
                if (behaviour.enabledCalled && behaviour.started)
                {
                    behaviour.Call(method);
                }
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Step - 0.001f);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        // A fresh, empty scene: every object gone (OnDisable, then OnDestroy, as when a scene
        // unloads), time and input cleared.
        public static void Reset()
        {
            foreach (MonoBehaviour behaviour in MonoBehaviour.all.ToArray())
            {
                if (!behaviour.destroyed)
                {
                    behaviour.Disable();
                }
            }
            foreach (MonoBehaviour behaviour in MonoBehaviour.all.ToArray())
            {
                if (behaviour.awoken && !behaviour.destroyed)
                {
                    behaviour.awoken = false;
                    behaviour.Call("OnDestroy");
                }
            }
            foreach (GameObject go in GameObject.all.ToArray())
            {
                go.Forget();
            }
            GameObject.all.Clear();
            MonoBehaviour.all.Clear();
            Coroutine.running.Clear();
            Object.ClearPending();
            Time.time = 0f;
            Time.frameCount = 0;
            Input.Reset();
            Resources.Reset();
            QuitRequested = false;
        }

        // Application.Quit: OnApplicationQuit on every live script, once.
        internal static void RequestQuit()
        {
            if (QuitRequested)
            {
                return;
            }
            QuitRequested = true;
            foreach (MonoBehaviour behaviour in MonoBehaviour.all.ToArray())
            {
                if (!behaviour.destroyed)
                {
                    behaviour.Call("OnApplicationQuit");
                }
            }
        }

        // As Unity's console: "Type: message", then the stack without the reflection calls.
        internal static void Report(Exception e)
        {
            Console.Out.WriteLine(e.GetType().Name + ": " + e.Message);
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
            {
                if (!line.Contains(" System.Reflection."))
                {
                    Console.Out.WriteLine(line.TrimEnd('\r'));
                }
            }
        }
    }
}
