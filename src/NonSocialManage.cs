/*
 * Answers the social interface when there is no social service, so the player counts as a
 * signed-in guest with no friends. The self info is rebuilt from the save on each read, and the
 * friend lists are always empty. Sign-in calls go straight to their callbacks as guest. Requests
 * that would reach friends or posts only write a log line. Login-finish subscribers run once and
 * are then cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The social interface without a social service: no friends, the player's self from the save.
public class NonSocialManage : SocialInterface
{
    private static NonSocialManage s_Instance;
    /// <summary>
    /// One object serves every read; ISelf_Info overwrites its fields each time, so a held
    /// reference shows the latest save.
    /// </summary>
    private readonly TFB_SelfInfo _Self = new TFB_SelfInfo();
    /// <summary>
    /// Shared empty array returned by all three friend lists.
    /// </summary>
    private readonly TFB_FriendInfo[] _NoFriends = new TFB_FriendInfo[0];
    private readonly Dictionary<long, TFB_FriendInfo> _NoFriendDic = new Dictionary<long, TFB_FriendInfo>();
    private Action _LoginFinish;

    public static NonSocialManage Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new NonSocialManage();
            }
            return s_Instance;
        }
    }

    public event Action SosicalLoginFinish
    {
        add { this._LoginFinish += value; }
        remove { this._LoginFinish -= value; }
    }

    public TFB_SelfInfo ISelf_Info
    {
        get
        {
            // Taken from the save on each read: PlayerID 1234 gives ID "1234" and ID64 1234.
            this._Self.ID = Main.SaveData.PlayerID.ToString();
            this._Self.ID64 = Main.SaveData.PlayerID;
            this._Self.Name = Main.SaveData.PlayerName;
            return this._Self;
        }
    }

    public TFB_FriendInfo[] IFriend_Info
    {
        get { return this._NoFriends; }
    }

    public TFB_FriendInfo[] IFriendInvite_Info
    {
        get { return this._NoFriends; }
    }

    public TFB_FriendInfo[] IFriendInApp_Info
    {
        get { return this._NoFriends; }
    }

    public TFB_WhoInvitedUInfo[] IWhoInvitedU_Info
    {
        get { return new TFB_WhoInvitedUInfo[0]; }
    }

    public Dictionary<long, TFB_FriendInfo> IFriendInApp_Dic
    {
        get { return this._NoFriendDic; }
    }

    public bool IIsLogin
    {
        // A guest is always counted as signed in.
        get { return true; }
    }

    public eLoginType ILoginType
    {
        get { return eLoginType.LoginType_Guest; }
    }

    // Nothing to sign in to: the game login goes ahead at once.
    public void ILogin(MobileNetBase.OnLoginGameDelegate aLogin)
    {
        if (aLogin != null)
        {
            // As guest, SendMsg_001_001 sends Kakao ID 0 and no name, so the server goes by the
            // save's PlayerID.
            aLogin(eLoginType.LoginType_Guest);
        }
        // Login-finish runs once the game login has been sent, not once its answer has come back.
        this.RaiseLoginFinish();
    }

    public void ISocialLogin(Action aDosomething)
    {
        if (aDosomething != null)
        {
            aDosomething();
        }
        this.RaiseLoginFinish();
    }

    public void IBind()
    {
        Debug.Log("[NonSocial] no social account to bind");
    }

    public void IPost(int sourceUI, params object[] parms)
    {
        Debug.Log("[NonSocial] no social service to post to: " + sourceUI);
    }

    public void IGetInviteFriends()
    {
        Debug.Log("[NonSocial] no friends to invite");
    }

    public void IInviteFriends(params object[] parms)
    {
        Debug.Log("[NonSocial] no friends to invite");
    }

    public void IGetFriendPlayGOD()
    {
        Debug.Log("[NonSocial] no friends");
    }

    public int IGetInviteInfoIndex(string invID)
    {
        // With no friend list to search, every ID gets int.MinValue.
        return int.MinValue;
    }

    public int IGetInAppInfoIndex(long ID)
    {
        return int.MinValue;
    }

    public void IDelInAppFriends_NotInRank(long[] IDs)
    {
        Debug.Log("[NonSocial] no friends to drop");
    }

    // No avatars to fetch, so the caller goes on at once.
    public void IGetInAppFriendsAvatar(Action callBack)
    {
        if (callBack != null)
        {
            callBack();
        }
    }

    public void IGetAppRequest()
    {
        Debug.Log("[NonSocial] no app requests");
    }

    public void IRelease_WhoInviteFriendData()
    {
        Debug.Log("[NonSocial] no inviter data");
    }

    private void RaiseLoginFinish()
    {
        // The handlers are taken and cleared before they run, so each subscriber runs for one
        // login only, and ones added during the call wait for the next login.
        Action finish = this._LoginFinish;
        this._LoginFinish = null;
        if (finish != null)
        {
            finish();
        }
    }
}
