using System;
using System.Collections.Generic;
using UnityEngine;

// The city's menu bar. Its style (normal, army, build/tech) sets where the bar slides to; callbacks
// registered for the end of a slide run when it arrives.
public class UI_MenuList : UIBase
{
    public const int STLYE_NORMAL = 0;
    public const int STYLE_ARMY = 1;
    public const int STYLE_BUILDTECH = 2;
    public const float MOVETIME = 0.3f;

    public static int Style;
    public bool Moving;
    private float MoveEndTime;
    private readonly List<Action> DoMoveEndEvents = new List<Action>();

    // The first row's items open the ranks, the Kakao friends and the mail box.
    private void Awake()
    {
        this.OpenOnClick("Item0_0", UIManager.InterfaceType.RANK);
        this.OpenOnClick("Item0_1", UIManager.InterfaceType.KAKAO);
        this.OpenOnClick("Item0_2", UIManager.InterfaceType.MAILBOX);
    }

    private void OpenOnClick(string item, UIManager.InterfaceType screen)
    {
        this.SetButton(item, delegate { Main.UIManager.ShowGameUI(screen.UIIndex, true); });
    }

    public static void SetUIStyle(int style)
    {
        Style = style;
    }

    public override void Open()
    {
        base.Open();
        this.DoMove();
    }

    // Item b of row a of the bar, or null.
    public Component GetItem(int a, int b)
    {
        return this.transform.Find(string.Format("Item{0}_{1}", a, b));
    }

    public void DoMove()
    {
        this.Moving = true;
        this.Animating = true;
        this.MoveEndTime = Time.time + MOVETIME;
    }

    public void RegisterDoMoveEnd(Action callback)
    {
        this.DoMoveEndEvents.Add(callback);
    }

    // Shows the building choices (as after a battle that asks for barracks).
    public void EnterBuildMode()
    {
        SetUIStyle(STLYE_NORMAL);
        if (this.Opened)
        {
            this.DoMove();
        }
        else
        {
            this.Open();
        }
    }

    private void Update()
    {
        if (!this.Moving || Time.time < this.MoveEndTime)
        {
            return;
        }
        this.Moving = false;
        this.Animating = false;
        this.transform.localPosition = new Vector3(0f, -80f * Style, this.transform.localPosition.z);
        Action[] events = this.DoMoveEndEvents.ToArray();
        this.DoMoveEndEvents.Clear();
        foreach (Action callback in events)
        {
            callback();
        }
    }
}
