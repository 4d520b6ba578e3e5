// Stands in for the Kakao service's account store: one account, its friends and game messages, read from a JSON settings file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class KakaoSentMessage
{
    public string kind, receiverId, templateId, gameMessage, imagePath;
    public int heart;
    public byte[] data;
    public Dictionary<string, string> metaInfo, extras;
    public long sentAt;
}

public static class KakaoSettings
{
    // A refused send: -31 the receiver is no friend of the account, -17 the day's sends reached dailySendLimit, -16 the receiver blocks
    // messages, -14 a message and -32 an invite to the same friend again within gameInfo's game_message_interval or invitation_interval.
    internal const string Unknown = "-31", DayLimit = "-17", Blocked = "-16", MessageTooSoon = "-14", InviteTooSoon = "-32", NoToken = "-401", NoAccount = "-101", NoMessage = "-2";
    public static readonly List<KakaoSentMessage> SentMessages = new List<KakaoSentMessage>();
    private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
    private static Data data;

    internal class Contact : KakaoFriends.Friend
    {
        public bool app;
    }

    internal class Data
    {
        public string accessToken;
        public long tokenExpiresAt;
        public int dailySendLimit;
        public KakaoLocalUser self;
        public KakaoGameUserInfo gameUser = new KakaoGameUserInfo();
        public List<Contact> friends = new List<Contact>();
        public KakaoGameInfo gameInfo = new KakaoGameInfo();
        public List<KakaoGameMessages.GameMessage> gameMessages = new List<KakaoGameMessages.GameMessage>();
    }

    public static string FilePath
    {
        get { return Environment.GetEnvironmentVariable("KAKAO_SETTINGS") ?? Path.Combine(AppContext.BaseDirectory, "stubs", "Kakao", "kakao.json"); }
    }

    internal static Data S
    {
        get
        {
            if (data == null)
            {
                Load();
            }
            return data;
        }
    }

    internal static long Now
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    internal static bool SignedIn
    {
        get { return S.self != null && !string.IsNullOrEmpty(S.accessToken) && (S.tokenExpiresAt == 0 || S.tokenExpiresAt > Now); }
    }

    // Reads the settings file again; token, account, sent messages and loaded lists start over.
    public static void Load()
    {
        data = JsonSerializer.Deserialize<Data>(File.ReadAllText(FilePath), Options);
        if (data.self != null)
        {
            data.self.profileImageUrl = Url(data.self.profileImageUrl);
        }
        data.friends.ForEach(f => f.profileImageUrl = Url(f.profileImageUrl));
        foreach (KakaoGameMessages.GameMessage m in data.gameMessages)
        {
            m.senderProfileImageUrl = Url(m.senderProfileImageUrl);
            // sentAt is Unix seconds; zero or less counts back from now, so a message can stay recent.
            if (m.sentAt <= 0)
            {
                m.sentAt += Now;
            }
        }
        SentMessages.Clear();
        Clear();
    }

    // A relative image URL is a file beside the settings (avatar.png: a blank placeholder picture).
    private static string Url(string u)
    {
        return string.IsNullOrEmpty(u) || Uri.IsWellFormedUriString(u, UriKind.Absolute) ? u : new Uri(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(FilePath)), u)).AbsoluteUri;
    }

    internal static void Clear()
    {
        KakaoLocalUser.Instance = new KakaoLocalUser();
        KakaoFriends.Instance = new KakaoFriends();
        KakaoGameUserInfo.Instance = new KakaoGameUserInfo();
        KakaoGameFriends.Instance = new KakaoGameFriends();
        KakaoGameMessages.Instance = new KakaoGameMessages();
    }

    internal static T Copy<T>(object o)
    {
        return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(o, o.GetType(), Options), Options);
    }

    // Runs work when signed in (or when no token is needed); a null status answers complete, any other the error.
    internal static void Answer(KakaoResponseHandler.CompleteDelegate c, KakaoResponseHandler.ErrorDelegate e, Func<string> work, bool needToken = true)
    {
        string status = needToken && !SignedIn ? NoToken : work();
        if (status == null)
        {
            c?.Invoke();
        }
        else
        {
            e?.Invoke(status, Text(status));
        }
    }

    private static string Text(string status)
    {
        switch (status)
        {
        case Unknown: return "The receiver is not a friend of this account.";
        case Blocked: return "The receiver blocks messages.";
        case DayLimit: return "Today's messages have all been sent.";
        case MessageTooSoon: return "A message went to this friend too short a time ago.";
        case InviteTooSoon: return "An invite went to this friend too short a time ago.";
        case NoToken: return "Not signed in, or the access token has expired.";
        case NoAccount: return "No Kakao account on this device.";
        case NoMessage: return "No such game message.";
        default: return "The message could not be sent (" + status + ").";
        }
    }
}
