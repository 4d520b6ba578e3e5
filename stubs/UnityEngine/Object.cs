// Plain stand-in for the Unity engine's members the game calls: Object and GameObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    private string _name = string.Empty;

    private Object Owner => this is Component c && c.gameObject is GameObject g ? g : this;
    public string name { get => this.Owner._name; set => this.Owner._name = value; }

    public static bool operator ==(Object a, Object b)
    {
        bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Unity writes the type with its namespace, as in "(UnityEngine.GameObject)". This stub writes
    /// the bare type name.
    /// </summary>
    public override string ToString() => this.name + " (" + this.GetType().Name + ")";

    public static Object Instantiate(Object original)
    {
        if (original is GameObject g)
            return Clone(g);
        if (original is Component c)
        {
            GameObject copy = Clone(c.gameObject);
            int i = c.gameObject.components.IndexOf(c);
            return copy.components[i];
        }
        Object o = (Object)original.MemberwiseClone();
        o.destroyed = false;
        return o;
    }

    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

    /// <summary>
    /// Unity's Destroy with no delay waits until the end of the current frame. This stub destroys
    /// at once through DestroyImmediate, so the object already reads as null on the next line.
    /// </summary>
    public static void Destroy(Object obj) => Destroy(obj, 0f);

    public static void Destroy(Object obj, float t)
    {
        if (obj == null)
            return;
        if (t > 0f)
            EngineLoop.delayed.Add((Time.time + t, obj));
        else
            DestroyImmediate(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj == null)
            return;
        if (obj is GameObject g)
            g.Kill();
        else if (obj is Transform)
            Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
        else if (obj is Component c)
        {
            c.gameObject?.components.Remove(c);
            c.Kill();
        }
        else
            obj.destroyed = true;
    }

    /// <summary>
    /// Unity copies only serialized fields into a clone. This stub copies every writable
    /// non-delegate field a component type declares, private and unserialized ones included, and
    /// skips readonly fields.
    /// </summary>
    private static GameObject Clone(GameObject src)
    {
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var pairs = new List<(Component s, Component d)>();
        GameObject root = CloneTree(src, null, map, pairs);
        root.name = src.name + "(Clone)";
        root.transform.localPosition = src.transform.position;
        root.transform.localRotation = src.transform.rotation;
        foreach (var (s, d) in pairs)
        {
            for (Type t = s.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Transform))
                    continue;
                foreach (FieldInfo f in t.GetFields(EngineLoop.Any))
                {
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly)
                        f.SetValue(d, Remap(f.GetValue(s), map));
                }
            }
        }
        foreach (var (s, d) in pairs)
            (d as MonoBehaviour)?.Attach();
        return root;
    }

    private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
    {
        var g = new GameObject(src.name) { layer = src.layer };
        g.self = src.self;
        Transform st = src.transform, t = g.transform;
        t.localPosition = st.localPosition;
        t.localRotation = st.localRotation;
        t.localScale = st.localScale;
        if (parent != null)
        {
            t.p = parent;
            parent.children.Add(t);
        }
        map[src] = g;
        map[st] = t;
        foreach (Component c in src.components)
        {
            if (c is Transform)
                continue;
            var d = (Component)Activator.CreateInstance(c.GetType(), true);
            d.gameObject = g;
            g.components.Add(d);
            map[c] = d;
            pairs.Add((c, d));
        }
        foreach (Transform ch in st.children)
            CloneTree(ch.gameObject, t, map, pairs);
        return g;
    }

    private static object Remap(object v, Dictionary<object, object> map)
    {
        if (v is Object o)
            return map.TryGetValue(o, out object n) ? n : o;
        if (v is Array a)
        {
            var b = (Array)a.Clone();
            if (!a.GetType().GetElementType().IsValueType)
            {
                for (int i = 0; i < b.Length; i++)
                    b.SetValue(Remap(b.GetValue(i), map), i);
            }
            return b;
        }
        if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
        {
            var n = (IList)Activator.CreateInstance(v.GetType());
            foreach (object e in l)
                n.Add(Remap(e, map));
            return n;
        }
        return v;
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool self = true;
    private readonly Transform _transform;

    public GameObject(string name)
    {
        this.name = name;
        this._transform = new Transform { gameObject = this };
        this.components.Add(this._transform);
        EngineLoop.objects.Add(this);
    }

    public Transform transform => this._transform;
    public GameObject gameObject => this;
    public int layer { get; set; }
    public bool activeSelf => this.self;

    public bool activeInHierarchy => this.self && !this.destroyed && (this._transform.p == null || this._transform.p.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (value == this.self)
            return;
        bool was = this.activeInHierarchy;
        this.self = value;
        if (was != this.activeInHierarchy)
            this.SyncTree();
    }

    internal void SyncTree()
    {
        foreach (Component c in this.components.ToArray())
            (c as MonoBehaviour)?.Sync();
        foreach (Transform ch in this._transform.children.ToArray())
        {
            if (ch.gameObject.self)
                ch.gameObject.SyncTree();
        }
    }

    internal void Kill()
    {
        if (this.destroyed)
            return;
        foreach (Component c in this.components.ToArray())
            c.Kill();
        foreach (Transform ch in this._transform.children.ToArray())
            ch.gameObject.Kill();
        this._transform.p?.children.Remove(this._transform);
        this._transform.p = null;
        this.destroyed = true;
        EngineLoop.objects.Remove(this);
    }

    public T AddComponent<T>() where T : Component => (T)this.AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        if (type == typeof(Transform))
            return this._transform;
        var c = (Component)Activator.CreateInstance(type, true);
        c.gameObject = this;
        this.components.Add(c);
        (c as MonoBehaviour)?.Attach();
        return c;
    }

    public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => this.components.OfType<T>().ToArray();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var list = new List<T>();
        this.Collect(list, includeInactive);
        return list.ToArray();
    }

    private void Collect<T>(List<T> list, bool includeInactive)
    {
        if (!includeInactive && !this.activeInHierarchy)
            return;
        list.AddRange(this.components.OfType<T>());
        foreach (Transform ch in this._transform.children)
            ch.gameObject.Collect(list, includeInactive);
    }

    /// <summary>
    /// With default options, Unity logs an error when no component on the object has the method.
    /// This stub does nothing in that case.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (Component c in this.components.ToArray())
        {
            MethodInfo m = null;
            for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
            {
                foreach (MethodInfo x in t.GetMethods(EngineLoop.Any))
                {
                    ParameterInfo[] ps = x.Name == methodName ? x.GetParameters() : null;
                    if (ps != null && (ps.Length == 0 && m == null || ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
                        m = x;
                }
            }
            if (m != null && !c.destroyed)
                EngineLoop.Invoke(m, c, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public static GameObject Find(string name)
    {
        bool rooted = name.StartsWith("/");
        string[] parts = name.Trim('/').Split('/');
        string rest = string.Join("/", parts.Skip(1));
        foreach (GameObject g in EngineLoop.objects.ToArray())
        {
            if (g.name != parts[0] || rooted && g._transform.p != null)
                continue;
            Transform t = rest.Length == 0 ? g._transform : g._transform.Find(rest);
            if (t != null && t.gameObject.activeInHierarchy)
                return t.gameObject;
        }
        return null;
    }
}
