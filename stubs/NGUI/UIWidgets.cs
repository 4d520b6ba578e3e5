// Small working replacement for the NGUI UI library's members the game calls: widgets, panels, layout, tools.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { Left, Center, Right, Bottom }

    public Color color = Color.white;
    public int depth;
    public Pivot pivot = Pivot.Center;

    public float alpha { get { return this.color.a; } set { this.color.a = value; } }
    public Transform cachedTransform { get { return this.transform; } }
    public GameObject cachedGameObject { get { return this.gameObject; } }

    // Snaps the widget to whole pixels; a non-zero scale keeps its sign and is at least one pixel.
    public virtual void MakePixelPerfect()
    {
        Transform t = this.transform;
        Vector3 p = t.localPosition;
        t.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), Mathf.RoundToInt(p.z));
        Vector3 s = t.localScale;
        t.localScale = new Vector3(Pixels(s.x), Pixels(s.y), 1f);
    }

    static float Pixels(float v)
    {
        return v == 0f ? 0f : System.Math.Sign(v) * Mathf.Max(1, Mathf.RoundToInt(Mathf.Abs(v)));
    }
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
    public enum Type { Simple }

    public UIAtlas atlas;
    public string spriteName;
    public Type type = Type.Simple;
}

public class UISlicedSprite : UISprite
{
}

public class UIFont : MonoBehaviour
{
    public enum SymbolStyle { None }

    // x = characters in the longest line, y = number of lines.
    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Vector2.zero;
        }
        if (encoding)
        {
            text = NGUITools.StripSymbols(text);
        }
        string[] lines = text.Split('\n');
        int longest = 0;
        foreach (string line in lines)
        {
            longest = Mathf.Max(longest, line.TrimEnd('\r').Length);
        }
        return new Vector2(longest, lines.Length);
    }
}

public class UILabel : UIWidget
{
    public bool supportEncoding = true;
    string mText = "";
    UIFont mFont;

    public string text { get { return this.mText; } set { this.mText = value ?? ""; } }
    /// <summary>
    /// This getter makes a font on first read, and there is no setter, unlike NGUI, whose label
    /// returns the font assigned to it and can return null.
    /// </summary>
    public UIFont font
    {
        get
        {
            if ((object)this.mFont == null)
            {
                this.mFont = new UIFont();
            }
            return this.mFont;
        }
    }
    public string processedText { get { return this.supportEncoding ? NGUITools.StripSymbols(this.mText) : this.mText; } }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;

    public GameObject cachedGameObject { get { return this.gameObject; } }
}

public class UISlider : MonoBehaviour
{
    float mValue = 1f;

    public float sliderValue { get { return this.mValue; } set { this.mValue = Mathf.Clamp01(value); } }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool sorted;

    // Lays the active children out in cells, rows of maxPerLine (0 = one line), keeping each z.
    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in this.transform)
        {
            if (child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        if (this.sorted)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.gameObject.name, b.gameObject.name));
        }
        int x = 0;
        int y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = this.arrangement == Arrangement.Horizontal
                ? new Vector3(this.cellWidth * x, 0f - this.cellHeight * y, z)
                : new Vector3(this.cellWidth * y, 0f - this.cellHeight * x, z);
            if (++x >= this.maxPerLine && this.maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UIDraggablePanel : MonoBehaviour
{
    bool mHasStart;
    Vector3 mStart;

    protected void Start()
    {
        this.Remember();
    }

    void Remember()
    {
        if (!this.mHasStart)
        {
            this.mHasStart = true;
            this.mStart = this.transform.localPosition;
        }
    }

    /// <summary>
    /// This returns the panel to the local position saved at its first Start or reset; NGUI's
    /// ResetPosition instead scrolls the contents back to the start of the drag range.
    /// </summary>
    public void ResetPosition()
    {
        this.Remember();
        this.transform.localPosition = this.mStart;
    }
}

public class UIDragPanelContents : MonoBehaviour
{
}

public static class NGUITools
{
    static readonly Regex Symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}|-)\]");

    public static int RandomRange(int min, int max)
    {
        return min == max ? min : UnityEngine.Random.Range(min, max + 1);
    }

    public static string StripSymbols(string text)
    {
        return text == null ? "" : Symbols.Replace(text, "");
    }
}
