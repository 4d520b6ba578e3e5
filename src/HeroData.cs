// A hero of the hero coins; AtkSkillID is the effect of its attack skill at level 1.
public struct HeroData
{
    public ushort ID;
    public string HeroName;
    public string PicName;
    public ushort AtkSkillID;
}
