// Settings of this build: Kakao message templates and the store market reported to the server.
public static class GameSet
{
    public const string KAKAO_TEMPLATE_ID_GIFT = "1001";
    public const string KAKAO_TEMPLATE_ID_INVITE = "1002";
    // 1 = Google Play.
    public const byte MARKET = 1;
}
