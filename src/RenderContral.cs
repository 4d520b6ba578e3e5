using UnityEngine;

// A unit drawn as one sprite; registered with the render manager, which updates it and sorts its depth.
public class RenderContral : RenderInterface
{
    protected UISprite _UIUnit;
    protected bool _IsInited;
    protected string _TextureName = string.Empty;
    protected int _NowFrame;
    protected int _NextTime;
    protected byte _LoopType;
    protected byte _Direction;
    protected string _DefaultTexture = string.Empty;
    private int _Depth;

    public RenderContral()
    {
        this._UIUnit = new GameObject("RenderUnit").AddComponent<UISprite>();
        Main.RenderManager.Register(this);
    }

    // Directions 2 and 3 are 0 and 1 mirrored, so they share the sprite frames.
    protected string _DirectionName
    {
        get { return (this._Direction % 2).ToString(); }
    }

    public UISprite UIUnit
    {
        get { return this._UIUnit; }
    }

    public virtual Vector3 Position
    {
        get { return this._UIUnit.transform.position; }
        set { this._UIUnit.transform.position = value; }
    }

    public virtual Quaternion Rotation
    {
        get { return this._UIUnit.transform.rotation; }
        set { this._UIUnit.transform.rotation = value; }
    }

    public Vector3 Scale
    {
        set { this._UIUnit.transform.localScale = value; }
    }

    public Vector3 LocalEulerAngles
    {
        set { this._UIUnit.transform.localEulerAngles = value; }
    }

    public int Depth
    {
        get { return this._Depth; }
        set
        {
            this._Depth = value;
            if (this._UIUnit != null)
            {
                this._UIUnit.depth = value;
            }
        }
    }

    // Higher on the ground is farther back and sorts first.
    public float ViewPosition
    {
        get { return this._UIUnit == null ? 0f : this.Position.y; }
    }

    protected void Init(string spriteName, UIWidget.Pivot pivot)
    {
        if (string.IsNullOrEmpty(spriteName) || this._UIUnit == null)
        {
            return;
        }
        this._UIUnit.pivot = pivot;
        this._UIUnit.spriteName = spriteName;
        this._UIUnit.MakePixelPerfect();
        this._DefaultTexture = spriteName;
        this._IsInited = true;
    }

    public virtual void Rotate(float x, float y, float z)
    {
        this._UIUnit.transform.Rotate(x, y, z);
    }

    // A still sprite has nothing to do per frame; moving units override this.
    public virtual void Update()
    {
    }

    public virtual void Destroy()
    {
        Main.RenderManager.DeRegister(this);
        if (this._UIUnit != null)
        {
            Object.Destroy(this._UIUnit.gameObject);
        }
    }
}
