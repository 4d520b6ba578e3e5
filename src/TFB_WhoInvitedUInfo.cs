/// <summary>
/// Declares a class with no members, so it carries nothing but its type.
/// </summary>
public class TFB_WhoInvitedUInfo
{
}
