using System;
using System.Collections.Generic;
using UnityEngine;

// Base of every screen: open/close (plain or through an animation player) and shared helpers.
public class UIBase : MonoBehaviour
{
    public bool Opened { get; private set; }

    // True while an opening or closing animation plays.
    public bool Animating { get; protected set; }

    public virtual void Open()
    {
        this.gameObject.SetActive(true);
        this.Opened = true;
    }

    public virtual void Open(UIButtonPlayAnimation AniPlayer)
    {
        this.gameObject.SetActive(true);
        this.Opened = true;
        this.PlayAnimation(AniPlayer, true);
    }

    // Screens shown in the player's own city only (the mail/shop bar and the chat).
    public void OpenCheck()
    {
        if (Main.GameStatus == EGameStatus.Main)
        {
            if (!this.Opened)
            {
                this.Open();
            }
        }
        else if (this.Opened)
        {
            this.Close();
        }
    }

    public virtual void Close()
    {
        this.Opened = false;
        this.Animating = false;
        this.gameObject.SetActive(false);
    }

    // The screen stays shown until the closing animation ends.
    public virtual void Close(UIButtonPlayAnimation AniPlayer)
    {
        this.Opened = false;
        this.PlayAnimation(AniPlayer, false);
    }

    private void PlayAnimation(UIButtonPlayAnimation player, bool forward)
    {
        if (player == null)
        {
            this.Animating = false;
            if (!forward)
            {
                this.gameObject.SetActive(false);
            }
            return;
        }
        UIButtonPlayAnimation.OnFinished done = null;
        done = delegate(UIButtonPlayAnimation p)
        {
            p.onFinished -= done;
            this.Animating = false;
            // A reopen during the closing animation keeps the screen shown.
            if (!forward && !this.Opened)
            {
                this.gameObject.SetActive(false);
            }
        };
        this.Animating = true;
        player.onFinished += done;
        player.Play(forward);
    }

    protected void SetwTweenScale_Value(TweenScale Obj, UITweener.Method Method, float Duration, Vector3 From, Vector3 To)
    {
        Obj.method = Method;
        Obj.duration = Duration;
        Obj.from = From;
        Obj.to = To;
    }

    // Diamonds to finish at once what ends at the given server time: one per started minute.
    protected static int TimeCost(DateTime end)
    {
        double seconds = (end - GlobalFunction.ServerDateTime).TotalSeconds;
        return seconds <= 0 ? 0 : (int)Math.Ceiling(seconds / GlobalFunction.ONEMIN);
    }

    // Shows one label per line under the named child (made if missing); spare labels are hidden.
    // With a handler, each shown line is a button raising it, with the line's index as Tag.
    protected List<UILabel> ShowLines(string parentName, IList<string> lines, UIButtonDelegate.eventHandler onClick = null)
    {
        Transform parent = this.transform.Find(parentName);
        if (parent == null)
        {
            parent = new GameObject(parentName).transform;
            parent.parent = this.transform;
        }
        List<UILabel> labels = new List<UILabel>(parent.GetComponentsInChildren<UILabel>(true));
        for (int i = labels.Count; i < lines.Count; i++)
        {
            GameObject row = new GameObject("Row" + i);
            row.transform.parent = parent;
            row.transform.localPosition = new Vector3(0f, -30f * i, 0f);
            labels.Add(row.AddComponent<UILabel>());
        }
        for (int i = 0; i < labels.Count; i++)
        {
            labels[i].gameObject.SetActive(i < lines.Count);
            labels[i].text = i < lines.Count ? lines[i] : string.Empty;
            if (onClick != null)
            {
                UIButtonDelegate button = labels[i].GetComponent<UIButtonDelegate>();
                if (button == null)
                {
                    button = labels[i].gameObject.AddComponent<UIButtonDelegate>();
                }
                button.Tag = i;
                button.OnClick_Event = onClick;
            }
        }
        return labels;
    }

    // The click relay of the child at path, now raising handler.
    protected UIButtonDelegate SetButton(string path, UIButtonDelegate.eventHandler onClick)
    {
        UIButtonDelegate button = this.transform.Find(path).GetComponent<UIButtonDelegate>();
        button.OnClick_Event = onClick;
        return button;
    }
}
