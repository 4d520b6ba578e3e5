public struct RNet_GeneralReward
{
    public RNet_GeneralExp[] GeneralS;
}

// A general's new level, experience and skills; index is its bag slot.
public struct RNet_GeneralExp
{
    public ushort index;
    public byte Lv;
    public int Exp;
    public RSkill[] SkillS;

    public RSkill[] CloneSkills()
    {
        return (RSkill[])this.SkillS?.Clone();
    }
}
