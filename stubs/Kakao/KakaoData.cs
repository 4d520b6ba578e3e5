// Stands in for the Kakao SDK's data holders: what the last load of each kind answered.
using System.Collections.Generic;

public class KakaoLocalUser
{
    public static KakaoLocalUser Instance { get; internal set; } = new KakaoLocalUser();
    public string userId, nickName, profileImageUrl, hashedTalkUserId, countryIso;
    public bool messageBlocked, verified;
}

public class KakaoFriends
{
    public static KakaoFriends Instance { get; internal set; } = new KakaoFriends();
    public List<Friend> friends = new List<Friend>();
    public List<Friend> appFriends = new List<Friend>();

    public class Friend
    {
        public string userid, nickname, profileImageUrl;
        public bool messageBlocked;
    }
}

public class KakaoGameInfo
{
    public static KakaoGameInfo Instance
    {
        get { return KakaoSettings.S.gameInfo; }
    }

    public int max_heart, rechargeable_heart, heart_regen_interval, game_message_interval, invitation_interval;
    public long next_score_reset_time, last_score_reset_time, last_score_reset_timestamp, next_score_reset_timestamp;
    public string min_version_for_ios, current_version_for_ios, min_version_for_android, current_version_for_android, notice;
}

public class KakaoGameUserInfo
{
    public static KakaoGameUserInfo Instance { get; internal set; } = new KakaoGameUserInfo();
    public string user_id, nickname, profile_image_url;
    public bool message_blocked;
    public long exp, heart, heart_regen_starts_at, message_count;
    public byte[] publicData, privateData;
}

public class KakaoGameFriends
{
    public static KakaoGameFriends Instance { get; internal set; } = new KakaoGameFriends();
    public Dictionary<string, LeaderboardFriend> leaderboardFriends = new Dictionary<string, LeaderboardFriend>();
    public Dictionary<string, KakaotalkFriend> kakaotalkFriends = new Dictionary<string, KakaotalkFriend>();

    public class LeaderboardFriend : KakaoFriends.Friend
    {
    }

    public class KakaotalkFriend : KakaoFriends.Friend
    {
    }
}

public class KakaoGameMessages
{
    public static KakaoGameMessages Instance { get; internal set; } = new KakaoGameMessages();
    public Dictionary<string, GameMessage> gameMessages = new Dictionary<string, GameMessage>();

    public class GameMessage
    {
        public string messageId, senderId, senderNickName, senderProfileImageUrl;
        public byte[] data;
        public long sentAt;
        public int messageCount;
    }
}
