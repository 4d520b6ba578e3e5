using System.Collections.Generic;

// The mail list: the gifts and messages KakaoManage holds.
public class UI_MailBox : UIBase
{
    // A research item being collected from mail (troop items are 500 above the troop ID).
    public static ushort GetResearchItemId;
    public UIDraggablePanel MailListPanelDraggable;
    public List<string> Lines = new List<string>();

    private void Awake()
    {
        this.MailListPanelDraggable = this.transform.Find("MailListPanel").GetComponent<UIDraggablePanel>();
    }

    public override void Open()
    {
        base.Open();
        this.UpdateContent();
    }

    public void UpdateContent()
    {
        this.Lines.Clear();
        foreach (KakaoManage.KKGiftMessage msg in KakaoManage.Instance.GiftMessage_Dic.Values)
        {
            this.Lines.Add(string.Format("{0} x{1}", msg.senderNickName, msg.messageCount));
        }
        this.ShowLines("MailListPanel", this.Lines);
    }

    // An accepted gift has left KakaoManage's list: redraw from the top.
    public void onKKAcceptGameMessageComplete()
    {
        this.UpdateContent();
        this.MailListPanelDraggable.ResetPosition();
    }
}
