/// <summary>
/// Two login kinds, LoginType_Kakao and LoginType_Guest, numbered 0 and 1 by declaration order.
/// </summary>
public enum eLoginType
{
    LoginType_Kakao,
    LoginType_Guest,
}
