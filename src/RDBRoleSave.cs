/*
 * The player's whole save: account and community details, totals and resources, timers, and one
 * record object per game system. Every record and the name string are created at construction, so
 * a new save has no null members. The two struct fields are copied by value whenever they are
 * assigned.
 */
using System;

public class RDBRoleSave
{
    public RAccInfo AccInfo;
    public RCommunity Community;
    public ushort Lv;
    /// <summary>
    /// Plain int totals, with no bounds enforced in this class.
    /// </summary>
    public int Exp, PointS, Gold, Food, Stone, ARMP, ReTryID, GuildID, FightBadge;
    public byte Local_Npc_ICON_ID, Explore_Lucky, DragonStyle, DragonSkillLv;
    public ushort CCN, DragonSoul;
    public uint GloryScore;
    public short FakeBattleMailCount;
    public string ReTryPlayerName = string.Empty;
    /// <summary>
    /// Until set, each DateTime holds DateTime.MinValue, its default value.
    /// </summary>
    public DateTime RoleBindTime, DailyGiftTime, LoginMonthTime, ShieldTime, TokenTime, MonthlyPass_PayDate, MonthlyPass_DueDate;
    public DateTime FiveSlotTime, Explore_Spec_FreeTime, GloriousFreeTime, FreeDrawTime, RoleCreateTime;
    // Pending guild applications (5 slots); the guild ID setter drops them once in a guild.
    public int[] JoinGuildID = new int[5];
    public byte[] CombatGuildPassive = new byte[20];
    public RDBMap Map = new RDBMap();
    public RDBTroopS TroopS = new RDBTroopS();
    /// <summary>
    /// Starts as 1024 zero counts, one per item ID.
    /// </summary>
    public RDBItemS ItemS = new RDBItemS();
    public RDBItemS2 ItemS2 = new RDBItemS2();
    public RDBTech_Tree Tech_Tree = new RDBTech_Tree();
    public RDBBeginer Beginer = new RDBBeginer();
    /// <summary>
    /// Starts with 16 words of pass bits and 512 star bytes.
    /// </summary>
    public RDBMission Mission = new RDBMission();
    public RDBAchievement Achievement = new RDBAchievement();
    public RDBMail Mail = new RDBMail();
    public RDBFlagS FlagS = new RDBFlagS();
    public RDB_Event_T_FlagS Event_T_FlagS = new RDB_Event_T_FlagS();
    public RDBOptionS OptionS = new RDBOptionS();
    public RDBOnlineReward OnlineReward = new RDBOnlineReward();
    public RDBStruggle Struggle = new RDBStruggle();
    public RDBLimitChest LimitChest = new RDBLimitChest();
    public RDBGloryBattleID GloryBattleID = new RDBGloryBattleID();
    public RDBResearchID ResearchID = new RDBResearchID();
    public RDBShieldInfo ShieldInfo = new RDBShieldInfo();
    public RInvitedFbIdAy InvitedFbIdAy = new RInvitedFbIdAy();
    public rEquipmentInfo Equipment = new rEquipmentInfo();
    public RDBSkillS SkillS = new RDBSkillS();
    public RDBKKGiftBox KKGiftBox = new RDBKKGiftBox();
    public RDBLastAtkRP LastAtkRP = new RDBLastAtkRP();
    /// <summary>
    /// The bag's constructor fills all 111 slots with empty generals, so slots are never null at
    /// the start.
    /// </summary>
    public RDBGeneralBag GeneralBag = new RDBGeneralBag();
    /// <summary>
    /// Holds 11 coins with IDs 0 to 10, each at level 0.
    /// </summary>
    public RDBHeroCoinBag CoinBag = new RDBHeroCoinBag();
}

public struct RAccInfo
{
    public string Account;
    public string Token;
    public int UserID;
    public string GameName;
}

public struct RCommunity
{
    public long CommunityID;
    public string CommunityName;
}
