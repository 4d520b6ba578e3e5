// The UI texts.
public static class CONSTSTRING
{
    /// <summary>
    /// Caption that AnnouncementInfo.ShowMeeseage uses when the announcement has no title.
    /// </summary>
    public const string UI_MB_UNTITLED = "訊息";
    public const string UI_COMMON_OK = "確定";
    public const string UI_COMMON_CANCEL = "取消";
    public const string UI_HINT_UPGRADECLICK_006 = "鑽石不夠，要前往商店購買嗎？";
    /// <summary>
    /// A format string: string.Format must supply two arguments for {0} and {1}, or it throws
    /// FormatException.
    /// </summary>
    public const string UI_MAIN_LVUP = "升級隊列：{0}/{1}";
    public const string UI_MAILBOX_MESSAGE = "通知";
    public const string BUILDMODE_TITLE = "建造";
    public const string BUILDMODE_ERROR_NEWBUILDTROOP = "兵營還在建造中，請稍後再試。";
    public const string COLLECTRESOURCE_FOOD_IS_FOOL = "糧倉已滿，請先升級城堡。";
    public const string COLLECTRESOURCE_GOLD_IS_FOOL = "石材倉庫已滿，請先升級城堡。";
    public const string KAKAO_INVITE_MSG_TITLE = "邀請好友";
    public const string KAKAO_GIFT_MSG_TITLE = "贈送禮物";
    public const string KAKAO_ERROR_MSG_14 = "今天已經傳送過給這位好友了。";
    public const string KAKAO_ERROR_MSG_16 = "這位好友拒收訊息。";
    public const string KAKAO_ERROR_MSG_17 = "今天的傳送次數已用完。";
    public const string KAKAO_ERROR_MSG_31 = "找不到這位好友。";
    public const string KAKAO_ERROR_MSG_32 = "這位好友已經被邀請過了。";
}
