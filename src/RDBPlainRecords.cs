// Save records and packets the game keeps and hands on whole without reading their contents.

public class RDBAchievement
{
    public RDBAchievement Clone()
    {
        // While the class declares no fields, a member-wise copy is a complete copy.
        return (RDBAchievement)this.MemberwiseClone();
    }
}

public class RDBBeginer
{
    public RDBBeginer Clone()
    {
        return (RDBBeginer)this.MemberwiseClone();
    }
}

public class RDBOptionS
{
    public RDBOptionS Clone()
    {
        return (RDBOptionS)this.MemberwiseClone();
    }
}

public class RDBOnlineReward
{
    public RDBOnlineReward Clone()
    {
        return (RDBOnlineReward)this.MemberwiseClone();
    }
}

/// <summary>
/// This class declares no members and no Clone method.
/// </summary>
public class RDBShieldInfo
{
}

public class RDBStruggle
{
}

public class RDBLimitChest
{
}

public class RDBGloryBattleID
{
}

public class RDBSkillS
{
}

public class RDB_Event_T_FlagS
{
}

public class RInvitedFbIdAy
{
}

public class RDBLastAtkRP
{
}

public class RNet_GMKillerInfo
{
}

/// <summary>
/// RSkill declares no fields, so cloning an RSkill array keeps only its length.
/// </summary>
public struct RSkill
{
}
