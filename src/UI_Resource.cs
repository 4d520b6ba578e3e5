// The city's resource bar: food, stone and gold, written by GlobalFunction.ReFreshMainUI.
public class UI_Resource : UIBase
{
    public override void Open()
    {
        base.Open();
        GlobalFunction.ReFreshMainUI(false);
    }
}
