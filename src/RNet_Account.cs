/// <summary>
/// The account fields sent over the network: an ID and two names.
/// </summary>
public struct RNet_Account
{
    public long FBID;
    public string GameName;
    public string FBName;
}
