using System;
using System.Collections.Generic;
using UnityEngine;

// The loading screen: it finishes LOADINGTIME seconds after opening, closes, and runs the callbacks
// registered while it loaded.
public class UI_Loading : UIBase
{
    public const float LOADINGTIME = 1f;
    public bool IsLoadingFinish;
    private float FinishTime;
    private readonly List<Action> LoadingEvents = new List<Action>();

    public override void Open()
    {
        base.Open();
        this.IsLoadingFinish = false;
        this.FinishTime = Time.time + LOADINGTIME;
    }

    // False when no loading is under way; the caller then acts itself.
    public bool RegisterLoadingEvent(Action callback)
    {
        if (this.IsLoadingFinish || !this.Opened)
        {
            return false;
        }
        this.LoadingEvents.Add(callback);
        return true;
    }

    private void Update()
    {
        if (this.IsLoadingFinish || Time.time < this.FinishTime)
        {
            return;
        }
        this.IsLoadingFinish = true;
        this.Close();
        Action[] events = this.LoadingEvents.ToArray();
        this.LoadingEvents.Clear();
        foreach (Action callback in events)
        {
            callback();
        }
    }
}
