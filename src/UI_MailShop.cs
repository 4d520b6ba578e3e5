// The city's mail and shop buttons with their red marks; the chat entry sits beside them.
public class UI_MailShop : UIBase
{
    public bool EventMark;
    public bool ShopRedMark;

    public override void Open()
    {
        base.Open();
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.CHAT.UIIndex, false);
    }

    public void UpdateEventMark()
    {
        this.EventMark = Main.Event_Info != null && Main.Event_Info.Count > 0;
    }

    public void UpdateShopRedMark()
    {
        this.ShopRedMark = OnlineStore.Inst.Sales.Count > 0;
    }
}
