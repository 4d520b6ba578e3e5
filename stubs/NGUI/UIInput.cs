// Small working replacement for the NGUI UI library's members the game calls: touch delivery and buttons.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public delegate bool GenericHandler(GameObject go, string funcName, object obj);

    public const float ClickThreshold = 10f;
    public static GenericHandler genericHandler;
    public static GameObject fallThrough;
    public static Vector2 lastTouchPosition;
    public static RaycastHit lastHit;
    static Vector2 mPressPos;
    static bool mPressed;

    // A touch on the screen: it reaches fallThrough, as nothing of the UI is hit.
    public static void Press(Vector2 screenPos)
    {
        Touch(screenPos);
        mPressPos = screenPos;
        mPressed = true;
        Notify(fallThrough, "OnPress", true);
    }

    public static void Release(Vector2 screenPos)
    {
        if (!mPressed)
        {
            Press(screenPos);
        }
        mPressed = false;
        Touch(screenPos);
        Vector2 delta = screenPos - mPressPos;
        if (delta.x != 0f || delta.y != 0f)
        {
            Notify(fallThrough, "OnDrag", delta);
        }
        Notify(fallThrough, "OnPress", false);
        if (delta.magnitude < ClickThreshold)
        {
            Notify(fallThrough, "OnClick", null);
        }
    }

    // A click on an object; a disabled button takes none.
    public static void Click(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
        {
            return;
        }
        Notify(go, "OnClick", null);
    }

    // Sends the event to the object, then to the game's handler; returns the handler's answer.
    public static bool Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        go.SendMessage(funcName, obj);
        return genericHandler != null && genericHandler(go, funcName, obj);
    }

    static void Touch(Vector2 pos)
    {
        lastTouchPosition = pos;
        Vector3 screen = new Vector3(pos.x, pos.y, 0f);
        Camera cam = Camera.main;
        lastHit.point = cam != null ? cam.ScreenToWorldPoint(screen) : screen;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public int param1;
    public int param2;

    void OnClick()
    {
        if (this.onClick != null)
        {
            this.onClick(this.gameObject);
        }
    }

    void OnPress(bool isPressed)
    {
        if (this.onPress != null)
        {
            this.onPress(this.gameObject, isPressed);
        }
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    public static UIEventListener Get(GameObject go, int param1, int param2)
    {
        UIEventListener listener = Get(go);
        listener.param1 = param1;
        listener.param2 = param2;
        return listener;
    }
}

/// <summary>
/// isEnabled is a plain field in this stub; NGUI's UIButton.isEnabled instead reads and sets
/// whether the button's collider is enabled.
/// </summary>
public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

/// <summary>
/// UIButtonScale, UIButtonOffset and UIButtonSound have empty bodies in this stub, so hover and
/// press make no scale, offset or sound change, unlike NGUI, whose versions react to those events.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
}

public class UIButtonOffset : MonoBehaviour
{
}

public class UIButtonSound : MonoBehaviour
{
}
