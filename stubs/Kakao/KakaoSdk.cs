// Stands in for the Kakao SDK's entry points: sign-in, friends, leaderboard and game messages, answered at once from KakaoSettings.
using System;
using System.Collections.Generic;
using System.Linq;

public class KakaoResponseHandler
{
    public delegate void CompleteDelegate();

    public delegate void ErrorDelegate(string status, string message);

    public delegate void AuthorizedDelegate(bool authorized);
}

public static class KakaoStringKeys
{
    public static readonly string version = "1.0.0";
}

public class KakaoNativeExtension
{
    public static readonly KakaoNativeExtension Instance = new KakaoNativeExtension();
    private KakaoResponseHandler.CompleteDelegate onTokens;

    public static bool hasValidTokenCache()
    {
        return KakaoSettings.SignedIn;
    }

    public static string getAccessToken()
    {
        return KakaoSettings.S.accessToken;
    }

    // onTokens hears of the token now and again whenever sign-in changes it.
    public void Init(KakaoResponseHandler.CompleteDelegate onComplete, KakaoResponseHandler.CompleteDelegate onTokens)
    {
        this.onTokens = onTokens;
        onTokens?.Invoke();
        onComplete?.Invoke();
    }

    public void Authorized(KakaoResponseHandler.AuthorizedDelegate onAuthorized)
    {
        onAuthorized(hasValidTokenCache());
    }

    public void Login(KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        // In this stub, sign-in succeeds at once whenever the settings hold an account, with a new
        // random token that lasts 43200 seconds and no user interaction; the Kakao SDK instead
        // signs the user in through Kakao's own login.
        KakaoSettings.Answer(c, e, () =>
        {
            if (KakaoSettings.S.self == null)
            {
                return KakaoSettings.NoAccount;
            }
            KakaoSettings.S.accessToken = Guid.NewGuid().ToString("N");
            KakaoSettings.S.tokenExpiresAt = KakaoSettings.Now + 43200;
            this.onTokens?.Invoke();
            return null;
        }, false);
    }

    public void LocalUser(KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        KakaoSettings.Answer(c, e, () =>
        {
            KakaoLocalUser.Instance = KakaoSettings.Copy<KakaoLocalUser>(KakaoSettings.S.self);
            return null;
        });
    }

    public void Logout(KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        KakaoSettings.Answer(c, e, () => this.SignOut(false));
    }

    public void Unregister(KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        KakaoSettings.Answer(c, e, () => this.SignOut(true));
    }

    private string SignOut(bool unregister)
    {
        KakaoSettings.S.accessToken = null;
        KakaoSettings.S.tokenExpiresAt = 0;
        if (unregister)
        {
            KakaoSettings.S.self = null;
        }
        KakaoSettings.Clear();
        this.onTokens?.Invoke();
        return null;
    }

    // friends are the talk friends to invite, appFriends those who play.
    public void Friends(KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        KakaoSettings.Answer(c, e, () =>
        {
            KakaoFriends f = new KakaoFriends();
            foreach (KakaoSettings.Contact x in KakaoSettings.S.friends)
            {
                (x.app ? f.appFriends : f.friends).Add(KakaoSettings.Copy<KakaoFriends.Friend>(x));
            }
            KakaoFriends.Instance = f;
            return null;
        });
    }

    public void ShowAlertMessage(string message)
    {
        // This stub only writes the message to the console, whereas the Kakao SDK shows it as an
        // alert on the device.
        Console.WriteLine("[Kakao alert] " + message);
    }
}

public class KakaoLeaderboardExtension
{
    public static readonly KakaoLeaderboardExtension Instance = new KakaoLeaderboardExtension();

    // Takes effect in KakaoLocalUser/KakaoGameUserInfo at their next load.
    public void blockMessage(bool block, KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        KakaoSettings.Answer(c, e, () =>
        {
            KakaoSettings.S.self.messageBlocked = block;
            return null;
        });
    }

    public void sendLinkGameMessage(string receiverId, string templateId, string gameMessage, int heart, byte[] data, Dictionary<string, string> metaInfo, Dictionary<string, string> extras, string imagePath, KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        this.Send(new KakaoSentMessage { kind = "link", receiverId = receiverId, templateId = templateId, gameMessage = gameMessage, heart = heart, data = data, metaInfo = metaInfo, extras = extras, imagePath = imagePath }, c, e);
    }

