/*
 * Because this is a struct, assigning it copies the value fields, but the record fields still
 * point to the same objects. A receiver that keeps these records therefore shares them with the
 * message.
 */
using System;

// The player's main data as the server sends it: the save's fields except account and community.
public struct RNet_MainInfo
{
    public ushort Lv;
    /// <summary>
    /// FightBadge is missing here, though the save has it.
    /// </summary>
    public int Exp, PointS, Gold, Food, Stone, ARMP, ReTryID, GuildID;
    public byte Local_Npc_ICON_ID, Explore_Lucky, DragonStyle, DragonSkillLv;
    public ushort CCN, DragonSoul;
    /// <summary>
    /// FakeBattleMailCount is also missing here, though the save has it.
    /// </summary>
    public uint GloryScore;
    public string ReTryPlayerName;
    public DateTime RoleBindTime, DailyGiftTime, LoginMonthTime, ShieldTime, TokenTime, MonthlyPass_PayDate, MonthlyPass_DueDate;
    public DateTime FiveSlotTime, Explore_Spec_FreeTime, GloriousFreeTime, FreeDrawTime, RoleCreateTime;
    /// <summary>
    /// Unlike in the save, the arrays and record objects here start as null until they are filled.
    /// </summary>
    public int[] JoinGuildID;
    public byte[] CombatGuildPassive;
    public RDBMap Map;
    public RDBTroopS TroopS;
    public RDBItemS ItemS;
    public RDBItemS2 ItemS2;
    public RDBTech_Tree Tech_Tree;
    public RDBBeginer Beginer;
    public RDBMission Mission;
    public RDBAchievement Achievement;
    public RDBMail Mail;
    public RDBFlagS FlagS;
    public RDB_Event_T_FlagS Event_T_FlagS;
    public RDBOptionS OptionS;
    public RDBOnlineReward OnlineReward;
    public RDBStruggle Struggle;
    public RDBLimitChest LimitChest;
    public RDBGloryBattleID GloryBattleID;
    public RDBResearchID ResearchID;
    public RDBShieldInfo ShieldInfo;
    public RInvitedFbIdAy InvitedFbIdAy;
    public rEquipmentInfo Equipment;
    public RDBSkillS SkillS;
    public RDBKKGiftBox KKGiftBox;
    public RDBLastAtkRP LastAtkRP;
    public RDBGeneralBag GeneralBag;
    public RDBHeroCoinBag CoinBag;
}
