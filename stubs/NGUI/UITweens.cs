// Small working replacement for the NGUI UI library's members the game calls: tweens and their triggers.
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction { Reverse = -1, Forward = 1 }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }
    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float duration = 1f;
    public OnFinished onFinished;
    float mFactor;
    float mSign = 1f;
    bool mHasValues;

    public AnimationOrTween.Direction direction
    {
        get { return this.mSign < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
    }
    protected virtual float speed { get { return 1f; } }

    // A new tween starts from and to the value its object has, so it holds still until set up.
    protected void Awake()
    {
        if (!this.mHasValues)
        {
            this.mHasValues = true;
            this.SetStartToCurrentValue();
        }
    }

    protected void Update()
    {
        float perSecond = this.duration > 0f ? 1f / this.duration : 1000f;
        this.mFactor += perSecond * this.mSign * this.speed * Time.deltaTime;
        if (this.style == Style.Loop && (this.mFactor > 1f || this.mFactor < 0f))
        {
            this.mFactor -= Mathf.Floor(this.mFactor);
        }
        else if (this.style == Style.PingPong && (this.mFactor > 1f || this.mFactor < 0f))
        {
            this.mFactor = this.mFactor > 1f ? 1f - (this.mFactor - Mathf.Floor(this.mFactor)) : -this.mFactor - Mathf.Floor(-this.mFactor);
            this.mSign = -this.mSign;
        }
        if (this.style == Style.Once && (this.mFactor > 1f || this.mFactor < 0f))
        {
            this.mFactor = Mathf.Clamp01(this.mFactor);
            this.Sample(this.mFactor, true);
            if (this.onFinished != null)
            {
                this.onFinished(this);
            }
            // The handler may have started another play; only a play still at its end stops.
            if ((this.mFactor == 1f && this.mSign > 0f) || (this.mFactor == 0f && this.mSign < 0f))
            {
                this.enabled = false;
            }
        }
        else
        {
            this.Sample(this.mFactor, false);
        }
    }

    public void Play(bool forward)
    {
        this.mSign = forward ? 1f : -1f;
        this.enabled = true;
    }

    public void Reset()
    {
        this.mFactor = this.mSign < 0f ? 1f : 0f;
        this.Sample(this.mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (this.method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        }
        else if (this.method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
        }
        else if (this.method == Method.EaseInOut)
        {
            val -= Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
        }
        this.OnUpdate(val, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
    protected abstract void SetStartToCurrentValue();
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public float playSpeed = 1f;

    protected override float speed { get { return this.playSpeed; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        this.transform.localScale = this.from * (1f - factor) + this.to * factor;
    }

    protected override void SetStartToCurrentValue()
    {
        this.from = this.to = this.transform.localScale;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        this.transform.localPosition = this.from * (1f - factor) + this.to * factor;
    }

    protected override void SetStartToCurrentValue()
    {
        this.from = this.to = this.transform.localPosition;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    // The object's widget, else its panel.
    public float alpha
    {
        get
        {
            UIWidget w = this.GetComponent<UIWidget>();
            if (w != null)
            {
                return w.alpha;
            }
            UIPanel p = this.GetComponent<UIPanel>();
            return p != null ? p.alpha : 1f;
        }
        set
        {
            UIWidget w = this.GetComponent<UIWidget>();
            UIPanel p = this.GetComponent<UIPanel>();
            if (w != null)
            {
                w.alpha = value;
            }
            else if (p != null)
            {
                p.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        this.alpha = this.from * (1f - factor) + this.to * factor;
    }

    protected override void SetStartToCurrentValue()
    {
        this.from = this.to = this.alpha;
    }
}

public class UIButtonTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
    public bool resetOnPlay;
    public bool includeChildren;

    public void OnClick()
    {
        if (this.enabled)
        {
            this.Play(true);
        }
    }

    // Shows the target if it is hidden, then plays its tweens in playDirection (reversed for a backward play).
    public void Play(bool forward)
    {
        GameObject go = this.tweenTarget == null ? this.gameObject : this.tweenTarget;
        if (!go.activeSelf)
        {
            go.SetActive(true);
        }
        bool fw = this.playDirection == AnimationOrTween.Direction.Reverse ? !forward : forward;
        UITweener[] tweens = this.includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            tw.Play(fw);
            if (this.resetOnPlay)
            {
                tw.Reset();
            }
        }
    }
}

public class UIButtonPlayAnimation : MonoBehaviour
{
    public delegate void OnFinished(UIButtonPlayAnimation player);

    public GameObject eventReceiver;
    public string callWhenFinished;
    public OnFinished onFinished;

    void OnClick()
    {
        if (this.enabled)
        {
            this.Play(true);
        }
    }

    // No clip is drawn here, so a play ends at once and reports its end.
    public void Play(bool forward)
    {
        if (this.onFinished != null)
        {
            this.onFinished(this);
        }
        if (this.eventReceiver != null && !string.IsNullOrEmpty(this.callWhenFinished))
        {
            this.eventReceiver.SendMessage(this.callWhenFinished);
        }
    }
}
