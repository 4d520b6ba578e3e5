/*
 * Holds the signed-in player's state as a lazily created singleton, with most game data kept in
 * one RDBRoleSave that ClearSave swaps for a fresh one. Properties mostly forward to that save,
 * but some, such as Gold, Food, Stone and Points, also push the change to the UI, the scene or
 * event flags, so game code should assign through them. WriteMainData fills the save from a server
 * packet by writing fields directly, without those side effects. The reward methods unpack server
 * reward packets into items, troops, equipment, generals and resources, routing each entry by item
 * species or entry kind. A few values, such as connection details, server time and
 * challenge-failure messages, live in fields outside the save and survive ClearSave, while the
 * password, online time and win count are read from Main.SystemFile.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CGEngine.Memory;

/// <summary>
/// 玩家資料
/// </summary>
public class PlayerData : IMobileNetInfo, IGameReStart
{
    #region 欄位

    /// <summary>
    /// 玩家資料Instance
    /// </summary>
    static PlayerData s_Instance;

    /// <summary>
    /// 玩家存檔
    /// </summary>
    RDBRoleSave _Save;

    /// <summary>
    /// 是否己經開始
    /// </summary>
    bool _GameStart = false;
    /// <summary>
    /// 玩家密碼
    /// </summary>

    string _PassWord = "123123";
    /// <summary>
    /// 玩家ID
    /// </summary>
    int _PlayerID = 0;
    /// <summary>
    /// 協定序號
    /// </summary>
    int _ProtoSerial = 0;

    /// <summary>
    /// 伺服器時間
    /// </summary>
    double _ServerTime = 0;

    /// <summary>
    /// Challenge currently tracked for failure messages. A value of 0 means none:
    /// GetChallengeFailMessage then draws a fresh random message on each call, and
    /// ClearChallengeFail does nothing.
    /// </summary>
    public int tmpChallengeID;

    /// <summary>
    /// Maps a challenge ID to the failure message ID first chosen for it, so repeated failures of
    /// the same challenge show the same message until ClearChallengeFail removes the entry. It is
    /// kept outside _Save, so ClearSave does not empty it.
    /// </summary>
    public Dictionary<int, ushort> ChallengeFail = new Dictionary<int, ushort>();
    /// <summary>
    /// 連線Token
    /// </summary>
    string _Token = string.Empty;

    /// <summary>
    /// 伺服器離代端時間
    /// </summary>
    TimeSpan _timeDiff;

    /// <summary>
    /// 玩家Ip
    /// </summary>
    string _ip = "127.0.0.1";
    /// <summary>
    /// 玩家連線埠
    /// </summary>
    int _port = 6060;

    /// <summary>
    /// Held outside _Save, so ClearSave and GameReStart leave it untouched.
    /// </summary>
    RNet_GMKillerInfo _FightInfo;

	/// <summary>
	/// Written through the GuildInfo property, whose setter also updates GuildID from it.
	/// </summary>
	RNet_GuildInfo _GuildInfo;

	public RDBLastAtkRP LastRP;

    #endregion


    RDBGeneralBag _GeneralBag;

    #region 函數

    #region 建構函數

    /// <summary>
    /// 建構函數
    /// </summary>
    PlayerData()
    {
        // The constructor is private, so this save is built only through Instance. Later resets
        // replace the whole object in ClearSave rather than clearing its fields.
        _Save = new RDBRoleSave();
    }

    #endregion


    #region Instance

    /// <summary>
    /// 玩家資料Instance
    /// </summary>
    public static PlayerData Instance
    {
        get
        {
            // Lazy creation: the first read builds the object, and every later read returns that
            // same object.
            if (s_Instance == null)
            {
                s_Instance = new PlayerData();
            }
            return s_Instance;
        }
    }

    #endregion Instance

    #region 重置遊戲

    /// <summary>
    /// The IGameReStart reset only replaces the save. Fields outside _Save, such as PlayerID,
    /// ProtoSerial, IP, PORT, server time and the challenge-failure map, keep their values.
    /// </summary>
    public void GameReStart()
    {
        this.ClearSave();
    }
    #endregion 重置遊戲

    #region 清空存檔

    /// <summary>
    /// 清空存檔
    /// </summary>
    public void ClearSave()
    {
        // Replacing the whole object drops everything held in the save at once, including account,
        // token and community data. Anything read earlier from a property such as Map or ItemS
        // reflects the old save, not the new one.
        _Save = new RDBRoleSave();
        // Goes through the GameStart property, so the started state is cleared together with the
        // save.
        this.GameStart = false;

    }

    #endregion


    #region 己經開始遊戲

    /// <summary>
    /// 是否己經開始
    /// </summary>
    public bool GameStart
    {
        get
        {
            return _GameStart;
        }
        set
        {
            _GameStart = value;
        }
    }

    #endregion


    #region 帳號

    public string Account
    {
        // Account lives in the save's AccInfo, so ClearSave wipes it along with the rest of the
        // save.
        get { return _Save.AccInfo.Account; }
        set { _Save.AccInfo.Account = value; }
    }

    #endregion


    #region 密碼

    /// <summary>
    /// 密碼
    /// </summary>
    public string PassWord
    {
        get
        {
            // Read from the system file rather than the save, so ClearSave does not affect it. No
            // setter is offered here.
            return Main.SystemFile.Password;
        }
    }

    #endregion

    #region 玩家ID

    /// <summary>
    /// 玩家ID
    /// </summary>
    public int PlayerID
    {
        get
        {
            return _PlayerID;
        }
        set
        {
            _PlayerID = value;
        }
    }

    #endregion

    #region 玩家在線時間
    public int PlayerOnlineTime
    {
        // Online time and the win count below are stored in Main.SystemFile rather than the save,
        // so they survive ClearSave.
        get { return Main.SystemFile.OnlineTime; }
        set { Main.SystemFile.OnlineTime = value; }
    }
    #endregion 玩家在線時間

    #region 戰鬥勝利總次數
    public int BattleWinCount
    {
        get { return Main.SystemFile.BattleWinCount; }
        set { Main.SystemFile.BattleWinCount = value; }
    }
    #endregion 戰鬥勝利總次數

    #region Token

    /// <summary>
    /// Token
    /// </summary>
    public string Token
    {
        get
        {
            // The token is stored in the save's AccInfo, so ClearSave drops it, and WriteMainData
            // does not write it back.
            return _Save.AccInfo.Token;
        }
        set
        {
            _Save.AccInfo.Token = value;
        }
    }

    #endregion


    #region 協定序號

    /// <summary>
    /// 協定序號
    /// </summary>
    public int ProtoSerial
    {
        get
        {
            return _ProtoSerial;
        }
        set
        {
            _ProtoSerial = value;
        }
    }

    #endregion


#region 玩家Ip

    /// <summary>
    /// 玩家Ip
    /// </summary>
    public string IP
    {
        get
        {
            return _ip;
        }
        set
        {
            _ip = value;
        }
    }

    #endregion

    #region 玩家連線埠

    /// <summary>
    /// 玩家連線埠
    /// </summary>
    public int PORT
    {
        get
        {
            return _port;
        }
        set
        {
            _port = value;
        }
    }

    #endregion

    #region 伺服器時間
    /// <summary>
    /// 伺服器時間
    /// </summary>
    public DateTime ServerTime
    {
        get
        {
            // Kept as a double produced by the EngineTools converters, and turned back into a
            // DateTime on every read.
            return EngineTools.DelphiToCSharpTime(_ServerTime);
        }
        // The difference is taken from the DateTime, before it is converted, against
        // GlobalFunction.Send_001_Timestamp. For example, a server time of 12:00:05 against a send
        // timestamp of 12:00:02 gives a TimeDiff of three seconds. TimeDiff changes only when this
        // setter runs.
        set
        {
            //取得伺服器與代端的時間差
            _timeDiff = value - GlobalFunction.Send_001_Timestamp;


            _ServerTime = EngineTools.CSharpToDelphiTime(value);

        }
    }
    public void ClearChallengeFail()
    {
        // With no tracked challenge there is nothing to forget. Otherwise the stored message is
        // dropped and tracking ends, so the next failure of that challenge gets a new random
        // message.
        if (tmpChallengeID != 0)
        {
            this.ChallengeFail.Remove(tmpChallengeID);
            tmpChallengeID = 0;
        }
    }
    public ushort GetChallengeFailMessage()
    {
        // The candidate message ID is 515 plus a random offset from NGUITools.RandomRange(1, 10);
        // an offset of 4 gives 519. It is drawn on every call, even when a stored ID is returned
        // instead.
        ushort GetMessageID = (ushort)(515 + NGUITools.RandomRange(1, 10));
        
        ushort FindFailMessageID = GLOBALCONST.CONST_ZERO;

        if (tmpChallengeID != 0)
        {
            // A stored entry wins, so the same challenge keeps its first message. An entry holding
            // 0 is answered with the new random ID but is not overwritten, so it draws again on
            // the next call.
            if (this.ChallengeFail.TryGetValue(tmpChallengeID, out FindFailMessageID))
            {
                if (FindFailMessageID == 0)
                {
                    FindFailMessageID = GetMessageID;
                }
                return FindFailMessageID;
            }
            else
            {
                // First failure of this challenge: the random ID is remembered so later calls
                // return it. Add cannot collide here because TryGetValue has just failed.
                this.ChallengeFail.Add(tmpChallengeID, GetMessageID);
            }
        }

        // Reached on a first failure or when tmpChallengeID is 0. In the second case nothing is
        // stored.
        return GetMessageID;
    }
    #endregion 伺服器時間

    #region 新增公會被動技能方法(設定)
    public void Set_CombatGuildPassive(byte index, byte Value)
    {
        // No range check is made here. The index goes straight into the save's CombatGuildPassive,
        // which WriteMainData replaces with the packet's value.
        _Save.CombatGuildPassive[index] = Value;
    }
    #endregion 新增公會被動技能方法(設定)

    #region 新增公會被動技能方法(取得)
    public byte Get_CombatGuildPassive(byte index)
    {
        return _Save.CombatGuildPassive[index];
    }
    #endregion 新增公會被動技能方法(取得)

    /// <summary>
    /// 取得代端與伺服器的時間差
    /// </summary>
    public TimeSpan TimeDiff
    {
        get
        {
            // Zero until ServerTime has been set once, and ClearSave does not reset it.
            return _timeDiff;
        }
    }

    public int UserID
    {
        get { return _Save.AccInfo.UserID; }
        set { _Save.AccInfo.UserID = value; }
    }

    public string PlayerName
    {
        get { return _Save.AccInfo.GameName; }
        set { _Save.AccInfo.GameName = value; }
    }

    public long CommunityID
    {
        // CommunityID and CommunityName are also filled by WriteAccountData from the account
        // packet's FBID and FBName.
        get { return _Save.Community.CommunityID; }
        set { _Save.Community.CommunityID = value; }
    }

    public string CommunityName
    {
        get { return _Save.Community.CommunityName; }
        set { _Save.Community.CommunityName = value; }
    }

    public RInvitedFbIdAy InvitedFbIdAy
    {
        get { return _Save.InvitedFbIdAy; }
        set { _Save.InvitedFbIdAy = value; }
    }

    public DateTime RoleBindTime
    {
        get { return _Save.RoleBindTime; }
        set { _Save.RoleBindTime = value; }
    }

    /// <summary>
    /// 每日贈禮時間
    /// </summary>
    public DateTime DailyGiftTime
    {
        get { return _Save.DailyGiftTime; }
        set { _Save.DailyGiftTime = value; }
    }

    /// <summary>
    /// 30元續卡-最後收點數時間
    /// </summary>
    public DateTime LoginMonthTime
    {
        get { return _Save.LoginMonthTime; }
        set { _Save.LoginMonthTime = value; }
    }

    public string ReTryPlayerName
    {
        get { return _Save.ReTryPlayerName; }
        set { _Save.ReTryPlayerName = value; }
    }

    public ushort Lv
    {
        get { return _Save.Lv; }
        set { _Save.Lv = value; }
    }

    public int Exp
    {
        get { return _Save.Exp; }
        set { _Save.Exp = value; }
    }

    public int MaxExp
    {
        get
        {
            // Reads the NeedExp of the next level's table row. For example, at Lv 9 the row for
            // level 10 is read. Once Lv + 1 exceeds GLOBALCONST.MAX_NUMBER_PLAYER_PLAYERLV, 0 is
            // returned without touching the table.
            ushort lv = GlobalFunction.Int_To_Ushort(Lv + 1);
            if (lv > GLOBALCONST.MAX_NUMBER_PLAYER_PLAYERLV)
            {
                return 0;
            }
            return Main.TableManager.GetPlayerLvData(lv).NeedExp;
        }
    }

    /// <summary>
    /// 龍等級
    /// </summary>
    public byte DrogenLv
    {
        get
        {
            // Reports the level of the first map building whose ID is 103. If the map has no such
            // building, GLOBALCONST.CONST_ONE is returned instead.
            for (int i = 0; i < _Save.Map.BuildS.Length; i++)
            {
                if (_Save.Map.BuildS[i].ID == 103)
                {
                    return _Save.Map.BuildS[i].LV;
                }
            }

            return GLOBALCONST.CONST_ONE;
        }
        set
        {
            // Only the first building with ID 103 is changed, and its new level is mirrored into
            // PlayerPrefs under "DragonLv". If no such building exists, neither the save nor
            // PlayerPrefs changes.
            for (int i = 0; i < _Save.Map.BuildS.Length; i++)
            {
                if (_Save.Map.BuildS[i].ID == 103)
                {
                    _Save.Map.BuildS[i].LV = value;
                    PlayerPrefs.SetInt("DragonLv", value);
                    break;
                }
            }
        }
    }

    public byte CastleLv
    {
        get
        {
            // Same scan as DrogenLv, but for building ID 101. MaxFood and MaxStone read the level
            // table through this value.
            for (int i = 0; i < _Save.Map.BuildS.Length; i++)
            {
                if (_Save.Map.BuildS[i].ID == 101)
                {
                    return _Save.Map.BuildS[i].LV;
                }
            }

            return GLOBALCONST.CONST_ONE;
        }
        set
        {
            // Unlike the DrogenLv setter, nothing is written to PlayerPrefs. A missing building
            // leaves the save unchanged.
            for (int i = 0; i < _Save.Map.BuildS.Length; i++)
            {
                if (_Save.Map.BuildS[i].ID == 101)
                {
                    _Save.Map.BuildS[i].LV = value;
                    break;
                }
            }
        }
    }

    public int Points
    {
        get { return _Save.PointS; }
        set
        {
            // The value is stored first. The rank flags below are checked only while
            // Main.UIManager.UIRank is not null, so points set without it never raise those flags.
            _Save.PointS = value;
            if (Main.UIManager.UIRank != null)
            {
                //讓排行的訓練師改為較高的顏色
                if (_Save.PointS <= Main.TableManager.GetParm(113).N1)
                {
                    //do nothing
                }
                else if (_Save.PointS <= Main.TableManager.GetParm(114).N1)
                {
                    // Bands are tested against the N1 thresholds of parms 113 to 117 in order, and
                    // only the flag of the band the new total falls in is set. Say parm 113 holds
                    // 100 and parm 114 holds 300: a total of 250 sets Integral_ReachRank1. Flags
                    // are only ever set here, never cleared, and a total that lands straight in a
                    // higher band leaves the lower flags unset.
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(EventTree.Event_Flag.Integral_ReachRank1))
                    {
                        Main.SaveData.FlagS.SetFlag_Infinity(EventTree.Event_Flag.Integral_ReachRank1, true);
                    }
                }
                else if (_Save.PointS <= Main.TableManager.GetParm(115).N1)
                {
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(EventTree.Event_Flag.Integral_ReachRank2))
                    {
                        Main.SaveData.FlagS.SetFlag_Infinity(EventTree.Event_Flag.Integral_ReachRank2, true);
                    }
                }
                else if (_Save.PointS <= Main.TableManager.GetParm(116).N1)
                {
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(EventTree.Event_Flag.Integral_ReachRank3))
                    {
                        Main.SaveData.FlagS.SetFlag_Infinity(EventTree.Event_Flag.Integral_ReachRank3, true);
                    }
                }
                else if (_Save.PointS <= Main.TableManager.GetParm(117).N1)
                {
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(EventTree.Event_Flag.Integral_ReachRank4))
                    {
                        Main.SaveData.FlagS.SetFlag_Infinity(EventTree.Event_Flag.Integral_ReachRank4, true);
                    }
                }
                else
                {
                    // Any total above the parm 117 threshold lands in this last band.
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(EventTree.Event_Flag.Integral_ReachRank5))
                    {
                        Main.SaveData.FlagS.SetFlag_Infinity(EventTree.Event_Flag.Integral_ReachRank5, true);
                    }
                }
            }
        }
    }

    public int Gold
    {
        get { return _Save.Gold; }
        set
        {
            // The change, not the new total, goes to the UI, so it has to be computed before the
            // store overwrites the old value. Going from 500 to 700 reports +200 with icon
            // "ICON_016"; a drop reports a negative number.
            int newGold = value - _Save.Gold;
            Main.UIManager.AddResChgObj("ICON_016", newGold, GLOBALCONST.CONST_ZERO);
            _Save.Gold = value;
        }
    }
    public byte Local_Npc_ICON_ID
    {
        get { return _Save.Local_Npc_ICON_ID; }
        set { _Save.Local_Npc_ICON_ID = value; }
    }

    /// <summary>
    /// 保護罩資訊
    /// </summary>
    public RDBShieldInfo ShieldInfo
    {
        get { return _Save.ShieldInfo; }
        set { _Save.ShieldInfo = value; }
    }

    /// <summary>
    /// 保護時間
    /// </summary>
    public DateTime ShieldTime
    {
        get { return _Save.ShieldTime; }
        set { _Save.ShieldTime = value; }
    }

    public int Food
    {
        get { return _Save.Food; }
        set 
        {
            // Same delta-before-store pattern as Gold, and the scene's FakeFood is also set to the
            // new total.
            Main.UIManager.AddResChgObj("ICON_008", value - _Save.Food, 0);
            _Save.Food = value;
            Main.MainSceneManager.FakeFood = value;
        }
    }

    public int MaxFood
    {
        // The cap comes from the level table row for CastleLv, so it follows every castle level
        // change.
        get { return Main.TableManager.GetLevelData(CastleLv).foodmax; }
    }

    public int Stone
    {
        get { return _Save.Stone; }
        set 
        {
            // Besides reporting the delta and syncing FakeStone, each stone change reruns
            // SceneManage.Instance.UpdatableBuildCheck after storing.
            int newStone = value - _Save.Stone;
            Main.UIManager.AddResChgObj("ICON_009", newStone, 0);
            _Save.Stone = value;
            Main.MainSceneManager.FakeStone = value; 
            SceneManage.Instance.UpdatableBuildCheck();
        }
    }

    public int MaxStone
    {
        get { return Main.TableManager.GetLevelData(CastleLv).stonemax; }
    }

    public RDBTroopS TroopS
    {
        get { return _Save.TroopS; }
        set { _Save.TroopS = value; }
    }

    public RDBItemS ItemS
    {
        get { return _Save.ItemS; }
        set { _Save.ItemS = value; }
    }

    /// <summary>
    /// 體力限時記錄
    /// </summary>
    public RDBItemS2 ItemS2
    {
        get { return _Save.ItemS2; }
        set { _Save.ItemS2 = value; }
    }

    public RDBTech_Tree Tech_Tree
    {
        get { return _Save.Tech_Tree; }
        set { _Save.Tech_Tree = value; }
    }

    public RDBBeginer Beginer
    {
        get { return _Save.Beginer; }
        set { _Save.Beginer = value; }
    }

    public RDBMap Map
    {
        get { return _Save.Map; }
        set 
        { 
            // Replacing the map reruns the upgradable-building check. Build_LvUpS, Build_BuffS,
            // DrogenLv and CastleLv all read through the map, so they reflect the new one straight
            // away.
            _Save.Map = value;
            SceneManage.Instance.UpdatableBuildCheck();
        }
    }

    public RDBMission Mission
    {
        get { return _Save.Mission; }
        set { _Save.Mission = value; }
    }

    public RDBBuild_LvUpS Build_LvUpS
    {
        // An alias into the map's level-up queue rather than a separate save field.
        get { return _Save.Map.LvUpInfoS; }
        set { _Save.Map.LvUpInfoS = value; }
    }

    public RDBBuild_BuffS Build_BuffS
    {
        get { return _Save.Map.BuffInfoS; }
        set { _Save.Map.BuffInfoS = value; }
    }

    public DateTime TokenTime
    {
        // Read-only here; only WriteMainData or a whole-save replacement changes it.
        get { return _Save.TokenTime; }
    }

    public DateTime MonthlyPass_PayDate
    {
        get { return _Save.MonthlyPass_PayDate; }
        set { _Save.MonthlyPass_PayDate = value; }
    }

    public DateTime MonthlyPass_DueDate
    {
        get { return _Save.MonthlyPass_DueDate; }
        set { _Save.MonthlyPass_DueDate = value; }
    }

    public ushort CCN
    {
        get { return _Save.CCN; }
        set { _Save.CCN = value; }
    }

    public DateTime FiveSlotTime
    {
        get { return _Save.FiveSlotTime; }
        set { _Save.FiveSlotTime = value; }
    }

    public int ARMP
    {
        get { return _Save.ARMP; }
        set { _Save.ARMP = value; }
    }

    public byte MagicBottleNum
    {
        // The magic bottle count is slot 14 of the item quantities, so changes made through ItemS
        // show up here, and the reverse.
        get { return _Save.ItemS.Quant[14]; }
        set { _Save.ItemS.Quant[14] = value; }
    }
    


    #region 任務是否通過

    /// <summary>
    /// 任務是否通過
    /// </summary>
    /// <param name="ID">任務ID</param>
    /// <returns>是否通過</returns>
    public bool MissionPassed(int ID)
    {
        return _Save.Mission.Pass(ID);
    }

    #endregion


    #region 任務獲得的分數

    /// <summary>
    /// 任務獲得的分數
    /// </summary>
    /// <param name="ID">任務ID</param>
    /// <returns>分數</returns>
    public byte MissionRank(int ID)
    {
        return _Save.Mission.Rank(ID);
    }

    #endregion


    #region 設定任務通過

    /// <summary>
    /// 設定任務通過
    /// </summary>
    /// <param name="ID">任務ID</param>
    public void SetMissionPassed(int ID)
    {
        _Save.Mission.SetPass(ID);
    }

    #endregion


    #region 設定任務評價

    /// <summary>
    /// 設定任務評價
    /// </summary>
    /// <param name="ID">任務ID</param>
    /// <param name="Rank">等級</param>
    public void SetMissionRank(int ID, byte Rank)
    {
		if (Rank == 3)
		{
			Rank = 3;
		}
        // The rank is stored as the mission's star value through SetStar; MissionRank reads it
        // back.
        _Save.Mission.SetStar(ID, Rank);
    }

    #endregion


    #region 科技樹是否開啟

    /// <summary>
    /// 科技樹是否開啟
    /// </summary>
    /// <param name="ID">科技樹ID</param>
    /// <returns>科技樹是否開啟</returns>
    public bool IsTechTreeOpend(int ID)
    {
        return _Save.Tech_Tree.Opened(ID);
    }

    #endregion


    #region 設定科技樹開啟

    /// <summary>
    /// 設定科技樹開啟
    /// </summary>
    /// <param name="ID">科技樹ID</param>
    public void SetTechTreeOpen(int ID)
    {
        // The save's Open field is passed by ref so SetBit can write the bit for ID back into it.
        // IsTechTreeOpend reads the same data through Opened.
        RDBFlagS.SetBit(ref _Save.Tech_Tree.Open, ID, true);
    }

    #endregion


    /// <summary>
    /// 取得空的RDBBuild_LvUpS
    /// </summary>
    /// <returns>若沒有空的回-1</returns>
    public int FindEmty_BuildLvUpInfoS()
    {
        // Each building-slot flag that is not yet set removes one slot from the end of the scan.
        // With four queues and only Serial1_Building_Slot set, Max drops to 2, so only indices 0
        // and 1 are searched. Only the number of unset flags matters, not which ones.
        int Max = _Save.Map.LvUpInfoS.Length;
        if (!Main.SaveData.FlagS.GetFlag_Infinity(EventTree.Event_Flag.Serial3_Building_Slot))
        {
            Max --;
        }
        if (!Main.SaveData.FlagS.GetFlag_Infinity(EventTree.Event_Flag.Serial2_Building_Slot))
        {
            Max--;
        }
        if (!Main.SaveData.FlagS.GetFlag_Infinity(EventTree.Event_Flag.Serial1_Building_Slot))
        {
            Max--;
        }

        for (int i = 0; i < Max; i++)
        {
            // A Serial equal to CONST_ZERO marks a free queue, and the first one found is
            // returned.
            if (_Save.Map.LvUpInfoS[i].Serial == GLOBALCONST.CONST_ZERO)
            {
                return i;
            }
        }

        return GLOBALCONST.CONST_MINUS_ONE;
    }

    /// <summary>
    /// 取得空的RDBMap_BuildBuffInfoS
    /// </summary>
    /// <returns>若沒有空的回-1</returns>
    public int FindEmty_BuildBuffInfoS()
    {
        for (int i = 0; i < _Save.Map.BuffInfoS.Length; i++)
        {
            // Same free-slot rule as the level-up queues, but every buff slot is searched, with no
            // flag gating.
            if (_Save.Map.BuffInfoS[i].Serial == GLOBALCONST.CONST_ZERO)
            {
                return i;
            }
        }

        return GLOBALCONST.CONST_MINUS_ONE;
    }
    /// <summary>
    /// 依隊號查詢索引值
    /// </summary>
    /// <param name="serial"></param>
    /// <returns>查詢不到則回傳-1</returns>
    public int Find_BuildLvUpInfoS(int serial)
    {
        // Serials of zero or below are refused up front. Empty slots hold a zero serial, so
        // searching for 0 would otherwise return a free slot rather than a real queue.
        if (serial <= GLOBALCONST.CONST_ZERO)
        {
            return GLOBALCONST.CONST_MINUS_ONE;
        }

        for (int i = 0; i < _Save.Map.LvUpInfoS.Length; i++)
        {
            if (_Save.Map.LvUpInfoS[i].Serial == serial)
            {
                return i;
            }
        }
        return GLOBALCONST.CONST_MINUS_ONE;
    }
    /// <summary>
    /// 依隊號查詢索引值
    /// </summary>
    /// <param name="serial"></param>
    /// <returns>查詢不到則回傳-1</returns>
    public int Find_BuildBuffInfoS(int serial)
    {
        // Same guard as Find_BuildLvUpInfoS, because zero also marks an empty buff slot.
        if (serial <= GLOBALCONST.CONST_ZERO)
        {
            return GLOBALCONST.CONST_MINUS_ONE;
        }

        for (int i = 0; i < _Save.Map.BuffInfoS.Length; i++)
        {
            if (_Save.Map.BuffInfoS[i].Serial == serial)
            {
                return i;
            }
        }
        return GLOBALCONST.CONST_MINUS_ONE;
    }
    /// <summary>
    /// 取得時間最近即將升級完畢之隊列
    /// </summary>
    /// <returns></returns>
    public int Get_ShortestTimeBuild()
    {
        int Pos = GLOBALCONST.CONST_MINUS_ONE;
        int TGap = GLOBALCONST.CONST_ZERO;
        // Starting value for the running minimum, so a gap of this size or more is never picked.
        int ShortestTime = 9999999;

        for (int i = 0; i < _Save.Map.LvUpInfoS.Length; i++)
        {
            // Only queues whose end time is above zero take part, and the gap is the seconds from
            // the current server time to the end. The first queue with the smallest gap wins any
            // tie, and CONST_MINUS_ONE comes back when no queue is running.
            if (_Save.Map.LvUpInfoS[i]._EndTime > GLOBALCONST.CONST_ZERO_DOUBLE)
            {
                TGap = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, _Save.Map.LvUpInfoS[i].EndTime);
                if (TGap < ShortestTime)
                {
                    ShortestTime = TGap;
                    Pos = i;
                }
            }
        }

        return Pos;
    }

    /// <summary>
    /// 成就資訊
    /// </summary>
    public RDBAchievement Achievement
    {
        get { return _Save.Achievement; }
        set { _Save.Achievement = value; }
    }

    /// <summary>
    /// 郵件
    /// </summary>
    public RDBMail Mail
    {
        get { return _Save.Mail; }
        set { _Save.Mail = value; }
    }

    /// <summary>
    /// 打囚魔者
    /// </summary>
    public int ReTryID
    {
        get { return _Save.ReTryID; }
        set { _Save.ReTryID = value; }
    }

    /// <summary>
    /// 紀錄訊號
    /// </summary>
    public RDBFlagS FlagS
    {
        get { return _Save.FlagS; }
        set { _Save.FlagS = value; }
    }

    public RDB_Event_T_FlagS Event_T_FlagS
    {
        get { return _Save.Event_T_FlagS; }
        set { _Save.Event_T_FlagS = value; }
    }

    /// <summary>
    /// 設定
    /// </summary>
    public RDBOptionS Options
    {
        get { return _Save.OptionS; }
        set { _Save.OptionS = value; }
    }

    public RDBOnlineReward OnlineReward
    {
        get { return _Save.OnlineReward; }
        set { _Save.OnlineReward = value; }
    }

    public RDBStruggle Struggle
    {
        get { return _Save.Struggle; }
        set { _Save.Struggle = value; }
    }

    public RDBLimitChest LimitChest
    {
        get { return _Save.LimitChest; }
        set { _Save.LimitChest = value; }
    }

    public RDBGloryBattleID GloryBattleID
    {
        get { return _Save.GloryBattleID; }
        set { _Save.GloryBattleID = value; }
    }

    public RDBResearchID ResearchID
    {
        get { return _Save.ResearchID; }
        set { _Save.ResearchID = value; }
    }

    public uint GloryScore
    {
        get { return _Save.GloryScore; }
        set { _Save.GloryScore = value; }
    }

    public short FakeBattleMailCount
    {
        get { return _Save.FakeBattleMailCount; }
        set { _Save.FakeBattleMailCount = value; }
    }
    /// <summary>
    /// 裝備系統(新手)
    /// </summary>
    public rEquipmentInfo Equipment
    {
        get { return _Save.Equipment; }
        set { _Save.Equipment = value; }
    }
    /// <summary>
    /// 寫入帳號資訊
    /// </summary>
    /// <param name="data">帳號資訊</param>
    public void WriteAccountData(RNet_Account data)
    {
        // The packet's FBID and FBName become the community ID and name, and its game name goes
        // into AccInfo.
        _Save.Community.CommunityID = data.FBID;
        _Save.AccInfo.GameName = data.GameName;
        _Save.Community.CommunityName = data.FBName;
    }

    /// <summary>
    /// 寫入玩家資料
    /// </summary>
    /// <param name="data">玩家資料</param>
    public void WriteMainData(ref RNet_MainInfo data)
    {
        // Writes go straight into the save's fields and bypass the Gold, Food, Stone and Points
        // setters, so loading a packet raises no UI deltas, scene sync or rank flags. Members read
        // through Clone() take that call's result, and the rest are assigned directly. Account,
        // community and token data are not written here.
        _Save.Lv = data.Lv;
        _Save.Exp = data.Exp;
        _Save.PointS = data.PointS;
        _Save.Gold = data.Gold;
        _Save.ShieldTime = data.ShieldTime;
        _Save.Food = data.Food;
        _Save.Stone = data.Stone;
        _Save.TroopS = data.TroopS.Clone();
        _Save.ItemS = data.ItemS.Clone();
        _Save.Tech_Tree = data.Tech_Tree.Clone();
        _Save.Map = data.Map.Clone();
        _Save.Mission = data.Mission.Clone();
        _Save.Achievement = data.Achievement.Clone();
        _Save.Beginer = data.Beginer.Clone();
        _Save.Mail = data.Mail.Clone();
        _Save.ReTryID = data.ReTryID;
        _Save.FlagS = data.FlagS.Clone();
        // This is the one member set through a property, and the Options setter only assigns, so
        // the effect matches a direct write.
        this.Options = data.OptionS.Clone();
        _Save.OnlineReward = data.OnlineReward.Clone();
        _Save.Local_Npc_ICON_ID = data.Local_Npc_ICON_ID;
        _Save.ShieldInfo = data.ShieldInfo;
        _Save.ReTryPlayerName = data.ReTryPlayerName;
        _Save.Struggle = data.Struggle;

        _Save.GloryBattleID = data.GloryBattleID;
        _Save.GloryScore = data.GloryScore;
        _Save.TokenTime = data.TokenTime;
        _Save.RoleBindTime = data.RoleBindTime;
        _Save.InvitedFbIdAy = data.InvitedFbIdAy;
        _Save.LimitChest = data.LimitChest;
        _Save.MonthlyPass_PayDate = data.MonthlyPass_PayDate;
        _Save.MonthlyPass_DueDate = data.MonthlyPass_DueDate;
        _Save.GuildID = data.GuildID;
        _Save.JoinGuildID = data.JoinGuildID;
        _Save.Equipment = data.Equipment;
        _Save.Explore_Lucky = data.Explore_Lucky;
        _Save.Explore_Spec_FreeTime = data.Explore_Spec_FreeTime;
        _Save.ResearchID = data.ResearchID;
        _Save.ItemS2 = data.ItemS2;
        _Save.SkillS = data.SkillS;
        _Save.KKGiftBox = data.KKGiftBox;
        _Save.DragonStyle = data.DragonStyle;

        _Save.DailyGiftTime = data.DailyGiftTime;
        _Save.LoginMonthTime = data.LoginMonthTime;
        _Save.Event_T_FlagS = data.Event_T_FlagS;

        _Save.CCN = data.CCN;
        _Save.DragonSoul = data.DragonSoul;

        _Save.FiveSlotTime = data.FiveSlotTime;
        _Save.ARMP = data.ARMP;

        _Save.CombatGuildPassive = data.CombatGuildPassive;
        _Save.DragonSkillLv = data.DragonSkillLv;

        _Save.LastAtkRP = data.LastAtkRP;

        _Save.GeneralBag = data.GeneralBag;
        _Save.CoinBag = data.CoinBag;

        _Save.GloriousFreeTime = data.GloriousFreeTime;
        _Save.FreeDrawTime = data.FreeDrawTime;
        _Save.RoleCreateTime = data.RoleCreateTime;
    }

    /// <summary>
    /// 獲得戰鬥的獎勵
    /// </summary>
    /// <param name="Reward">戰鬥獎勵</param>
    public void GetBattleReward(RNet_Reward Reward) 
    {
        // Resources, level and experience are assigned, not added, through the property setters.
        // The reward values therefore become the new totals, and each setter's side effects fire:
        // UI deltas for food, stone and gold, and rank flags for points.
        GlobalFunction.SetupItemNums(Reward.ItemID, Reward.ItemNum);
        this.Points = Reward.AddPoint;
        this.Food = Reward.Food;
        this.Stone = Reward.Stone;
        this.Gold = Reward.Money;
        this.Lv = Reward.LV;
        this.Exp = Reward.Exp;
    }

    /// <summary>
    /// 取得研究中的道具
    /// </summary>
    /// <param name="ResearchItem"></param>
    public void GetResearchItem(RDBResearchID ResearchItem) 
    {
        // 防止郵件中有錯誤所導致的重複領取
        if (UI_MailBox.GetResearchItemId == 0) return;

        // Only entries whose ResearchItem.ID is 0 are processed. The item always comes from
        // UI_MailBox.GetResearchItemId, and ResearchItem.Num gives the amount for each processed
        // entry.
        for (int i = 0; i < ResearchItem.ID.Length; i++)
        {
            if (ResearchItem.ID[i] != 0) continue;

            // The species of the mailbox item decides how the amount is applied: 8 goes to troops,
            // 9 to item quantities, 12 to equipment, 1 to food, 2 to stone, and any other species
            // to the common-item path.
            byte kind = Main.TableManager.GetItemData(UI_MailBox.GetResearchItemId).Species;
            switch (kind)
            {
                case 8:
                    #region 取得兵種
                    // The reduced ID is kept apart, so later entries in this same call look up the
                    // same troop item.
                    int troopID = UI_MailBox.GetResearchItemId;
                    // Troop IDs above 500 are lowered by 500 before the add, so item 503 adds to
                    // troop 3.
                    if (troopID > 500)
                    {
                        troopID -= 500;
                    }
                    TroopS.AddTroopQuant(troopID, GlobalFunction.Int_To_Byte(ResearchItem.Num[i]));
                    #endregion
                    break;
                case 9:
                    #region 取得道具
                    // Item quantities stop at 255. The sum is taken in int and added only while it
                    // stays below 255; otherwise the slot is set to 255. Holding 250 and receiving
                    // 10 gives 260, so the slot becomes 255.
                    if (ItemS.Quant[UI_MailBox.GetResearchItemId] + GlobalFunction.Int_To_Byte(ResearchItem.Num[i]) < 255)
                    {
                        ItemS.Quant[UI_MailBox.GetResearchItemId] += GlobalFunction.Int_To_Byte(ResearchItem.Num[i]);
                    }
                    else
                    {
                        ItemS.Quant[UI_MailBox.GetResearchItemId] = 255;
                    }
                    #endregion
                    break;
                case 12:
                    #region 取得裝備
                    Equipment.AddEquipment(UI_MailBox.GetResearchItemId, GlobalFunction.Ushort_To_Byte(ResearchItem.Num[i]));
                    #endregion
                    break;
                default:
                    #region 特殊道具
                    switch (kind)
                    {
                        case 1:
                            // Food and stone go through their setters, so the increase is reported
                            // to the UI and the scene totals follow.
                            Food += ResearchItem.Num[i];
                            break;
                        case 2:
                            Stone += ResearchItem.Num[i];
                            break;
                        default:
                            GlobalFunction.AddCommItem(UI_MailBox.GetResearchItemId, GlobalFunction.Ushort_To_Byte(ResearchItem.Num[i]));
                            break;
                    }
                    #endregion
                    break;
            }
        }

        // Cleared after the loop, so a second call for the same mail stops at the guard without
        // granting anything.
        UI_MailBox.GetResearchItemId = 0;
    }


    /// <summary>
    /// 獲得寶箱戰鬥的獎勵
    /// </summary>
    /// <param name="Reward">寶箱戰鬥獎勵</param>
    public void GetBattleRewardByTreasure(RNet_Reward Reward, bool isGlory)
    {
        // For glory battles AddPoint becomes the new GloryScore. Otherwise AddPoint is ignored,
        // and Points is never touched by this method.
        if (isGlory) this.GloryScore = GlobalFunction.Int_To_Uint(Reward.AddPoint);

        this.Food = Reward.Food;
        this.Stone = Reward.Stone;
        this.Gold = Reward.Money;
        this.Lv = Reward.LV;
        this.Exp = Reward.Exp;

        #region 獲得道具
        for (int i = 0; i < Reward.TreasureS.Length; i++)
        {
            // Each treasure is routed by the species of its item table row, and species not listed
            // in the switch are skipped.
            ItemData fTemp = Main.TableManager.GetItemData(Reward.TreasureS[i].ID);

            switch (fTemp.Species)
            {
                case 9:
                case 13:
                    // Species 9 and 13 share the item quantity array and its 255 cap.
                    if ((ItemS.Quant[(int)Reward.TreasureS[i].ID] + GlobalFunction.Int_To_Byte(Reward.TreasureS[i].Num)) < 255)
                    {
                        ItemS.Quant[(int)Reward.TreasureS[i].ID] += GlobalFunction.Int_To_Byte(Reward.TreasureS[i].Num);
                    }
                    else
                    {
                        ItemS.Quant[(int)Reward.TreasureS[i].ID] = 255;
                    }
                    break;
                case 8: // 兵種
                    // Troop rewards find their troop slot through the item row's Parm1 rather than
                    // the item ID.
                    TroopS.Quant[Main.TableManager.GetItemData(Reward.TreasureS[i].ID).Parm1] += GlobalFunction.Int_To_Byte(Reward.TreasureS[i].Num);
                    break;

                case 12:
                    Equipment.AddEquipment(Reward.TreasureS[i].ID, GlobalFunction.Int_To_Byte(Reward.TreasureS[i].Num));
                    break;
                case 14:
                    ItemS2.AddItem(Reward.TreasureS[i].ID, GlobalFunction.Int_To_Byte(Reward.TreasureS[i].Num));
                    break;
                case 17: // 武將
                    // Num is not passed here; the other arguments are fixed at 0, 1 and 0.
                    GeneralBag.AddGeneral(Reward.TreasureS[i].ID, 0, 1, 0);
                    break;
                case 11:
                    GlobalFunction.AddCommItem(Reward.TreasureS[i].ID, Reward.TreasureS[i].Num);
                    break;

            }
        }
        #endregion
    }

    /// <summary>
    /// 獲得超值獎勵
    /// </summary>
    /// <param name="Reward">超值獎勵</param>
    public void GetSimpleReward(RNet_SimpleReward Reward)
    {
        // Unlike GetBattleReward, level, experience and points are left alone, while food, stone
        // and gold are assigned as totals through their setters.
        GlobalFunction.SetupItemNums(Reward.ItemID, Reward.ItemNum);
        this.Food = Reward.Food;
        this.Stone = Reward.Stone;
        this.Gold = Reward.Gold;
    }

    public void GetTasksReward(RNet_StruggleReward Reward)
    {
        for (int i = 0; i < Reward.TreasureS.Length; i++)
        {
            // Routed by the entry's Kind, not by the item table, and kinds not listed are skipped.
            switch (Reward.TreasureS[i].Kind)
            {
                case 1:
                    if ((ItemS.Quant[(int)Reward.TreasureS[i].ID] + GlobalFunction.Int_To_Byte(Reward.TreasureS[i].Num)) < 255)
                    {
                        ItemS.Quant[(int)Reward.TreasureS[i].ID] += GlobalFunction.Int_To_Byte(Reward.TreasureS[i].Num);
                    }
                    else
                    {
                        ItemS.Quant[(int)Reward.TreasureS[i].ID] = 255;
                    }
                    break;
                case 6: // 兵種
                    // The lowered ID is written back into the reward entry itself, so the caller's
                    // TreasureS holds the reduced value after this call.
                    if (Reward.TreasureS[i].ID > 500)
                    {
                        Reward.TreasureS[i].ID -= 500;
                    }
                    TroopS.Quant[Reward.TreasureS[i].ID] += GlobalFunction.Int_To_Byte(Reward.TreasureS[i].Num);
                    break;
                case 17: // 武將
                    GeneralBag.AddGeneral(Reward.TreasureS[i].ID, 0, 1, 0);
                    break;
                case 11:
                    GlobalFunction.AddCommItem(Reward.TreasureS[i].ID, Reward.TreasureS[i].Num);
                    break;
            }
        }
    }

    /// <summary>
    /// 獲得掠奪獎勵(勝利押包給,戰敗走人)
    /// </summary>
    /// <param name="Reward">掠奪獎勵</param>
    public void GetStruggleReward(RNet_StruggleReward Reward, bool isGetResNow = true)
    {
        // Kind 1 is resolved through the item table's species, kind 5 adds experience, and other
        // kinds are ignored. Food, stone and gold are handled after the loop.
        for (int i = 0; i < Reward.TreasureS.Length; i++)
        {
            ItemData fTemp;
            switch (Reward.TreasureS[i].Kind)
            {
                case 1:
                    {
                        fTemp = Main.TableManager.GetItemData(Reward.TreasureS[i].ID);

                        switch (fTemp.Species)
                        {
                            case 12:
                                Equipment.AddEquipment(Reward.TreasureS[i].ID, GlobalFunction.Int_To_Byte(Reward.TreasureS[i].Num));
                                break;
                            case 14:
                                ItemS2.AddItem(Reward.TreasureS[i].ID, GlobalFunction.Int_To_Byte(Reward.TreasureS[i].Num));
                                break;

                            case 8: // 兵種
                                // The troop ID is the item ID minus 500, so item 502 adds to troop
                                // 2.
                                TroopS.AddTroopQuant(Reward.TreasureS[i].ID - 500, GlobalFunction.Int_To_Byte(Reward.TreasureS[i].Num));
                                break;
                            case 17: // 武將
                                GeneralBag.AddGeneral(Reward.TreasureS[i].ID, 0, 1, 0);
                                break;
                            case 11:
                                GlobalFunction.AddCommItem(Reward.TreasureS[i].ID, Reward.TreasureS[i].Num);
                                break;
                            default:
                                // Any other species falls into the item quantity array with the
                                // usual 255 cap.
                                if ((ItemS.Quant[(int)Reward.TreasureS[i].ID] + GlobalFunction.Int_To_Byte(Reward.TreasureS[i].Num)) < 255)
                                {
                                    ItemS.Quant[(int)Reward.TreasureS[i].ID] += GlobalFunction.Int_To_Byte(Reward.TreasureS[i].Num);
                                }
                                else
                                {
                                    ItemS.Quant[(int)Reward.TreasureS[i].ID] = 255;
                                }
                                break;
                        }
                    }
                    break;
                case 5: // 經驗
                    Exp += Reward.TreasureS[i].Num;
                    break;
            }
        }
        // With isGetResNow false, the packet's food, stone and gold are left alone; only the
        // loop's items and experience are applied now.
        if (isGetResNow)
        {
            this.Food = Reward.Food;
            this.Stone = Reward.Stone;
            // Gold is set only when the gold read through Main.SaveData is below Money. Holding
            // 800 with a Money of 600 keeps 800.
            if (Main.SaveData.Gold < Reward.Money)
            {
                this.Gold = Reward.Money;
            }
        }

        // A pending troop-recovery payment is charged once through the Gold setter, so the UI sees
        // the drop. The flag is then cleared so the next reward does not charge it again.
        if (Main.NetManage.isPayRecoverTroops)
        {
            this.Gold -= Main.UIManager.UIRecoverTroop.RecoverTroopNeedGold();
            Main.NetManage.isPayRecoverTroops = false;
        }
    }

    /// <summary>
    /// 獲得武將
    /// </summary>
    /// <param name="gReward"></param>
    public void GetGeneralReward(RNet_GeneralReward gReward) 
    {
        // A packet with no general list changes nothing.
        if (gReward.GeneralS == null) return;

        for (int i = 0; i < gReward.GeneralS.Length; i++) 
        {
            RNet_GeneralExp fTempGeneralExp = gReward.GeneralS[i];
            // Only bag indices 1 to 110 are written; index 0 and anything from 111 upward are
            // skipped, the same range GetGeneral accepts.
            if (fTempGeneralExp.index > 0 && fTempGeneralExp.index < 111)
            {
                Main.SaveData.GeneralBag.GeneralS[fTempGeneralExp.index].Lv = fTempGeneralExp.Lv;
                Main.SaveData.GeneralBag.GeneralS[fTempGeneralExp.index].Exp = fTempGeneralExp.Exp;

                // 將武將資料暫時放在背包裡
                Main.SaveData.GeneralBag.GeneralS[fTempGeneralExp.index].SkillS = fTempGeneralExp.CloneSkills();
            }
        }
    }

    /// <summary>
    /// 是否儲藏區的食物或石材已滿
    /// </summary>
    /// <returns>儲藏區的食物或石材已滿回True</returns>
    public bool isFullAllianceWarehouse() 
    {
        int Max_M, Max_D;

        // 要將一並判斷，因為可能是無上限的系統所設定
        RParm _parm = Main.TableManager.GetParm(106);
        // The fill ratio comes from parm 106 as N1 / N2, multiplied before dividing so integer
        // math keeps precision. With MaxFood 10000, N1 80 and N2 100, food counts as full at 10000
        // * 80 / 100 = 8000. A zero N2 throws DivideByZeroException.
        Max_M = _parm.N1;
        Max_D = Main.TableManager.GetParm(106).N2;

        // Either resource reaching its limit is enough to report full.
        return Mail.Alliance.WFood >= (MaxFood * Max_M / Max_D) || Mail.Alliance.WStone >= (MaxStone * Max_M / Max_D) ? true : false;
    }

    #region 玩家技能資訊

    /// <summary>
    /// 玩家技能資訊架構
    /// </summary>
    public RDBSkillS Skills
    {
        get { return _Save.SkillS; }
        set { _Save.SkillS = value; }
    }

    #endregion 玩家技能資訊

    #region 公會

    /// <summary>
    /// 公會ID
    /// </summary>
    public int GuildID 
    {
        get { return _Save.GuildID; }
        set 
        {
            _Save.GuildID = value;
            // Guild IDs of 1000 or more set the pending application list to null. Smaller values,
            // including 0, make sure a five-slot list exists and keep any list already there.
            if (value >= 1000) 
            {
                this.JoinGuildID = null;
            }
            else if (this.JoinGuildID == null) 
            {
                this.JoinGuildID = new int[5];
            }
        }
    }
    public int[] JoinGuildID
    {
        get { return _Save.JoinGuildID; }
        set { _Save.JoinGuildID = value; }
    }

    public bool HasAppliedForGuild(int id)
    {
        // Linear search over the application slots. While JoinGuildID is null, as after a GuildID
        // of 1000 or more, this throws NullReferenceException.
        for (var i = 0; i < _Save.JoinGuildID.Length; i ++)
        {
            if (_Save.JoinGuildID[i] == id)
                return true;
        }
        return false;
    }

    public bool ReplaceAppliedID(int oldId, int newId)
    {
        var i = oldId;

        // Filling an empty slot (oldId 0) with an ID already listed reports success without
        // writing, so one guild never takes two slots.
        if (oldId == 0 && HasAppliedForGuild(newId))
        {
            return true;
        }

        // Otherwise the first slot holding oldId is overwritten, and with oldId 0 that is the
        // first empty slot: [12, 0, 0, 0, 0] with newId 34 becomes [12, 34, 0, 0, 0]. False comes
        // back when no slot matches, for example when all five are taken.
        for (var k = 0; k < _Save.JoinGuildID.Length; k ++)
        {
            if (_Save.JoinGuildID[k] == oldId)
            {
                _Save.JoinGuildID[k] = newId;
                return true;
            }
        }
        return false;
    }

    public bool IsJoinApplyMax
    {
        get
        {
            // Checks exactly the first five slots, the size GuildID creates, and any zero means
            // another application still fits.
            for (var i = 0; i < 5;i ++ )
            {
                if (JoinGuildID[i] == 0)
                    return false;
            }
            return true;
        }
    }

    #endregion 公會

    #region 祕寶洞窟
    public byte Explore_Lucky
    {
        get { return _Save.Explore_Lucky; }
        // Values above 100 are clamped, so setting 150 stores 100.
        set { _Save.Explore_Lucky = value <= 100 ? value : (byte)100; }
    }

    public DateTime Explore_Spec_FreeTime
    {
        get { return _Save.Explore_Spec_FreeTime; }
        set { _Save.Explore_Spec_FreeTime = value; }
    }

    #endregion 祕寶洞窟

    #region 阿K贈禮箱
    public RDBKKGiftBox KKGiftBox
    {
        get { return _Save.KKGiftBox; }
        set { _Save.KKGiftBox = value; }
    }

    #endregion 阿K贈禮箱

    public ushort DragonSoul
    {
        get { return _Save.DragonSoul; }
        set { _Save.DragonSoul = value; }
    }

    public byte DragonStyle
    {
        get { return _Save.DragonStyle; }
        set { _Save.DragonStyle = value; }
    }

    public byte DSkillLv
    {
        get { return _Save.DragonSkillLv; }
        set { _Save.DragonSkillLv = value; }
    }

    // 玩家戰鬥徽章總張數
    public int FightBadge
    {
        get { return _Save.FightBadge; }
        set { _Save.FightBadge = value; }
    }

    // 暴君討伐戰鬥資訊
    public RNet_GMKillerInfo FightInfo 
    {
        get { return _FightInfo; }
        set { _FightInfo = value; }
    }

	// 玩家公會資訊
	public RNet_GuildInfo GuildInfo
	{
		get { return _GuildInfo; }
		set { _GuildInfo = value;
            // Assigning guild info also sets GuildID through its setter, to the Base's ID or to 0
            // when Base is null, which in turn updates the application list.
            if (_GuildInfo.Base != null)
            {
                GuildID = _GuildInfo.Base.ID;
            }
            else
            {
                GuildID = 0;
            }
		}
	}

    /// <summary>
    /// 武將包裹
    /// </summary>
    public RDBGeneralBag GeneralBag
    {
        get { return _Save.GeneralBag; }
        set { _Save.GeneralBag = value; }
    }

    /// <summary>
    /// 英雄抽抽券
    /// </summary>
    public RDBHeroCoinBag CoinBag
    {
        get { return _Save.CoinBag; }
        set { _Save.CoinBag = value; }
    }

    public DateTime GloriousFreeTime
    {
        get { return _Save.GloriousFreeTime; }
        set { _Save.GloriousFreeTime = value; }
    }

    public DateTime FreeDrawTime
    {
        get { return _Save.FreeDrawTime; }
        set { _Save.FreeDrawTime = value; }
    }

    public DateTime RoleCreateTime
    {
        get { return _Save.RoleCreateTime; }
    }

    public RDBGeneralSpace GetGeneral(int vIdx)
    {
        // Out-of-range indices get a new RDBGeneralSpace(0) rather than an element, so callers
        // need no bounds check. Indices 1 to 110 return the bag's own entry.
        if (vIdx <= 0 || vIdx >= 111)
            return new RDBGeneralSpace(0);

        return _Save.GeneralBag.GeneralS[vIdx];
    }

    #region 加速創角過程
    /// <summary>
    /// Because of the Conditional attribute, calls to this method are kept only where DEVELOPMENT
    /// is defined. It sends the whole save by ref through SendMsg_255_001.
    /// </summary>
    [Conditional("DEVELOPMENT")]
    internal void SendSaveData()
    {
        Main.NetManage.SendMsg_255_001(ref _Save);
    }
    /// <summary>
    /// Also DEVELOPMENT-only. It replaces the whole save object, so every property afterwards reads
    /// from the given save.
    /// </summary>
    [Conditional("DEVELOPMENT")]
    internal void WriteSaveData(RDBRoleSave save)
    {
        _Save = save;
    }
    #endregion

    #endregion 函數

}