    public void sendInviteLinkGameMessage(string receiverId, string templateId, Dictionary<string, string> extras, string imagePath, KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        this.Send(new KakaoSentMessage { kind = "invite", receiverId = receiverId, templateId = templateId, extras = extras, imagePath = imagePath }, c, e);
    }

    private void Send(KakaoSentMessage m, KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        KakaoSettings.Answer(c, e, () =>
        {
            KakaoSettings.Contact f = KakaoSettings.S.friends.Find(x => x.userid == m.receiverId);
            long now = KakaoSettings.Now;
            bool invite = m.kind == "invite";
            KakaoSentMessage last = KakaoSettings.SentMessages.FindLast(x => x.receiverId == m.receiverId && (x.kind == "invite") == invite);
            int interval = invite ? KakaoGameInfo.Instance.invitation_interval : KakaoGameInfo.Instance.game_message_interval;
            string status = f == null ? KakaoSettings.Unknown
                : KakaoSettings.SentMessages.Count(x => x.sentAt / 86400 == now / 86400) >= KakaoSettings.S.dailySendLimit ? KakaoSettings.DayLimit
                : f.messageBlocked ? KakaoSettings.Blocked
                : last != null && now - last.sentAt < interval ? (invite ? KakaoSettings.InviteTooSoon : KakaoSettings.MessageTooSoon)
                : null;
            if (status == null)
            {
                m.sentAt = now;
                KakaoSettings.SentMessages.Add(m);
            }
            return status;
        });
    }

    public void loadGameMessages(KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        KakaoSettings.Answer(c, e, () =>
        {
            KakaoGameMessages g = new KakaoGameMessages();
            foreach (KakaoGameMessages.GameMessage m in KakaoSettings.S.gameMessages)
            {
                g.gameMessages[m.messageId] = KakaoSettings.Copy<KakaoGameMessages.GameMessage>(m);
            }
            KakaoGameMessages.Instance = g;
            return null;
        });
    }

    public void acceptGameMessage(string messageId, KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        KakaoSettings.Answer(c, e, () =>
        {
            if (KakaoSettings.S.gameMessages.RemoveAll(m => m.messageId == messageId) == 0)
            {
                return KakaoSettings.NoMessage;
            }
            KakaoGameMessages.Instance.gameMessages.Remove(messageId);
            return null;
        });
    }

    public void acceptAllGameMessages(KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        KakaoSettings.Answer(c, e, () =>
        {
            KakaoSettings.S.gameMessages.Clear();
            KakaoGameMessages.Instance = new KakaoGameMessages();
            return null;
        });
    }

    // The leaderboard holds the account itself and the friends who play; talk friends are the rest.
    public void loadGameFriends(KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        KakaoSettings.Answer(c, e, () =>
        {
            KakaoLocalUser s = KakaoSettings.S.self;
            KakaoGameFriends g = new KakaoGameFriends();
            g.leaderboardFriends[s.userId] = new KakaoGameFriends.LeaderboardFriend { userid = s.userId, nickname = s.nickName, profileImageUrl = s.profileImageUrl, messageBlocked = s.messageBlocked };
            foreach (KakaoSettings.Contact x in KakaoSettings.S.friends)
            {
                if (x.app)
                {
                    g.leaderboardFriends[x.userid] = KakaoSettings.Copy<KakaoGameFriends.LeaderboardFriend>(x);
                }
                else
                {
                    g.kakaotalkFriends[x.userid] = KakaoSettings.Copy<KakaoGameFriends.KakaotalkFriend>(x);
                }
            }
            KakaoGameFriends.Instance = g;
            return null;
        });
    }

    public void loadGameUserInfo(KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e)
    {
        KakaoSettings.Answer(c, e, () =>
        {
            KakaoLocalUser s = KakaoSettings.S.self;
            KakaoGameUserInfo u = KakaoSettings.Copy<KakaoGameUserInfo>(KakaoSettings.S.gameUser);
            u.user_id = s.userId;
            u.nickname = s.nickName;
            u.profile_image_url = s.profileImageUrl;
            u.message_blocked = s.messageBlocked;
            KakaoGameUserInfo.Instance = u;
            return null;
        });
    }
}
