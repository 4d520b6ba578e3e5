/*
 * Declares what a social-network backend has to offer: the signed-in player, several friend lists,
 * a map of in-app friends keyed by long ID, login state and type, and a login-finished event. It
 * also declares calls to log in, bind, post, invite, fetch friends and avatars, and release invite
 * data. Index lookups by invite string or by long ID return an int.
 */
using System;
using System.Collections.Generic;

public interface SocialInterface
{
    TFB_SelfInfo ISelf_Info { get; }
    TFB_FriendInfo[] IFriend_Info { get; }
    TFB_FriendInfo[] IFriendInvite_Info { get; }
    TFB_FriendInfo[] IFriendInApp_Info { get; }
    TFB_WhoInvitedUInfo[] IWhoInvitedU_Info { get; }
    Dictionary<long, TFB_FriendInfo> IFriendInApp_Dic { get; }
    bool IIsLogin { get; }
    eLoginType ILoginType { get; }
    event Action SosicalLoginFinish;
    void ILogin(MobileNetBase.OnLoginGameDelegate aLogin);
    void ISocialLogin(Action aDosomething);
    void IBind();
    void IPost(int sourceUI, params object[] parms);
    void IGetInviteFriends();
    void IInviteFriends(params object[] parms);
    void IGetFriendPlayGOD();
    int IGetInviteInfoIndex(string invID);
    int IGetInAppInfoIndex(long ID);
    void IDelInAppFriends_NotInRank(long[] IDs);
    void IGetInAppFriendsAvatar(Action callBack);
    void IGetAppRequest();
    void IRelease_WhoInviteFriendData();
}
