using UnityEngine;

// Click relay on a button object: a click on the object raises OnClick_Event with this as sender.
public class UIButtonDelegate : MonoBehaviour
{
    public delegate void eventHandler(object sender, object e);

    public eventHandler OnClick_Event;
    public int Tag;
    public int Tag2;

    public void OnClick()
    {
        if (this.OnClick_Event != null)
        {
            this.OnClick_Event(this, null);
        }
    }
}
