// Stand-in for Unity's MonoBehaviour, Coroutine, YieldInstruction and WaitForSeconds (UnityEngine), written for this project: not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Script messages such as Awake, OnEnable and OnDestroy are looked up by reflection, once per
    /// script type and name, and are driven from PlayerLoop through UpdateState, Teardown and Call.
    /// Coroutines advance in Coroutine.ResumeAll, which PlayerLoop runs after Update. Unity finds
    /// these messages without reflection over the script's methods; here the search stops at
    /// MonoBehaviour, so a method declared on MonoBehaviour or above is never found.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        // Live scripts in creation order; PlayerLoop walks it.
        internal static List<MonoBehaviour> all = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool enabledCalled;
        internal bool started;

        /// <summary>
        /// Unity's MonoBehaviour also has StopCoroutine, StopAllCoroutines and a string overload of
        /// StartCoroutine. Here only this overload exists, and a coroutine is stopped from outside
        /// only when its object goes inactive or is torn down.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (destroyed || !gameObject.activeInHierarchy)
            {
                Console.Out.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return new Coroutine(this, routine);
        }

        // Awake the first time the object is active, then OnEnable/OnDisable as active+enabled
        // changes; coroutines stop when the object is no longer active.
        internal void UpdateState()
        {
            if (destroyed)
            {
                return;
            }
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Call("Awake");
                if (destroyed)
                {
                    return;
                }
                active = gameObject.activeInHierarchy;
            }
            if (active && m_Enabled && !enabledCalled)
            {
                enabledCalled = true;
                Call("OnEnable");
            }
            else if ((!active || !m_Enabled) && enabledCalled)
            {
                enabledCalled = false;
                Call("OnDisable");
            }
            if (!active)
            {
                Coroutine.StopAll(this);
            }
        }

        internal void Disable()
        {
            Coroutine.StopAll(this);
            if (enabledCalled)
            {
                enabledCalled = false;
                Call("OnDisable");
            }
        }

        // OnDisable if it was enabled, then OnDestroy if it was ever awoken.
        internal void Teardown()
        {
            Disable();
            if (awoken)
            {
                awoken = false;
                Call("OnDestroy");
            }
        }

        // Calls the parameterless method of that name (any access, inherited too), if any.
        internal object Call(string method)
        {
            Type type = GetType();
            if (!messages.TryGetValue((type, method), out MethodInfo info))
            {
                info = null;
                for (Type t = type; t != typeof(MonoBehaviour) && info == null; t = t.BaseType)
                {
                    info = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        m => m.Name == method && m.GetParameters().Length == 0);
                }
                messages[(type, method)] = info;
            }
            return info == null ? null : CallMethod(info, null);
        }

        // SendMessage: a method of that name taking nothing, or taking the value.
        internal bool Receive(string method, object value)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != method)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = m.GetParameters();
                    if (parameters.Length == 0)
                    {
                        CallMethod(m, null);
                        return true;
                    }
                    Type p = parameters[0].ParameterType;
                    if (parameters.Length == 1 && (value == null ? !p.IsValueType : p.IsInstanceOfType(value)))
                    {
                        CallMethod(m, new object[] { value });
                        return true;
                    }
                }
            }
            return false;
        }

        // A script's exception is printed, as Unity's console does, and the game goes on.
        object CallMethod(MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                PlayerLoop.Report(e);
                return null;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // A running IEnumerator: nested IEnumerators run inside it; it resumes after Update in a later
    // frame (null), once game time reaches the wait (WaitForSeconds, give or take float rounding),
    // or once a yielded Coroutine has finished.
    public sealed class Coroutine : YieldInstruction
    {
        internal static List<Coroutine> running = new List<Coroutine>();

        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        bool done;
        int yieldFrame;
        float resumeAt;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            running.Add(this);
            Advance();
        }

        void Advance()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    PlayerLoop.Report(e);
                    break;
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                yieldFrame = Time.frameCount;
                waitFor = yielded as Coroutine;
                resumeAt = yielded is WaitForSeconds wait ? Time.time + wait.seconds : float.NegativeInfinity;
                return;
            }
            done = true;
            // Coroutines waiting on this one go on at once.
            foreach (Coroutine waiter in running.ToArray())
            {
                if (ReferenceEquals(waiter.waitFor, this) && !waiter.done && waiter.yieldFrame < Time.frameCount)
                {
                    waiter.waitFor = null;
                    waiter.Advance();
                }
            }
        }

        internal static void ResumeAll()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || c.yieldFrame >= Time.frameCount || (c.waitFor != null && !c.waitFor.done) || Time.time < c.resumeAt - PlayerLoop.Step * 0.01f)
                {
                    continue;
                }
                c.Advance();
            }
            running.RemoveAll(c => c.done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running)
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    c.done = true;
                }
            }
        }
    }
}
