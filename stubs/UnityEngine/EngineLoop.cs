// Plain stand-in for the Unity engine's members the game calls: the frame loop and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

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

public sealed class Coroutine : YieldInstruction
{
    internal readonly Stack<IEnumerator> stack = new();
    internal MonoBehaviour owner;
    internal bool done;
    private object wait;
    private float until;
    private int lastFrame = -1;

    internal bool Step()
    {
        if (this.done || this.lastFrame == Time.frameCount || !this.Ready())
            return this.done;
        this.lastFrame = Time.frameCount;
        this.wait = null;
        while (this.stack.Count > 0 && !this.done)
        {
            IEnumerator e = this.stack.Peek();
            bool more;
            try
            {
                more = e.MoveNext();
            }
            catch (Exception ex)
            {
                EngineLoop.Report(ex);
                break;
            }
            if (!more)
                this.stack.Pop();
            else if (e.Current is IEnumerator sub)
                this.stack.Push(sub);
            else
            {
                this.wait = e.Current;
                this.until = e.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
                return false;
            }
        }
        return this.done = true;
    }

    /// <summary>
    /// Only WaitForSeconds, WWW and Coroutine are waited on; any other yielded value, null
    /// included, resumes at the next frame's step, unlike Unity, where for example
    /// WaitForEndOfFrame resumes later in the same frame.
    /// </summary>
    private bool Ready() => this.wait switch
    {
        WaitForSeconds => Time.time >= this.until,
        WWW w => w.isDone,
        Coroutine c => c.Step(),
        _ => true,
    };
}

public static class EngineLoop
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<MonoBehaviour> behaviours = new();
    internal static readonly List<Coroutine> running = new();
    internal static readonly List<(float due, Object obj)> delayed = new List<(float, Object)>();
    internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    private static readonly Dictionary<(Type, string), MethodInfo> methods = new();

    public static float FrameTime = 1f / 30f;
    public static bool QuitRequested;
    public static readonly List<Exception> Errors = new();

    /// <summary>
    /// Each frame runs in a fixed order: delayed destroys, then Start for live behaviours not yet
    /// started (repeated while those Starts add more), then Update, coroutines, particle ticks,
    /// LateUpdate and OnGUI. Unlike Unity, time advances by exactly FrameTime, FixedUpdate is never
    /// called, and OnGUI runs once per frame rather than once per GUI event.
    /// </summary>
    public static void Step()
    {
        Time.frameCount++;
        Time.deltaTime = FrameTime;
        Time.time += FrameTime;
        foreach (var d in delayed.Where(d => d.due <= Time.time).ToArray())
        {
            delayed.Remove(d);
            Object.DestroyImmediate(d.obj);
        }
        MonoBehaviour[] pending;
        while ((pending = behaviours.Where(b => b.Live && !b.started).ToArray()).Length > 0)
        {
            foreach (MonoBehaviour b in pending)
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine && b.Live)
                    b.StartCoroutine(routine);
            }
        }
        Each("Update");
        foreach (Coroutine c in running.ToArray())
        {
            if (c.owner == null || c.owner.gameObject != null && !c.owner.gameObject.activeInHierarchy)
                c.done = true;
            c.Step();
        }
        running.RemoveAll(c => c.done);
        foreach (GameObject g in objects.ToArray())
        {
            foreach (ParticleSystem p in g.GetComponents<ParticleSystem>())
                p.Tick(FrameTime);
        }
        Each("LateUpdate");
        Each("OnGUI");
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames && !QuitRequested; i++)
            Step();
    }

    public static void Reset()
    {
        foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToArray())
            g.Kill();
        objects.Clear();
        behaviours.Clear();
        running.Clear();
        delayed.Clear();
        Errors.Clear();
        Time.time = Time.deltaTime = 0f;
        Time.frameCount = 0;
        QuitRequested = false;
    }

    private static void Each(string name)
    {
        foreach (MonoBehaviour b in behaviours.ToArray())
        {
            if (b.Live && b.started)
                Call(b, name);
        }
    }

    internal static object Call(MonoBehaviour b, string name)
    {
        Type type = b.GetType();
        if (!methods.TryGetValue((type, name), out MethodInfo m))
        {
            for (Type t = type; t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, Any, null, Type.EmptyTypes, null);
            methods[(type, name)] = m;
        }
        return m == null ? null : Invoke(m, b, null);
    }

    internal static object Invoke(MethodInfo m, object target, object[] args)
    {
        try
        {
            return m.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Report(e.InnerException);
            return null;
        }
    }

    internal static void Report(Exception e)
    {
        Errors.Add(e);
        Debug.LogError(e);
    }
}
