// Plain stand-in for the Unity engine's members the game calls: components, behaviours, transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => this.gameObject?.transform;
    public T GetComponent<T>() => this.gameObject.GetComponent<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => this.gameObject.GetComponentsInChildren<T>(includeInactive);

    internal virtual void Kill() => this.destroyed = true;
}

public class Behaviour : Component
{
    private bool _enabled = true;

    public bool enabled
    {
        get { return this._enabled; }
        set
        {
            this._enabled = value;
            (this as MonoBehaviour)?.Sync();
        }
    }
}

public class MonoBehaviour : Behaviour
{
    private bool awoken, live;
    internal bool started;

    internal bool Live => this.live && !this.destroyed;

    internal void Attach()
    {
        EngineLoop.behaviours.Add(this);
        this.Sync();
    }

    internal void Sync()
    {
        if (this.destroyed || this.gameObject == null)
            return;
        if (!this.awoken && this.gameObject.activeInHierarchy)
        {
            this.awoken = true;
            EngineLoop.Call(this, "Awake");
        }
        bool act = this.gameObject.activeInHierarchy && !this.destroyed;
        bool on = act && this.enabled && this.awoken;
        if (on != this.live)
        {
            this.live = on;
            EngineLoop.Call(this, on ? "OnEnable" : "OnDisable");
        }
        if (!act)
            this.StopAllCoroutines();
    }

    internal override void Kill()
    {
        if (this.destroyed)
            return;
        if (this.live)
        {
            this.live = false;
            EngineLoop.Call(this, "OnDisable");
        }
        if (this.awoken)
            EngineLoop.Call(this, "OnDestroy");
        this.StopAllCoroutines();
        this.destroyed = true;
        EngineLoop.behaviours.Remove(this);
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (this.gameObject != null && !this.gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started: '" + this.name + "' is inactive");
            return null;
        }
        var c = new Coroutine { owner = this };
        c.stack.Push(routine);
        c.Step();
        if (!c.done)
            EngineLoop.running.Add(c);
        return c;
    }

    public void StopAllCoroutines()
    {
        foreach (Coroutine c in EngineLoop.running)
        {
            if (ReferenceEquals(c.owner, this))
                c.done = true;
        }
    }
}

public class Transform : Component, IEnumerable
{
    internal Transform p;
    internal readonly List<Transform> children = new();
    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;

    public Transform parent { get => this.p; set => this.SetParent(value); }

    public void SetParent(Transform parent) => this.SetParent(parent, true);

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        for (Transform t = parent; t != null; t = t.p)
        {
            if (t == this)
                return;
        }
        Vector3 pos = this.position, scale = this.lossyScale;
        Quaternion rot = this.rotation;
        bool was = this.gameObject.activeInHierarchy;
        this.p?.children.Remove(this);
        this.p = parent;
        parent?.children.Add(this);
        if (worldPositionStays)
        {
            this.position = pos;
            this.rotation = rot;
            this.localScale = parent == null ? scale : Div(scale, parent.lossyScale);
        }
        if (was != this.gameObject.activeInHierarchy)
            this.gameObject.SyncTree();
    }

    private static Vector3 Div(Vector3 a, Vector3 b) => new(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

    public Vector3 lossyScale => this.p == null ? this.localScale : Vector3.Scale(this.p.lossyScale, this.localScale);

    public Vector3 TransformPoint(Vector3 v) => this.position + this.rotation * Vector3.Scale(this.lossyScale, v);

    public Vector3 InverseTransformPoint(Vector3 v) => Div(Quaternion.Inverse(this.rotation) * (v - this.position), this.lossyScale);

    public Vector3 position { get => this.p == null ? this.localPosition : this.p.TransformPoint(this.localPosition); set => this.localPosition = this.p == null ? value : this.p.InverseTransformPoint(value); }

    public Quaternion rotation { get => this.p == null ? this.localRotation : this.p.rotation * this.localRotation; set => this.localRotation = this.p == null ? value : Quaternion.Inverse(this.p.rotation) * value; }

    public Vector3 localEulerAngles { get => this.localRotation.eulerAngles; set => this.localRotation = Quaternion.Euler(value); }

    public Vector3 forward => this.rotation * Vector3.forward;
    public int childCount => this.children.Count;
    public Transform GetChild(int index) => this.children[index];

    public Transform Find(string name)
    {
        Transform t = this;
        foreach (string part in name.Split('/'))
        {
            t = t.children.Find(c => c.name == part);
            if (t == null)
                return null;
        }
        return t;
    }

    public Transform FindChild(string name) => this.Find(name);

    public void Rotate(float xAngle, float yAngle, float zAngle) => this.localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);

    /// <summary>
    /// This iterates over a copy of the children taken when the call is made, so children added or
    /// moved during a foreach don't change the loop, unlike Unity, whose enumerator walks the live
    /// child list.
    /// </summary>
    public IEnumerator GetEnumerator() => this.children.ToArray().GetEnumerator();
}

public class Camera : Behaviour
{
    public float orthographicSize = 5f;
    public int pixelWidth => Screen.width;
    public int pixelHeight => Screen.height;

    /// <summary>
    /// This finds the first active, enabled camera on an object named "Main Camera", unlike Unity,
    /// which looks for an enabled camera tagged MainCamera whatever its name.
    /// </summary>
    public static Camera main
    {
        get
        {
            foreach (GameObject g in EngineLoop.objects)
            {
                Camera c = g.name == "Main Camera" && g.activeInHierarchy ? g.GetComponent<Camera>() : null;
                if (c != null && c.enabled)
                    return c;
            }
            return null;
        }
    }

    private float Scale => this.pixelHeight / 2f / this.orthographicSize;

    /// <summary>
    /// WorldToScreenPoint and ScreenToWorldPoint treat every camera as orthographic and unrotated,
    /// scaling by pixelHeight over twice orthographicSize, unlike Unity, which uses the camera's
    /// projection and rotation; for example, with a 640-pixel height and size 5, one world unit is
    /// 64 pixels from the screen centre.
    /// </summary>
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Vector3 d = position - this.transform.position;
        return new(d.x * this.Scale + this.pixelWidth / 2f, d.y * this.Scale + this.pixelHeight / 2f, d.z);
    }

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        Vector3 c = this.transform.position;
        return new((position.x - this.pixelWidth / 2f) / this.Scale + c.x, (position.y - this.pixelHeight / 2f) / this.Scale + c.y, position.z + c.z);
    }
}

public class ParticleSystem : Component
{
    public bool loop { get; set; } = true;
    public float duration = 5f;
    public float time;
    public bool isPlaying { get; private set; } = true;

    public void Play() => this.SetAll(p => p.isPlaying = true);
    public void Clear() => this.SetAll(p => p.time = 0f);

    private void SetAll(Action<ParticleSystem> act)
    {
        foreach (ParticleSystem p in this.GetComponentsInChildren<ParticleSystem>(true))
            act(p);
    }

    internal void Tick(float dt)
    {
        if (this.isPlaying && this.gameObject.activeInHierarchy && (this.time += dt) >= this.duration)
        {
            this.time = this.loop ? this.time % this.duration : this.duration;
            this.isPlaying = this.loop;
        }
    }
}
