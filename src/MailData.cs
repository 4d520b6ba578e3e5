// A text of the message table (skill explanations, tips).
public struct MailData
{
    public ushort ID;
    public string message;
}
