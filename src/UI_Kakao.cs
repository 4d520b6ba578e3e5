using System.Collections.Generic;

// Kakao friends to invite: one slot per friend, a slot's button disabled once sent to.
public class UI_Kakao : UIBase
{
    public readonly List<string> SlotIDs = new List<string>();
    public readonly HashSet<string> DisabledIDs = new HashSet<string>();
    public List<string> Lines = new List<string>();

    public override void Open()
    {
        base.Open();
        this.AllocateInviteSlot();
        this.UpdateContent();
    }

    public void AllocateInviteSlot()
    {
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
        TFB_FriendInfo[] friends = KakaoManage.Instance.IFriendInvite_Info;
        for (int i = 0; friends != null && i < friends.Length && i < this.SlotIDs.Count; i++)
        {
            if (friends[i] != null)
            {
                this.Lines.Add(friends[i].Name + (this.DisabledIDs.Contains(friends[i].ID) ? " (sent)" : string.Empty));
            }
        }
        this.ShowLines("FriendList", this.Lines);
    }

    public void DisableBtn(string kakaoUserID)
    {
        this.DisabledIDs.Add(kakaoUserID);
        if (this.Opened)
        {
            this.UpdateContent();
        }
    }
}
