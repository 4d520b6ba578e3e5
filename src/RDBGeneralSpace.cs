/// <summary>
/// A general kept in the bag: its identity, class and level, experience, the points given out and
/// its skills.
/// </summary>
public class RDBGeneralSpace
{
    public ushort GeneralID;
    public byte ClassLevel, Lv;
    public byte HpPlus, HumanPlus, BuildingPlus, ResetPlusVal;
    // The general's slot in the bag.
    public ushort ServerIndex;
    public string IconName = string.Empty, Name = string.Empty;
    public int Exp;
    public RSkill[] SkillS = new RSkill[0];

    public RDBGeneralSpace()
    {
    }

    public RDBGeneralSpace(int serverIndex)
    {
        this.ServerIndex = (ushort)serverIndex;
    }

    // Points given out to HP, human and building attack.
    public byte TotalPlus
    {
        // The three points are summed as int and cast to byte: 3 + 2 + 1 gives 6.
        get { return (byte)(this.HpPlus + this.HumanPlus + this.BuildingPlus); }
    }

    public RDBGeneralSpace CopySelf()
    {
        // MemberwiseClone would share the skill array, so it is cloned next; the strings can be
        // shared because they never change.
        RDBGeneralSpace copy = (RDBGeneralSpace)this.MemberwiseClone();
        copy.SkillS = (RSkill[])this.SkillS?.Clone();
        return copy;
    }
}
