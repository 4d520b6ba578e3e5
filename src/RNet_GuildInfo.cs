public struct RNet_GuildInfo
{
    // Null while the player is in no guild.
    public RGuildBase Base;
}

public class RGuildBase
{
    public int ID;
    public RGuildActiveSkill[] ActiveSkill = new RGuildActiveSkill[15];
}

public struct RGuildActiveSkill
{
    public byte Lv;
}
