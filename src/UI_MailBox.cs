using System.Collections.Generic;

// The mail list: the gifts and messages KakaoManage holds, loaded on opening. A row's click accepts
// its message; Btn_AcceptAll accepts them all and loads the list again.
public class UI_MailBox : UIBase
{
    // A research item being collected from mail (troop items are 500 above the troop ID).
    public static ushort GetResearchItemId;
    public UIDraggablePanel MailListPanelDraggable;
    public List<string> Lines = new List<string>();
    private readonly List<string> MessageIDs = new List<string>();

    private void Awake()
    {
        this.MailListPanelDraggable = this.transform.Find("MailListPanel").GetComponent<UIDraggablePanel>();
        this.SetButton("Btn_AcceptAll", delegate
        {
            KakaoManage.Instance.Kakao_AcceptGameMessage(true, null);
            KakaoManage.Instance.Kakao_LoadGameMessage();
        });
    }

    public override void Open()
    {
        base.Open();
        KakaoManage.Instance.Kakao_LoadGameMessage();
    }

    public void UpdateContent()
    {
        this.Lines.Clear();
        this.MessageIDs.Clear();
        foreach (KakaoManage.KKGiftMessage msg in KakaoManage.Instance.GiftMessage_Dic.Values)
        {
            this.Lines.Add(string.Format("{0} x{1}", msg.senderNickName, msg.messageCount));
            this.MessageIDs.Add(msg.messageId);
        }
        this.ShowLines("MailListPanel", this.Lines, this.OnRowClick);
    }

    private void OnRowClick(object sender, object e)
    {
        KakaoManage.Instance.Kakao_AcceptGameMessage(false, this.MessageIDs[((UIButtonDelegate)sender).Tag]);
    }

    // An accepted gift has left KakaoManage's list: redraw from the top.
    public void onKKAcceptGameMessageComplete()
    {
        this.UpdateContent();
        this.MailListPanelDraggable.ResetPosition();
    }
}
