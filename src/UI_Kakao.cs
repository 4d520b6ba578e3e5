/*
 * Lists the friends to invite and the friends who play, and sends an invite or a gift when a row
 * is clicked. Opening asks for the invite list, asks for the friends' rank if it is not held, then
 * sizes the slots and draws both lists. Each drawn list keeps a parallel list of IDs, and the
 * click handlers read a button's Tag as an index into it. DisableBtn marks a Kakao user ID as
 * sent; a marked ID shows " (sent)" and its clicks do nothing.
 */
using System.Collections.Generic;

// Kakao friends: one slot per friend to invite and one per friend who plays (from the friends'
// rank, which holds their player IDs) to send a gift; a slot's button disabled once sent to.
public class UI_Kakao : UIBase
{
    public readonly List<string> SlotIDs = new List<string>();
    public readonly HashSet<string> DisabledIDs = new HashSet<string>();
    public List<string> Lines = new List<string>();
    public List<string> GiftLines = new List<string>();
    private readonly List<string> InviteRows = new List<string>();
    private List<MainSceneManager.VisitCityPlayerDataBase> GiftRows = new List<MainSceneManager.VisitCityPlayerDataBase>();

    public override void Open()
    {
        base.Open();
        Main.ISocial.IGetInviteFriends();
        if (Main.MainSceneManager.VisitCityPlayerFacebookData == null)
        {
            KakaoManage.Instance.SendIdCacheData();
        }
        this.AllocateInviteSlot();
        this.UpdateContent();
    }

    public void AllocateInviteSlot()
    {
        // Rebuilt from scratch; a null friend keeps its place with an empty ID, so slot i matches
        // friends[i].
        this.SlotIDs.Clear();
        TFB_FriendInfo[] friends = KakaoManage.Instance.IFriendInvite_Info;
        for (int i = 0; friends != null && i < friends.Length; i++)
        {
            this.SlotIDs.Add(friends[i] == null ? string.Empty : friends[i].ID);
        }
    }

    public void UpdateContent()
    {
        this.Lines.Clear();
        this.InviteRows.Clear();
        TFB_FriendInfo[] friends = KakaoManage.Instance.IFriendInvite_Info;
        // SlotIDs.Count caps the rows, so friends added after the last AllocateInviteSlot are not
        // shown. Null friends are skipped, which is why InviteRows, not friends, maps a row back
        // to its ID.
        for (int i = 0; friends != null && i < friends.Length && i < this.SlotIDs.Count; i++)
        {
            if (friends[i] != null)
            {
                this.Lines.Add(friends[i].Name + this.Sent(friends[i].ID));
                this.InviteRows.Add(friends[i].ID);
            }
        }
        this.ShowLines("FriendList", this.Lines, this.OnInviteClick);
        MainSceneManager.VisitCityPlayerDataBase[] players = Main.MainSceneManager.VisitCityPlayerFacebookData;
        // A missing rank list gives no gift rows, and the player's own entry is dropped.
        this.GiftRows = new List<MainSceneManager.VisitCityPlayerDataBase>(players ?? new MainSceneManager.VisitCityPlayerDataBase[0]).FindAll(p => p.ID != Main.SaveData.PlayerID);
        // Gift rows are marked by fb_id as text, the same key that OnGiftClick checks and sends.
        this.GiftLines = this.GiftRows.ConvertAll(p => p.name + this.Sent(p.fb_id.ToString()));
        this.ShowLines("GiftList", this.GiftLines, this.OnGiftClick);
    }

    private string Sent(string kakaoUserID)
    {
        return this.DisabledIDs.Contains(kakaoUserID) ? " (sent)" : string.Empty;
    }

    private void OnInviteClick(object sender, object e)
    {
        string id = this.InviteRows[((UIButtonDelegate)sender).Tag];
        if (!this.DisabledIDs.Contains(id))
        {
            Main.ISocial.IInviteFriends(UIManager.InterfaceType.KAKAO.UIIndex, Main.SaveData.PlayerName, new string[] { id });
        }
    }

    private void OnGiftClick(object sender, object e)
    {
        MainSceneManager.VisitCityPlayerDataBase friend = this.GiftRows[((UIButtonDelegate)sender).Tag];
        if (!this.DisabledIDs.Contains(friend.fb_id.ToString()))
        {
            KakaoManage.Instance.Kakao_SendGiftMsg(friend.fb_id.ToString(), friend.ID);
        }
    }

    public void DisableBtn(string kakaoUserID)
    {
        this.DisabledIDs.Add(kakaoUserID);
        // A closed screen is redrawn by its next Open instead.
        if (this.Opened)
        {
            this.UpdateContent();
        }
    }
}
