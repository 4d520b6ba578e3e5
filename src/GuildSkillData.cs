// A guild skill; SkillID is the effect of its level 1 (level n is SkillID + n - 1).
public struct GuildSkillData
{
    public ushort ID;
    public string PicName;
    public string SkillName;
    public ushort SkillID;
}
