/*
 * A single lazily created instance runs the main city screen and the screen for visiting another
 * player's city. MainModeCoroutine builds the main UI and loads the city. After that, Update is
 * called once per frame and runs a set of Time.time timers: building level-up completion, the
 * flush of queued collect messages, building refresh and online minutes. Touch handlers select
 * buildings and call CollectResource, which queues RNet_BuildGetRes entries and raises FakeFood
 * and FakeStone until SendCollectMsg sends the queue. RankUseFunction fills and reorders the
 * VisitCityPlayerDataBase arrays delivered by the Catch*FromServer methods and writes the player's
 * rank into the shared rank fields. VisitCityCoroutine then reads those arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Through IGameReStart, GameReStart clears the selected building and puts visitByUI back to Rank.
/// A restart therefore begins with no highlight and with visits resolved against the rank screen.
/// </summary>
public class MainSceneManager : IGameReStart
{
    /// <summary>
    /// Records which screen started a city visit. VisitCityCoroutine switches on visitByUI to pick
    /// the data source. Rank reads the global or Facebook array, depending on the rank tab. Glory
    /// reads the event array, Kakao reads the Facebook array, and ChatRoom builds a row from the
    /// chat panel's data.
    /// </summary>
    public enum EnumVisitByUI{
        Rank,
        Glory,
        Kakao,
        ChatRoom,
    }

    /// <summary>
    /// Gaps in seconds between timed checks. Update stores each next due time as Time.time plus the
    /// gap. The 60 second gap covers building refresh, award refresh and PlayOnlineTime. The 5
    /// second gap flushes queued collect messages, and the 1 second gap checks level-up completion.
    /// </summary>
    private const float UPDATETIMEGAP = 60;
    private const float CHECKGETRESGAP = 5;
    private const float CHECKLVUPGAP = 1;
    private const float CHECKBUFFGAP = 1;
	/// <summary>
	/// Seconds without a click before IdleTip shows its upgrade tip light; it is passed to IdleTip
	/// as checkTime.
	/// </summary>
	private const float CHECKIDLE = 10;
	/// <summary>
	/// PlayOnlineTime reads this flag and adds online minutes only while the flag's EvntStatus is
	/// below PLAYONLINETIMEMAX_TENMIN (6).
	/// </summary>
	private const int PLAYONLINETIMEFLAGID = 10030;
	private const int PLAYONLINETIMEMAX_TENMIN = 6;
	
	/// <summary>
	/// SendCollectMsg sends only when the queue holds more entries than its threshold. With this
	/// zero threshold, any single pending entry is enough to trigger a send.
	/// </summary>
	public const int CHECKGETRES_COUNT_ZERO = 0;
	private const int CHECKGETRES_COUNT_THREE = 3;
	
    /// <summary>
    /// Rows per rank page. setPageLength rounds up: 45 rows give 45 / 20 = 2 pages, and the
    /// remainder of 5 adds a third page.
    /// </summary>
    public const int ONEPAGE_20CONTENTS = 20;
    /// <summary>
    /// Backing field for Inst. Each of the float timers below holds the Time.time at which its
    /// check next runs. They start at 0, so every timed branch in Update fires on its first call.
    /// </summary>
    private static MainSceneManager _instance;
    private float _BuildLvUpTime;
    private float _BuildBuffTime;
    private float _SendMsgTime;
    private float _UpdateTime;
	/// <summary>
	/// Start of the online interval not yet counted. A value of 0 means PlayOnlineTime has not
	/// started counting.
	/// </summary>
	private float _OnlineTime;
	private IdleTip _IdleTipLight;

    /// <summary>
    /// State for ShowNewAchieve. A display happens only while onShow is true; the method then sets
    /// onShow false and showed true. showed makes the next part of the same call remove the entry
    /// that was shown. showID holds the achievement ID last picked.
    /// </summary>
    public static bool showed;
    public int showID;
    private static bool _newAchieveOpen;
    /// <summary>
    /// DataDict holds achievements still waiting to be shown. CheckDataDict is a copy of the last
    /// table load, used to skip a reload when the table returns the same pairs. ShowedDataDict
    /// collects the entries already displayed, keyed by ID.
    /// </summary>
    public Dictionary<int, AchieveData> DataDict = new Dictionary<int, AchieveData>();
    public Dictionary<int, AchieveData> CheckDataDict = new Dictionary<int, AchieveData>();
    public Dictionary<int, AchieveData> ShowedDataDict = new Dictionary<int, AchieveData>();
    public static bool onShow = true;

    public MainSceneManager()
    {
    }

    /// <summary>
    /// Created on first read and then reused. Every caller in this class goes through
    /// Main.MainSceneManager or Inst, so all of them share the rank arrays and timers.
    /// </summary>
    public static MainSceneManager Inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MainSceneManager();
            }
            return _instance;
        }
    }

    
    /// <summary>
    /// While true, TouchEvent ignores drags on the Ground object, so the camera stays still.
    /// VisitCityTouchEvent does not read this flag.
    /// </summary>
    public bool LockDrag = false;
    /// <summary>
    /// Set when a press begins. On release, GlobalFunction.CheckClickMode compares them with the
    /// release position to tell a tap from a drag.
    /// </summary>
    private float TouchTime;
    private Vector2 TouchPos;
    /// <summary>
    /// The building currently highlighted. Every path that replaces it first clears isHightLight on
    /// the old one, so at most one building stays lit.
    /// </summary>
    public BuildEditUnit SelectBuilding = null;

    public void GameReStart()
    {
        SelectBuilding = null;
        visitByUI = EnumVisitByUI.Rank;
    }
    /// <summary>
    /// The work runs as a coroutine through Main.MainCoroutine because it must wait for frames
    /// between its steps.
    /// </summary>
    public void MainMode()
    {
        Main.MainCoroutine(MainModeCoroutine());
    }
    /// <summary>
    /// Opens the loading screen, then in order: picks music, loads the city, opens the main panels
    /// and reopens any panel a fight asked for. It then resets routing weights, runs beginner
    /// checks and sends startup requests. It finally handles the dragon level hint and the idle
    /// tip. The loading screen is shown again after each group of panels opens.
    /// </summary>
    public IEnumerator MainModeCoroutine()
    {
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.UI_LOADING.UIIndex, true);
        // Resumes on the next frame, after the loading screen has been shown once.
        yield return 0;
		// When UIHint is null, the hint panel is opened and closed at once. The touch handlers
		// later call UIHint.HintBuilding without checking for null.
		if( Main.UIManager.UIHint == null ){
			Main.UIManager.ShowGameUI(UIManager.InterfaceType.MAINUIHINT.UIIndex, true);
			Main.UIManager.CloseGameUI(UIManager.InterfaceType.MAINUIHINT.UIIndex);
		}
      Main.UIManager.ShowGameUI(UIManager.InterfaceType.UI_LOADING.UIIndex,true);
		// Music plays whenever flag 149 or flag 153 is set. When neither is set, it plays only if
		// flag 239 is set.
		if (!Main.SaveData.FlagS.GetFlag_Infinity(149)
		&& !Main.SaveData.FlagS.GetFlag_Infinity(153)){
			if(Main.SaveData.FlagS.GetFlag_Infinity(239)){
	        	Main.SoundManager.PlayMainBGM();
			}
		}else{
	        Main.SoundManager.PlayMainBGM();
		}
		// The status and the frame counter are reset before the city loads. FrameCount then counts
		// Update or Visit_Update calls since the mode was entered.
		Main.GameStatus = EGameStatus.Main;
		_FrameCount = 0;
		
        Main.SceneManager.LoadMainCity();
		
        UI_MenuList.SetUIStyle(UI_MenuList.STLYE_NORMAL);
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.MENULIST.UIIndex, true);
		Main.UIManager.ShowGameUI(UIManager.InterfaceType.MAILSHOP.UIIndex, true);
        // Red marks are refreshed right after MAILSHOP opens, so they reflect current data on
        // entry.
        Main.UIManager.UIMailShop.UpdateEventMark();
        Main.UIManager.UIMailShop.UpdateShopRedMark();

        Main.UIManager.ShowGameUI(UIManager.InterfaceType.RESOURCE.UIIndex, true);
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.PLAYERINFO.UIIndex, true);


        
        // Each Show flag on FightDataManager is cleared as it is used, so the requested panel
        // reopens once and not on every later entry to the main mode.
        if (Main.FightDataManager.showMailBox)
        {
            Main.FightDataManager.showMailBox = false;
            Main.UIManager.ShowGameUI(UIManager.InterfaceType.MAILBOX.UIIndex, true);
        }

        if (Main.FightDataManager.showChallenge)
        {
            Main.FightDataManager.showChallenge = false;

            // ChallengeFrom 0 reopens the mailbox and 1 reopens the rank screen, each with its
            // list scrolled back to the start. Any other value opens nothing.
            switch (Main.FightDataManager.ChallengeFrom){
                case 0 :
                    Main.UIManager.ShowGameUI(UIManager.InterfaceType.MAILBOX.UIIndex, true);
                    Main.UIManager.UIMailBox.MailListPanelDraggable.ResetPosition();
                    break;
                case 1 :
                    Main.UIManager.ShowGameUI(UIManager.InterfaceType.RANK.UIIndex, true);
                    Main.UIManager.UIRank.UnitListPanel_DraggablePanel.ResetPosition();
                    break;
            }
        }
        if( Main.FightDataManager.showExplore ){
			Main.FightDataManager.showExplore = false;
			Main.UIManager.ShowGameUI(UIManager.InterfaceType.EXPLORE.UIIndex,true);
			// The explore panel is opened and then closed at once when BeginerCheck(111) returns
			// true.
			if( Main.BeginerManager.BeginerCheck((ushort)111) ){
				Main.UIManager.CloseGameUI(UIManager.InterfaceType.EXPLORE.UIIndex);
			}
		}
        if (Main.FightDataManager.showRank)
        {
            Main.FightDataManager.showRank = false;
            Main.UIManager.ShowGameUI(UIManager.InterfaceType.RANK.UIIndex, true);
        }

        // Road weights are reset before units start moving on the freshly loaded map; see
        // updateDepthTable.
        updateDepthTable();
        if (Main.UIManager.UIEndBuilding != null)
            Main.UIManager.UIEndBuilding.IsFirstRecycleAll = true;    
	
		Main.BeginerManager.MainSceneCheck();

        Main.UIManager.ShowGameUI(UIManager.InterfaceType.UI_LOADING.UIIndex, true);
        yield return 0;
		
        // Education is opened after the second frame wait. The loading screen is then shown again
        // above it.
        if (Main.FightDataManager.showEducation)
        {
			Main.FightDataManager.showEducation = false;
			Main.UIManager.ShowGameUI(UIManager.InterfaceType.EDUCATION.UIIndex,true);
			Main.UIManager.ShowGameUI(UIManager.InterfaceType.UI_LOADING.UIIndex,true);
        }

		Main.UIManager.UIMailShop.OpenCheck();
		Main.UIManager.UIChat.OpenCheck();
		GoogleAnalytics.instance.LogScreen( "Main" );
		// The fake counters start equal to the saved amounts. CollectResource adds amounts it has
		// queued but not yet credited, so its full-storage checks also count resources still in
		// flight.
		FakeFood = Main.SaveData.Food;
		FakeStone = Main.SaveData.Stone;
		Main.NetManage.SendMsg_004_008();
		
		// A global rank request is sent only when no global rank data is cached and the rank UI
		// already exists.
		if( VisitCityPlayerData == null )
			if( Main.UIManager.UIRank != null )
				Main.NetManage.SendMsg_010_001(0);
		
		// The "DragonLv" preference holds the last dragon level seen on this device, and a
		// mismatch triggers the hint. With no loading UI, or one that is closed, the hint shows at
		// once. Otherwise it is registered to run after loading; if registering fails, it shows
		// only when loading has already finished. The preference is updated in every case, so one
		// change hints at most once.
		if(  PlayerPrefs.HasKey("DragonLv") && PlayerPrefs.GetInt("DragonLv") != Main.SaveData.DrogenLv ){
			if( Main.UIManager.UILoading == null ){
				HintDragonLvHelper();
			} else if( !Main.UIManager.UILoading.Opened ){
				HintDragonLvHelper();
			} else if( !Main.UIManager.UILoading.RegisterLoadingEvent(HintDragonLvHelper) ){
				if( Main.UIManager.UILoading.IsLoadingFinish ){
					HintDragonLvHelper();
				}
			}
			PlayerPrefs.SetInt("DragonLv",(int)Main.SaveData.DrogenLv);
		}
		
		GlobalFunction.MapCameraSize = GlobalFunction.GetCameraBeginZoom();
		Main.NetManage.SendMsg_045_001(GlobalFunction.GetMarket());
		
		// The idle tip is created once, when menu item (1,0) exists, with an offset converted from
		// world to camera-local space. On later entries it is only reset, which restarts its
		// countdown and removes any shown light.
		if( _IdleTipLight == null ){
			if( Main.UIManager.UIMenuList.GetItem(1,0) != null ){
				_IdleTipLight = new IdleTip(CHECKIDLE,GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50,0,-10)),Main.UIManager.UIMenuList.GetItem(1,0).transform);
			}
		} else _IdleTipLight.Reset();
    }
	
	/// <summary>
	/// Shows the dragon level hint only after the beginner sequence is finished; earlier calls do
	/// nothing.
	/// </summary>
	private void HintDragonLvHelper(){
		if( !Main.BeginerManager.IsFinishBeginer() ){
			return;
		}
		Main.UIManager.ShowGameUI(UIManager.InterfaceType.DRAGONHINT.UIIndex,true);
	}

    /// <summary>
    /// Runs when leaving the main mode. It drops the selection, closes the main panels and sends
    /// every queued collect entry (threshold 0) with isOverride set to 1 before the scene changes.
    /// </summary>
    public void ClearMainMode()
    {
        if (SelectBuilding != null)
        {
            SelectBuilding.isHightLight = false;
            SelectBuilding = null;
        }
		UI_PvP_LoseMessage.GetPvPMessagefirst = false;
        Main.UIManager.CloseGameUI(UIManager.InterfaceType.MAINUIHINT.UIIndex);
        Main.UIManager.CloseGameUI(UIManager.InterfaceType.MAILSHOP.UIIndex);
        Main.UIManager.CloseGameUI(UIManager.InterfaceType.NEWACHIEVE.UIIndex);
        Main.UIManager.CloseGameUI(62);
        Main.UIManager.CloseGameUI(UIManager.InterfaceType.DAILYSIGN.UIIndex);
        Main.UIManager.CloseGameUI(UIManager.InterfaceType.EVENTSIGN.UIIndex);
        Main.UIManager.CloseGameUI(UIManager.InterfaceType.MENULIST.UIIndex);
        Main.UIManager.CloseGameUI(UIManager.InterfaceType.RESOURCE.UIIndex);
        Main.UIManager.CloseGameUI(UIManager.InterfaceType.RANK.UIIndex);

        // Unlike Update's flush, this one sends isOverride 1.
        SendCollectMsg(CHECKGETRES_COUNT_ZERO, 1);
    }

    /// <summary>
    /// Counts frames since the last mode entry. Update and Visit_Update increase it;
    /// MainModeCoroutine and VisitCityCoroutine reset it.
    /// </summary>
    private int _FrameCount;

    public int FrameCount
    {
        get { return _FrameCount; }
    }

    /// <summary>
    /// TempGetResListTime is a reusable scratch list, filled and cleared within each
    /// updateFrame_SubObject call. TempGetResList is the queue of collect entries awaiting
    /// SendCollectMsg.
    /// </summary>
    private List<BuildEditUnit> TempGetResListTime = new List<BuildEditUnit>();
    private List<RNet_BuildGetRes> TempGetResList = new List<RNet_BuildGetRes>();
	public int FakeFood = 0;
	public int FakeStone = 0;

    /// <summary>
    /// One launchable skill. Index is its slot number from 1 to 3, or 0 when it holds no slot.
    /// UpdateSkillLaunchData sets Kind to 1 for the DSkillLv entry, 2 for guild skills and 3 for
    /// hero coins.
    /// </summary>
    public class SkillLaunchDataBase
    {
        public byte Index;
        public ushort ID;
        public byte LV;
        public byte Kind;
        public string PicName;
    }

    /// <summary>
    /// _SkillLaunchData is rebuilt on every read of SkillLaunchData. OldSkillLaunchData keeps the
    /// list returned earlier, whose Index values carry the slot assignments forward.
    /// </summary>
    private static SkillLaunchDataBase[] _SkillLaunchData;
    public static SkillLaunchDataBase[] OldSkillLaunchData;

    /// <summary>
    /// Each read rebuilds the list from save data and then decides whether to keep the old list or
    /// return the new one. The old list is kept when IDs match, lengths match and the old list
    /// holds a slotted entry. Otherwise slots are copied from old entries to new entries with the
    /// same ID. When no old entry holds a slot, the first three new entries get slots 1, 2 and 3. A
    /// set value is only read as the previous list while OldSkillLaunchData is null.
    /// </summary>
    public static SkillLaunchDataBase[] SkillLaunchData
    {
        get
        {
            if (OldSkillLaunchData == null)
            {
                OldSkillLaunchData = _SkillLaunchData;
            }
            // This read replaces _SkillLaunchData with new objects whose Index is 0. From here on,
            // slot data exists only in OldSkillLaunchData.
            var CountData = GetSkillCount();
            UpdateSkillLaunchData(CountData);

            if (OldSkillLaunchData != null)
            {

                var NeedUpdate = false;

                // Compares IDs position by position over the shorter of the two lengths. Any
                // difference forces a rebuild of the slots.
                for (int i = 0; i < OldSkillLaunchData.Length && i < _SkillLaunchData.Length; i++)
                {
                    if (OldSkillLaunchData[i].ID == _SkillLaunchData[i].ID) continue;
                    NeedUpdate = true;
                }
                // A changed ID already asks for the update; the level check below runs only when
                // every ID is the same.
                for (int i = 0; !NeedUpdate && i < OldSkillLaunchData.Length && i < _SkillLaunchData.Length; i++)
                {
                    // This loop sets NeedUpdate true on each pass and clears it only on reaching
                    // the earliest old entry with slot 1 to 3. It copies ID and LV into that one
                    // entry when the level changed, then stops. Example: old [A slot1 LV2, B
                    // slot2], new [A LV3, B]: position 0 is slotted, A gets LV3 and the old list
                    // is returned.
                    NeedUpdate = true;
                    if (OldSkillLaunchData[i].Index == ((ushort) 1) ||
                        OldSkillLaunchData[i].Index == ((ushort) 2) || OldSkillLaunchData[i].Index == ((ushort) 3))
                    {
                        if (OldSkillLaunchData[i].LV != _SkillLaunchData[i].LV)
                        {
                            OldSkillLaunchData[i].ID = _SkillLaunchData[i].ID;
                            OldSkillLaunchData[i].LV = _SkillLaunchData[i].LV;
                        }
                        NeedUpdate = false;
                        break;
                    }
                }

                // A change in the number of skills always counts as an update, even when the
                // common positions matched.
                if (OldSkillLaunchData.Length != _SkillLaunchData.Length)
                    NeedUpdate = true;
                

                if (NeedUpdate)
                {
                    bool IsNoSetting = false;
                    for (int i = 0; i < OldSkillLaunchData.Length; i++)
                    {
                        if (OldSkillLaunchData[i].Index == ((ushort) 1) ||
                            OldSkillLaunchData[i].Index == ((ushort) 2) || OldSkillLaunchData[i].Index == ((ushort) 3))
                        {
                            IsNoSetting = true;
                            break;
                        }
                    }
                    // No old entry holds a slot, so the first three new entries get slots 1, 2 and
                    // 3. OldSkillLaunchData is left unchanged on this path.
                    if (!IsNoSetting)
                    {
                        byte i = 1;
                        for (ushort n = 0; n < _SkillLaunchData.Length; n++)
                        {
                            if (i > 3)
                                break;
                            _SkillLaunchData[n].Index = i;
                            i++;
                        }
                        return _SkillLaunchData;
                    }


                    // Slots follow skill IDs: a new entry inherits Index from the old entry with
                    // the same ID. New skills keep 0, and skills that disappeared lose their slot.
                    for (ushort i = 0; i < OldSkillLaunchData.Length; i++)
                    {
                        if (OldSkillLaunchData[i].Index == ((ushort) 1) ||
                            OldSkillLaunchData[i].Index == ((ushort) 2) || OldSkillLaunchData[i].Index == ((ushort) 3))
                        {
                            for (ushort j = 0; j < _SkillLaunchData.Length; j++)
                            {
                                if (_SkillLaunchData[j].ID == OldSkillLaunchData[i].ID)
                                    _SkillLaunchData[j].Index = OldSkillLaunchData[i].Index;
                            }
                        }
                    }
                    OldSkillLaunchData = _SkillLaunchData;
                    return _SkillLaunchData;
                }
                return OldSkillLaunchData;
            }
            // Reached when there was no earlier list: slots 1 to 3 go to the first three entries,
            // which always begin with the DSkillLv entry.
            byte j1 = 1;
            for (byte n = 0; n < _SkillLaunchData.Length; n++)
            {
                if (j1 > 3)
                    break;
                _SkillLaunchData[n].Index = j1;
                j1++;
            }

            return _SkillLaunchData;
        }
        set { _SkillLaunchData = value; }
    }

    /// <summary>
    /// Sizes the array for UpdateSkillLaunchData: one DSkillLv entry, plus guild ActiveSkill
    /// entries 0 to 14 with Lv above 0 (counted only when GuildID is above 0), plus CoinS[1] to
    /// CoinS[10] with Lv above 0. Example: two active guild skills and three leveled coins give 1 +
    /// 2 + 3 = 6. The fill loops write one slot per entry they find, so they must find no more than
    /// this count.
    /// </summary>
    public static int GetSkillCount()
    {
        var d = 1;

        int i;
        var guildSkillCount = 0;
        for (i = 0; i < 15; i++)
        {
            if (i < 15 && Main.SaveData.GuildID > 0)
            {
                if (Main.SaveData.GuildInfo.Base.ActiveSkill[i].Lv > 0)
                    guildSkillCount++;
            }
        }

        var heroSkillCount = 0;
        for (var j = 0; j < 10; j++)
        {
            var id = j + 1;
            var coin = Main.SaveData.CoinBag.CoinS[id];
            if (coin.Lv > 0)
                heroSkillCount++;
        }
        var count = d + guildSkillCount + heroSkillCount;
        return count;
    }

    /// <summary>
    /// Rebuilds the skill list in three groups: the single DSkillLv entry first, then guild skills,
    /// then hero coins. The index counter advances past each filled slot, so the final order is
    /// fixed by these loops.
    /// </summary>
    public static void UpdateSkillLaunchData(int totalCount)
    {
        _SkillLaunchData = new SkillLaunchDataBase[totalCount];

        int i;
        for (i = 0; i < totalCount; i++)
            _SkillLaunchData[i] = new SkillLaunchDataBase();


        ushort index = 0;
        for (var n = 0; n < 1; n++)
        {
            // The ID is the N3 value of parameter row 67 offset by the skill level. For example,
            // N3 500 with DSkillLv 3 gives ID 502.
            _SkillLaunchData[index].ID = (ushort) (Main.TableManager.GetParm((ushort) 67).N3 +
                                                   Main.SaveData.DSkillLv - 1);
            _SkillLaunchData[index].LV = Main.SaveData.DSkillLv;
            _SkillLaunchData[index].Kind = 1;
            _SkillLaunchData[index].PicName = "GS_014";
            index++;
        }

        ushort n1;
        var guildSkillData = default(GuildSkillData);
        if (Main.SaveData.GuildInfo.Base != null)
        {
            n1 = 0;
            while (n1 < Main.SaveData.GuildInfo.Base.ActiveSkill.Length)
            {
                if (Main.SaveData.GuildInfo.Base.ActiveSkill[n1].Lv > 0)
                {
                    // A guild entry's ID is its zero-based ActiveSkill position. The table lookup
                    // for its picture uses that position plus one.
                    _SkillLaunchData[index].ID = n1;
                    _SkillLaunchData[index].LV = Main.SaveData.GuildInfo.Base.ActiveSkill[n1].Lv;
                    _SkillLaunchData[index].Kind = 2;
                    guildSkillData = Main.TableManager.GetGuildSkillData((ushort) (n1 + 1));
                    _SkillLaunchData[index].PicName = guildSkillData.PicName;
                    index++;
                }
                n1 += 1;
            }
        }
        ushort n2;
        var rdbHeroCoin = default(RDBHeroCoin);
        if (Main.SaveData.CoinBag.CoinS != null)
        {
            for (n2 = 0; n2 < Main.SaveData.CoinBag.CoinS.Length; n2 += 1)
            {
                rdbHeroCoin = Main.SaveData.CoinBag.CoinS[n2];
                if (rdbHeroCoin.Lv > 0)
                {
                    // Coin entries take the coin's own ID and level, and the picture comes from
                    // the coin's hero data.
                    _SkillLaunchData[index].ID = rdbHeroCoin.ID;
                    _SkillLaunchData[index].LV = rdbHeroCoin.Lv;
                    _SkillLaunchData[index].Kind = 3;
                    _SkillLaunchData[index].PicName = rdbHeroCoin.GetHeroData().PicName;
                    index++;
                }
            }
        }
    }
    /// <summary>
    /// One row of a rank board, also used for the visited player's header. The name lives in a
    /// fixed 30-character buffer: the setter copies at most 30 characters, and the getter strips
    /// the NUL padding. Setting "Dragon" stores 6 characters plus 24 NULs and reads back as
    /// "Dragon".
    /// </summary>
    public class VisitCityPlayerDataBase
    {
        public int ID;
        private char[] _name;
		public int rankNumber;
        public int score;
        public ushort LV;
      	public ushort DragonLv;
		public byte NPC_ID;
      	public long fb_id;
		
		public string name{
			get{
				return new string(_name).Replace("\0",string.Empty);
			}
			set{
				_name = new char[30];
				value.CopyTo(0,_name,0,value.Length <= 30?value.Length:30);
			}
		}
    };

    /// <summary>
    /// Rank boards. VisitCityPlayerData is the global board. VisitCityPlayerFacebookData is the
    /// friend board, with one extra row for the player. VisitCityPlayerGloriousBattleData is the
    /// event board.
    /// </summary>
    public VisitCityPlayerDataBase[] VisitCityPlayerData;
    public VisitCityPlayerDataBase[] VisitCityPlayerFacebookData;
    public VisitCityPlayerDataBase[] VisitCityPlayerGloriousBattleData;

    /// <summary>
    /// Cached position of the player in the Facebook board. int.MinValue means the position is
    /// unknown.
    /// </summary>
    private int selfFBIndex = int.MinValue;
    /// <summary>
    /// localPlayerRank is the working rank that every sort writes. The other three keep a rank for
    /// each board: Global and Glory are copied in and out by the sorts, and localFBPlayerRank is
    /// set by the Facebook sorts.
    /// </summary>
    public int localPlayerRank;
	public int localFBPlayerRank;
    public int Glory_localPlayerRank;
    public int Global_localPlayerRank;

    /// <summary>
    /// Re-checks the cached index on each read and rescans when the player moved. The result is
    /// int.MinValue when the board is null or lacks the player.
    /// </summary>
    public int selfFBI
    {
        get
        {
            selfFBIndex = RankUseFunction.Inst.CheckGetSelfIndex(VisitCityPlayerFacebookData, selfFBIndex);
            return selfFBIndex;
        }
    }

    /// <summary>
    /// Nested singleton with the fill, sort, page and sync helpers for the rank arrays. It reads
    /// and writes the rank fields through Main.MainSceneManager.
    /// </summary>
    public class RankUseFunction
    {
        /// <summary>
        /// add_One_page is a step of one, used both to turn positions into rank numbers and to
        /// reach neighbor indexes.
        /// </summary>
        private const int add_One_page = 1;
        private static RankUseFunction _instanceRankUseFunction;
        private const int Divisible = 0;
		public static RankUseFunction Inst
		{
			get
			{
				if (_instanceRankUseFunction == null)
				{
					_instanceRankUseFunction = new RankUseFunction();
				}
				return _instanceRankUseFunction;
			}
		}
		/// <summary>
		/// Tries the cached index first and scans the whole array on a miss. The int.MinValue
		/// default raises IndexOutOfRangeException, which lands in the handler that scans. A null
		/// array or a null row ends in the NullReferenceException handler with int.MinValue.
		/// Example: cached index 4 while the player now sits at 2 gives a mismatch at 4, and the
		/// scan returns 2.
		/// </summary>
		public int CheckGetSelfIndex(VisitCityPlayerDataBase[] cacheData
                                     , int index = int.MinValue)
		{
			int final_index = index;
            try
            {

                if (cacheData[final_index].ID == Main.SaveData.PlayerID)
                    return final_index;

                for (int i = 0; i < cacheData.Length; i++)
				{
					if (cacheData[i].ID == Main.SaveData.PlayerID)
					{
						return i;
					}
				}
				final_index = int.MinValue;
			}
            catch (System.IndexOutOfRangeException)
            {
                for (int i = 0; i < cacheData.Length; i++)
                {
                    if (cacheData[i].ID == Main.SaveData.PlayerID)
                    {
                        return i;
                    }
                }
                final_index = int.MinValue;
            }
            catch (System.NullReferenceException)
            {
                final_index = int.MinValue;
            }
			return final_index;
		}
		/// <summary>
		/// cacheData must already be sized to at least rankS.Length. Every slot gets a fresh row,
		/// and the server rows are copied in order. Slots past rankS.Length stay empty rows with ID
		/// 0 and score 0.
		/// </summary>
		public void SetRankData(ref VisitCityPlayerDataBase[] cacheData, RNet_Rank[] rankS, UI_Rank.UnitTypes kind)
		{
			for (int i = 0; i < cacheData.Length; i++)
			{
				cacheData[i] = new VisitCityPlayerDataBase();
			}
			for (int i = 0; i < rankS.Length; i++)
			{
				cacheData[i].ID = rankS[i].UserID;
				cacheData[i].name = rankS[i].GameName;
				cacheData[i].score = rankS[i].PointS;
				cacheData[i].rankNumber = rankS[i].Rank;
				cacheData[i].LV = rankS[i].Lv;
                cacheData[i].DragonLv = rankS[i].DragonLv;
                cacheData[i].NPC_ID = rankS[i].NPC_ID;
			}
		}
        /// <summary>
        /// Adds Facebook IDs by position and then writes the player's own row at index
        /// rankS.Length. So cacheData needs rankS.Length + 1 slots, and fb_idS may not be longer
        /// than cacheData. With 4 friends, the player lands at index 4 with rankNumber 5 until the
        /// sort moves it.
        /// </summary>
        public void SetRankData(ref VisitCityPlayerDataBase[] cacheData, RNet_Rank[] rankS, UI_Rank.UnitTypes kind, long[] fb_idS)
        {
			SetRankData(ref cacheData,rankS,kind);
            for (int i = 0; i < fb_idS.Length; i++)
            {
                cacheData[i].fb_id = fb_idS[i];
            }
            
			cacheData[rankS.Length].fb_id = Main.ISocial.ISelf_Info.ID64;
			cacheData[rankS.Length].ID = Main.SaveData.PlayerID;
			cacheData[rankS.Length].name = Main.ISocial.ISelf_Info.Name;
			cacheData[rankS.Length].score = Main.SaveData.Points;
			cacheData[rankS.Length].rankNumber = rankS.Length + add_One_page;
			cacheData[rankS.Length].LV = Main.SaveData.Lv;
			cacheData[rankS.Length].DragonLv = Main.SaveData.DrogenLv;
        }
        /// <summary>
        /// Refreshes the player's score from save data and sorts by score, highest first; ties may
        /// come out in any order. Rank numbers are then assigned from position, and the player's
        /// number goes into localFBPlayerRank. Scores [300, 500, 400] become [500, 400, 300] with
        /// ranks 1, 2, 3. The caller's array reference is replaced by a new array.
        /// </summary>
        public void SortFBRankData(ref VisitCityPlayerDataBase[] cacheData){
			List<VisitCityPlayerDataBase> list = cacheData.ToList();
			for( int i=0; i<list.Count; i++ ){
				if( list[i].ID == Main.SaveData.PlayerID ){
					list[i].score = Main.SaveData.Points;
				}
			}
	        list.Sort((VisitCityPlayerDataBase p1, VisitCityPlayerDataBase p2) =>
	        {
                return (Comparer<int>.Default).Compare(p2.score, p1.score);
	        });
            
			for (int i = 0; i < list.Count; i++)
			{
				list[i].rankNumber = i + add_One_page;
				if (list[i].ID == Main.SaveData.PlayerID)
				{
						Main.MainSceneManager.localFBPlayerRank = list[i].rankNumber;
				}
			}
            cacheData = list.ToArray();
        }
        public void SetEventRankData(ref VisitCityPlayerDataBase[] Catchdata, RNet_Rank[] rankS, UI_EventRank.EventUnitTypes kind)
        {
            for (int i = 0; i < Catchdata.Length; i++)
            {
                Catchdata[i] = new VisitCityPlayerDataBase();
            }
            for (int i = 0; i < rankS.Length; i++)
            {
                Catchdata[i].ID = rankS[i].UserID;
                Catchdata[i].name = rankS[i].GameName;
                Catchdata[i].score = rankS[i].PointS;
                Catchdata[i].rankNumber = rankS[i].Rank;
                Catchdata[i].LV = rankS[i].Lv;
                Catchdata[i].DragonLv = rankS[i].DragonLv;
                Catchdata[i].NPC_ID = rankS[i].NPC_ID;
            }
        }
		/// <summary>
		/// Sets the rank UI's page count, rounding up: 40 rows give 2 pages and 41 rows give 3.
		/// </summary>
		public void setPageLength(ref VisitCityPlayerDataBase[] Catchdata)
		{
			Main.UIManager.UIRank.pageTotalLenth = Catchdata.Length / ONEPAGE_20CONTENTS;
			if (Catchdata.Length % ONEPAGE_20CONTENTS != 0)
			{
				Main.UIManager.UIRank.pageTotalLenth++;
			}
		}

        /// <summary>
        /// A null array still yields one page, while an empty array yields zero.
        /// </summary>
        public void setEventPageLength(ref VisitCityPlayerDataBase[] Catchdata)
		{
            if (Catchdata == null)
            {
                Main.UIManager.UIEventRank.pageTotalLenth = 1;
            }
            else
            {
                Main.UIManager.UIEventRank.pageTotalLenth = Catchdata.Length / ONEPAGE_20CONTENTS;
                if (Catchdata.Length % ONEPAGE_20CONTENTS != 0)
                {
                    Main.UIManager.UIEventRank.pageTotalLenth++;
			    }
            }
		}
		
		/// <summary>
		/// Returns the first position whose row has the ID, or -1 when none does.
		/// </summary>
		public int checkID(VisitCityPlayerDataBase[] catchdata, int id)
        {
            return Array.FindIndex(catchdata, (VisitCityPlayerDataBase data) => data.ID == id);
        }
		/// <summary>
		/// Both boards are dropped only when the global board exists. The rank UI is then told its
		/// data is gone.
		/// </summary>
		public void deleteRankData()
		{
			if (Main.MainSceneManager.VisitCityPlayerData != null)
			{
				Main.MainSceneManager.VisitCityPlayerData = null;
				Main.MainSceneManager.VisitCityPlayerFacebookData = null;
                if (Main.UIManager.UIRank != null)
                {
                    Main.UIManager.UIRank.Invaild_function();
                }
			}
		}
		/// <summary>
		/// Copies every field except fb_id, so a clone carries 0 there. The sorts swap rows through
		/// clones, so a moved row loses its Facebook ID.
		/// </summary>
		public VisitCityPlayerDataBase CloneRankData(VisitCityPlayerDataBase o)
		{
			var rankData = new VisitCityPlayerDataBase();
			rankData.ID = o.ID;
			rankData.LV = o.LV;
			rankData.name = o.name;
			rankData.NPC_ID = o.NPC_ID;
			rankData.rankNumber = o.rankNumber;
			rankData.score = o.score;
            rankData.DragonLv = o.DragonLv;
			return rankData;
		}
		/// <summary>
		/// For each row in the first array, copies DragonLv, LV, NPC_ID and score from the row with
		/// the same ID in the second array. This is a nested scan over both lengths. Either array
		/// being null makes it do nothing.
		/// </summary>
		public void SyncRankData(ref VisitCityPlayerDataBase[] SyncRankData, ref VisitCityPlayerDataBase[] RankData){
			if (SyncRankData == null)
			{
				return;
			}
			if (RankData == null)
			{
				return;
			}
			for (int i = 0; i < SyncRankData.Length; i++)
			{
				for (int j = 0; j < RankData.Length; j++)
				{
					if (SyncRankData[i].ID == RankData[j].ID)
					{
						SyncRankData[i].DragonLv = RankData[j].DragonLv;
						SyncRankData[i].LV = RankData[j].LV;
						SyncRankData[i].NPC_ID = RankData[j].NPC_ID;
						SyncRankData[i].score = RankData[j].score;
					}
				}
			}
		}

       	
		/// <summary>
		/// Starts from the stored global rank, refreshes the player's row if present, sorts highest
		/// score first and numbers rows 1 to n. If the player is absent, the lowest row is replaced
		/// when the player's points beat it, followed by a second sort and renumbering. Example:
		/// [900, 700, 500] with the player absent at 600 becomes [900, 700, 600] with rank 3. This
		/// absent case needs a non-empty array. The result is copied back into
		/// Global_localPlayerRank.
		/// </summary>
		public void SortRankData(ref VisitCityPlayerDataBase[] RankData){
			Main.MainSceneManager.localPlayerRank = Main.MainSceneManager.Global_localPlayerRank;
            var find = false;
			for (int i = 0; i < RankData.Length; i++)
			{
				if (RankData[i].ID == Main.SaveData.PlayerID)
				{
					RankData[i].ID = Main.SaveData.PlayerID;
					RankData[i].LV = Main.SaveData.Lv;
					RankData[i].name = Main.SaveData.PlayerName;
					RankData[i].NPC_ID = Main.SaveData.Local_Npc_ICON_ID;
					RankData[i].score = Main.SaveData.Points;
					RankData[i].DragonLv = Main.SaveData.DrogenLv;
                    find = true;
					break;
				}
			}
			Array.Sort(RankData, new Comparison<VisitCityPlayerDataBase>((a, b) => b.score.CompareTo(a.score)));
			for (int i = 0; i < RankData.Length; i++)
			{
				RankData[i].rankNumber = i + 1;
				if (RankData[i].ID == Main.SaveData.PlayerID)
				{
					Main.MainSceneManager.localPlayerRank = RankData[i].rankNumber;					
				}
			}
			if (!find)
			{
				int index = RankData.Length - 1;
				if (Main.SaveData.Points > RankData[index].score)
				{
					RankData[index].ID = Main.SaveData.PlayerID;
					RankData[index].LV = Main.SaveData.Lv;
					RankData[index].name = Main.SaveData.PlayerName;
					RankData[index].NPC_ID = Main.SaveData.Local_Npc_ICON_ID;
					RankData[index].score = Main.SaveData.Points;
					RankData[index].DragonLv = Main.SaveData.DrogenLv;
				}
				Array.Sort(RankData, new Comparison<VisitCityPlayerDataBase>((a, b) => b.score.CompareTo(a.score)));
				for (int i = 0; i < RankData.Length; i++)
				{
					RankData[i].rankNumber = i + 1;
					if (RankData[i].ID == Main.SaveData.PlayerID)
					{
						Main.MainSceneManager.localPlayerRank = RankData[i].rankNumber;
					}
				}
			}
			Main.MainSceneManager.Global_localPlayerRank = Main.MainSceneManager.localPlayerRank;
		}


		/// <summary>
		/// Moves the player's row by neighbor swaps instead of a full sort and keeps the existing
		/// rankNumber of each position. The result goes into Global_localPlayerRank even on early
		/// returns, because of the finally block.
		/// </summary>
		public void SortRankData2(ref VisitCityPlayerDataBase[] RankData)
		{
			Main.MainSceneManager.localPlayerRank = Main.MainSceneManager.Global_localPlayerRank;
			try
			{
				// Length == 1 or == 0
				if (RankData.Length <= add_One_page)
				{
					// With one row, the player takes it only when the player's points reach that
					// row's score, and inherits its rank number.
					if (RankData.Length > 0 && RankData[0].score <= Main.SaveData.Points)
					{
						RankData[0].ID = Main.SaveData.PlayerID;
						RankData[0].LV = Main.SaveData.Lv;
						RankData[0].name = Main.SaveData.PlayerName;
						RankData[0].NPC_ID = Main.SaveData.Local_Npc_ICON_ID;
						RankData[0].score = Main.SaveData.Points;
						RankData[0].DragonLv = Main.SaveData.DrogenLv;
						Main.MainSceneManager.localPlayerRank = RankData[0].rankNumber;
                        return;
					}
					return;
				}
				for (int i = 0; i < RankData.Length; i++)
				{
					if (RankData[i].ID == Main.SaveData.PlayerID)
					{
						Main.MainSceneManager.localPlayerRank = RankData[i].rankNumber;
						RankData[i].ID = Main.SaveData.PlayerID;
						RankData[i].LV = Main.SaveData.Lv;
						RankData[i].name = Main.SaveData.PlayerName;
						RankData[i].NPC_ID = Main.SaveData.Local_Npc_ICON_ID;
						RankData[i].score = Main.SaveData.Points;
						RankData[i].DragonLv = Main.SaveData.DrogenLv;

						// Moves the player up while the row above scores lower (ties do not move).
						// Each swap also swaps rank numbers back, so numbers stay with positions.
						// After at least one move, a stop ends the method. A stop at the first
						// comparison falls through to the downward pass.
						for (int j = i - add_One_page; j >= 0; j--)
						{
							int k = j + add_One_page;
							if (RankData[j].score < RankData[k].score)
							{
								VisitCityPlayerDataBase tmp = CloneRankData(RankData[k]);
								RankData[k] = RankData[j];
								RankData[j] = tmp;
								int tmpA = RankData[k].rankNumber;
								RankData[k].rankNumber = RankData[j].rankNumber;
								RankData[j].rankNumber = tmpA;
                                Main.MainSceneManager.localPlayerRank = RankData[j].rankNumber;
							}
							else
							{
								if (j == i - add_One_page)
									break;
								else
									return;
							}
						}
						// Moves the player down while the next row scores higher, then ends at the
						// first row that does not.
						for (int j = i + add_One_page; j < RankData.Length; j++)
						{
							int k = j - add_One_page;
							if (RankData[k].score < RankData[j].score)
							{
								VisitCityPlayerDataBase tmp = CloneRankData(RankData[k]);
								RankData[k] = RankData[j];
								RankData[j] = tmp;
								int tmpA = RankData[k].rankNumber;
								RankData[k].rankNumber = RankData[j].rankNumber;
								RankData[j].rankNumber = tmpA;
                                Main.MainSceneManager.localPlayerRank = RankData[j].rankNumber;
							}
							else
							{
								return;
							}
						}
						return;
					}
				}
				// Player absent: the scan walks up from the bottom to the first row scoring above
				// the player's points. The row just below it is replaced by the player. Example:
				// [900, 700, 500, 300] with 600 replaces the 500 row. With 200, the bottom row
				// already scores more and nothing changes. Reaching the top row replaces it.
				for (int i = RankData.Length - add_One_page; i >= 0; i--)
				{

					if (RankData[i].score <= Main.SaveData.Points)
					{
						if (i == 0)
						{
							RankData[i].ID = Main.SaveData.PlayerID;
							RankData[i].LV = Main.SaveData.Lv;
							RankData[i].name = Main.SaveData.PlayerName;
							RankData[i].NPC_ID = Main.SaveData.Local_Npc_ICON_ID;
							RankData[i].score = Main.SaveData.Points;
							RankData[i].DragonLv = Main.SaveData.DrogenLv;
                            Main.MainSceneManager.localPlayerRank = RankData[i].rankNumber;
							break;
						}
					}
					else
					{
						if (i + add_One_page < RankData.Length)
						{
							RankData[i + add_One_page].ID = Main.SaveData.PlayerID;
							RankData[i + add_One_page].LV = Main.SaveData.Lv;
							RankData[i + add_One_page].name = Main.SaveData.PlayerName;
							RankData[i + add_One_page].NPC_ID = Main.SaveData.Local_Npc_ICON_ID;
							RankData[i + add_One_page].score = Main.SaveData.Points;
							RankData[i + add_One_page].DragonLv = Main.SaveData.DrogenLv;
                            Main.MainSceneManager.localPlayerRank = RankData[i + add_One_page].rankNumber;
						}
						break;
					}
				}
			}
			finally
			{
				Main.MainSceneManager.Global_localPlayerRank = Main.MainSceneManager.localPlayerRank;
			}
		}


		/// <summary>
		/// Same moves as SortRankData2, but with a given score and a rank variable owned by the
		/// caller. The upward pass also moves past equal scores because it compares with &lt;=.
		/// localPlayerRank is used as the working value. On every exit, the finally block copies it
		/// into SelfPlayerRank, so localPlayerRank also ends holding this board's rank.
		/// </summary>
		public void SortRankData(ref VisitCityPlayerDataBase[] RankData, int point, ref int SelfPlayerRank)
		{
			Main.MainSceneManager.localPlayerRank = SelfPlayerRank;
			try
			{
				// Length == 1 or == 0
				if (RankData.Length <= add_One_page)
				{
					if (RankData.Length > 0 && RankData[0].score <= point)
					{
						RankData[0].ID = Main.SaveData.PlayerID;
						RankData[0].LV = Main.SaveData.Lv;
						RankData[0].name = Main.SaveData.PlayerName;
						RankData[0].NPC_ID = Main.SaveData.Local_Npc_ICON_ID;
						RankData[0].score = point;
						RankData[0].DragonLv = Main.SaveData.DrogenLv;
						Main.MainSceneManager.localPlayerRank = RankData[0].rankNumber;

					}
					return;
				}
				for (int i = 0; i < RankData.Length; i++)
				{
					if (RankData[i].ID == Main.SaveData.PlayerID)
					{
						Main.MainSceneManager.localPlayerRank = RankData[i].rankNumber;
						RankData[i].ID = Main.SaveData.PlayerID;
						RankData[i].LV = Main.SaveData.Lv;
						RankData[i].name = Main.SaveData.PlayerName;
						RankData[i].NPC_ID = Main.SaveData.Local_Npc_ICON_ID;
						RankData[i].score = point;
						RankData[i].DragonLv = Main.SaveData.DrogenLv;

						for (int j = i - 1; j >= 0; j--)
						{
							int k = j + 1;
							if (RankData[j].score <= RankData[k].score)
							{
								VisitCityPlayerDataBase tmp = CloneRankData(RankData[k]);
								RankData[k] = RankData[j];
								RankData[j] = tmp;
								int tmpA = RankData[k].rankNumber;
								RankData[k].rankNumber = RankData[j].rankNumber;
								RankData[j].rankNumber = tmpA;
								Main.MainSceneManager.localPlayerRank = RankData[j].rankNumber;
							}
							else
							{
								if (j == i - 1)
									break;
								else
									return;
							}
						}
						for (int j = i + 1; j < RankData.Length; j++)
						{
							int k = j - 1;
							if (RankData[k].score < RankData[j].score)
							{
								VisitCityPlayerDataBase tmp = CloneRankData(RankData[k]);
								RankData[k] = RankData[j];
								RankData[j] = tmp;
								int tmpA = RankData[k].rankNumber;
								RankData[k].rankNumber = RankData[j].rankNumber;
								RankData[j].rankNumber = tmpA;
								Main.MainSceneManager.localPlayerRank = RankData[j].rankNumber;
							}
							else
							{
								return;
							}
						}
						return;
					}
				}
				// Player absent: the row below the first row (from the bottom) that scores above
				// the point takes the player's data and rank number. If that is past the end,
				// nothing changes.
				for (int i = RankData.Length - 1; i >= 0; i--)
				{

					if (RankData[i].score <= point)
					{
						if (i == 0)
						{
							RankData[i].ID = Main.SaveData.PlayerID;
							RankData[i].LV = Main.SaveData.Lv;
							RankData[i].name = Main.SaveData.PlayerName;
							RankData[i].NPC_ID = Main.SaveData.Local_Npc_ICON_ID;
							RankData[i].score = point;
							RankData[i].DragonLv = Main.SaveData.DrogenLv;
							Main.MainSceneManager.localPlayerRank = RankData[i].rankNumber;
							break;
						}
					}
					else
					{
						if (i + 1 < RankData.Length)
						{
							RankData[i + 1].ID = Main.SaveData.PlayerID;
							RankData[i + 1].LV = Main.SaveData.Lv;
							RankData[i + 1].name = Main.SaveData.PlayerName;
							RankData[i + 1].NPC_ID = Main.SaveData.Local_Npc_ICON_ID;
							RankData[i + 1].score = point;
							RankData[i + 1].DragonLv = Main.SaveData.DrogenLv;
							Main.MainSceneManager.localPlayerRank = RankData[i + 1].rankNumber;
						}
						break;
					}
				}
			}
			finally
			{
				SelfPlayerRank = Main.MainSceneManager.localPlayerRank;
			}
		}

        /// <summary>
        /// Moves the challenge target's row (UIChallenge.targetID) after a fight. Its rankNumber is
        /// set to EnemyRank and its score to point, and then it is moved like the player rows
        /// above. Rank numbers stay with positions through each swap. Boards of one row or fewer,
        /// or a board without the target, are left unchanged.
        /// </summary>
        public void SortRankData(ref VisitCityPlayerDataBase[] RankData, int point,
            int EnemyRank)
        {
            if (RankData.Length <= add_One_page)
            {
                return;
            }
            for (int i = 0; i < RankData.Length; i++)
			{
				if (RankData[i].ID == Main.UIManager.UIChallenge.targetID)
				{
                    RankData[i].rankNumber = EnemyRank;
					RankData[i].score = point;
					

					for (int j = i - 1; j >= 0; j--)
					{
						int k = j + 1;
						if (RankData[j].score <= RankData[k].score)
						{
							VisitCityPlayerDataBase tmp = CloneRankData(RankData[k]);
							RankData[k] = RankData[j];
							RankData[j] = tmp;
							int tmpA = RankData[k].rankNumber;
							RankData[k].rankNumber = RankData[j].rankNumber;
							RankData[j].rankNumber = tmpA;
							// The player's rank changes only when the target passes the player.
							if (RankData[k].ID == Main.SaveData.PlayerID)
								Main.MainSceneManager.localPlayerRank = RankData[k].rankNumber;
						}
						else
						{
							if (j == i - 1)
								break;
							else
								return;
						}
					}
					// Moving down never changes localPlayerRank. Only the upward pass, when the
					// target passes the player, updates it.
					for (int j = i + 1; j < RankData.Length; j++)
					{
						int k = j - 1;
						if (RankData[k].score < RankData[j].score)
						{
							VisitCityPlayerDataBase tmp = CloneRankData(RankData[k]);
							RankData[k] = RankData[j];
							RankData[j] = tmp;
							int tmpA = RankData[k].rankNumber;
							RankData[k].rankNumber = RankData[j].rankNumber;
							RankData[j].rankNumber = tmpA;
						}
						else
						{
							return;
						}
					}
					return;
				}
			}
       }
    }
    /// <summary>
    /// Kind 0 builds the global board: DataLength slots filled in order, ranks seeded from the
    /// server's selfRank, friend values synced in, then sorted, with the tab refreshed. Kind 1
    /// builds the friend board with one extra slot for the player, sorts it fully, then runs the
    /// point-based sort. That leaves localPlayerRank holding the friend rank. Any other kind
    /// invalidates the rank UI.
    /// </summary>
    public void CatchRankDataFromServer(byte kind,RNet_Rank[] rankS, int DataLength,int selfRank, long[] fb_idS)
    {
        var rankUse = RankUseFunction.Inst;
        switch (kind)
        {
            case 0:
                // DataLength must be at least rankS.Length or SetRankData writes past the array.
                VisitCityPlayerData = new VisitCityPlayerDataBase[DataLength];
                rankUse.SetRankData(ref VisitCityPlayerData, rankS, (UI_Rank.UnitTypes) kind);
                localPlayerRank = selfRank;
                Global_localPlayerRank = selfRank;

                // Runs before the sort, so friend scores and levels already in the Facebook board
                // decide where matching global rows land.
                MainSceneManager.RankUseFunction.Inst.SyncRankData(ref VisitCityPlayerData, ref VisitCityPlayerFacebookData);

                rankUse.SortRankData(ref VisitCityPlayerData);

                if (Main.UIManager.UIRank != null)
                {
                    Main.UIManager.UIRank.TabUnitTable((UI_Rank.UnitTypes) kind);
                }
                break;
            case 1:
                VisitCityPlayerFacebookData = new VisitCityPlayerDataBase[DataLength + 1];
                rankUse.SetRankData(ref VisitCityPlayerFacebookData, rankS, (UI_Rank.UnitTypes) kind, fb_idS);

                rankUse.SortFBRankData(ref VisitCityPlayerFacebookData);

                rankUse.SortRankData(ref VisitCityPlayerFacebookData, Main.SaveData.Points, ref localFBPlayerRank);
                
                break;
            default:
                Debug.Log("No This Rank Type");
                if (Main.UIManager.UIRank != null)
                {
                    Main.UIManager.UIRank.Invaild_function();
                }
                break;
        }
    }
    /// <summary>
    /// Builds the event board for kind 0 and sorts it against GloryScore, keeping the rank in
    /// Glory_localPlayerRank; localPlayerRank ends with the same value. Kind 1 does nothing, and
    /// other kinds invalidate the event rank UI.
    /// </summary>
    public void CatchEventRankDataFromServer(byte kind, RNet_Rank[] rankS, int DataLength, int selfRank)
    {
        var rankUse = RankUseFunction.Inst;
        switch (kind)
        {
            case 0:
                VisitCityPlayerGloriousBattleData = new VisitCityPlayerDataBase[DataLength];
                rankUse.SetEventRankData(ref VisitCityPlayerGloriousBattleData, rankS, (UI_EventRank.EventUnitTypes)kind);
                localPlayerRank = selfRank;
                Glory_localPlayerRank = selfRank;
                MainSceneManager.RankUseFunction.Inst.SortRankData(ref VisitCityPlayerGloriousBattleData, (int)Main.SaveData.GloryScore, ref Glory_localPlayerRank);
                if (Main.UIManager.UIEventRank != null)
                {
                    Main.UIManager.UIEventRank.TabUnitTable((UI_EventRank.EventUnitTypes)kind);
                }
                break;
            case 1:
                break;
            default:
                Debug.Log("No This Rank Type");
                Main.UIManager.UIEventRank.Invaild_function();
                break;
        }
    }
    public void CatchRankDataFromServerNodata()
    {
        Main.UIManager.UIRank.Invaild_function();
    }
    /// <summary>
    /// Invalidates the rank UI only when the empty answer is for the tab being shown. An answer for
    /// another tab leaves the current list alone.
    /// </summary>
    public void CatchRankDataFromServerNodata(UI_Rank.UnitTypes types)
    {
        if (Main.UIManager.UIRank == null)
        {
            return;
        }
        if (UI_Rank.CurrentUnitList == types)
        {
            Main.UIManager.UIRank.Invaild_function();
        }
    }
    public void CatchEventRankDataFromServerNodata()
    {
        

        Main.UIManager.UIEventRank.Invaild_function();
    }
    /// <summary>
    /// Set by the screen that starts a visit, before CatchVisitDataFromServer_And_Go_to_VisitCity
    /// runs, and read once by VisitCityCoroutine.
    /// </summary>
    public EnumVisitByUI visitByUI;
    public void CatchVisitDataFromServer_And_Go_to_VisitCity(RNet_Friend CatchVisitCityData)
    {
        Main.MainCoroutine(VisitCityCoroutine(CatchVisitCityData));
    }
    /// <summary>
    /// Finds the header row for the visited player in the board matching visitByUI. If no row is
    /// found, it closes the logo and stops without leaving the main city. Otherwise it waits a
    /// frame behind the loading screen, clears the main mode, which flushes queued collects,
    /// switches status and shows the visited map.
    /// </summary>
    public IEnumerator VisitCityCoroutine(RNet_Friend CatchVisitCityData)
    {
        int findIndex = -1;
        VisitCityPlayerDataBase[] dataAry = null;
        bool isChangeLv = false;
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.UI_LOGO.UIIndex,true);
        Main.UIManager.CloseGameUI(UIManager.InterfaceType.PLAYERINFO.UIIndex);
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.PLAYERINFO.UIIndex,false);
        // The Glory case leaves dataAry null unless the event tab is Glory. Rank only fills it for
        // the Global and Facebook tabs. A null array ends in the "No ID in Type" branch.
        switch (visitByUI)
        {
            case EnumVisitByUI.Glory:
                switch (UI_EventRank.CurrentUnitTypes)
                {
                    case UI_EventRank.EventUnitTypes.Glory:
                        dataAry = VisitCityPlayerGloriousBattleData;
                        break;
                    default:
                        break;
                }
                isChangeLv = true;
                break;
            case EnumVisitByUI.Kakao:
                dataAry = VisitCityPlayerFacebookData;
                break;
            case EnumVisitByUI.Rank:
                switch (UI_Rank.CurrentUnitList)
                {
                    case UI_Rank.UnitTypes.Global:
                        dataAry = VisitCityPlayerData;
                        isChangeLv = true;
                        break;
                    case UI_Rank.UnitTypes.Facebook:
                        dataAry = VisitCityPlayerFacebookData;
                        break;
                }
                break;
            case EnumVisitByUI.ChatRoom:
                break;
        }


        // Chat visits use the chat panel's map data directly and skip the board lookup.
        if(visitByUI == EnumVisitByUI.ChatRoom)
        {
            var tmpData = new VisitCityPlayerDataBase();
            tmpData.DragonLv = Main.UIManager.UIChat.VisitCityMapData.DLV;
            tmpData.score = Main.UIManager.UIChat.VisitCityMapData.Points;
            tmpData.LV = Main.UIManager.UIChat.VisitCityMapData.LV;
            tmpData.name = Main.UIManager.UIChat.VisitCityMapData.Name;
            Main.UIManager.UIBackHome.SetvisitCityData(tmpData);
        }
        else if (dataAry != null)
        {
            findIndex = RankUseFunction.Inst.checkID(dataAry, CatchVisitCityData.UserID);
            if (findIndex == -1)
            {
                Main.UIManager.CloseGameUI(UIManager.InterfaceType.UI_LOGO.UIIndex);
            	yield break;
            }
			// For Global and Glory rows, the cached DragonLv is replaced by the level of building
			// ID 103 on the visited map, before the header shows it.
			if( isChangeLv ){
				foreach( RDBBuild bd in CatchVisitCityData.Map.BuildS ){
					if( bd.ID == 103 ){
						dataAry[findIndex].DragonLv = bd.LV;
						break;
					}
				}
			}
            Main.UIManager.UIBackHome.SetvisitCityData(dataAry[findIndex]);
        }
        else
        {
                Debug.Log("No ID in Type");
                Main.UIManager.CloseGameUI(UIManager.InterfaceType.UI_LOGO.UIIndex);
            yield break;
        }



        // The frame wait lets the loading screen appear before ClearMainMode closes the main
        // panels.
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.UI_LOADING.UIIndex, true);
        yield return 0;
        Main.MainSceneManager.ClearMainMode();

        Main.UIManager.ShowGameUI(UIManager.InterfaceType.UI_LOADING.UIIndex, true);
        Main.GameStatus = EGameStatus.VisitCity;
        _FrameCount = 0;
        Main.SceneManager.ShowVisitCity(CatchVisitCityData.Map, true);
        updateDepthTable();

    }
    /// <summary>
    /// Touch handling in a visited city. Drags on Ground move the camera, ignoring LockDrag. A tap
    /// on Ground highlights the viewable building under the hit point and shows its hint, without
    /// collecting. Tapping an empty block clears the selection. Exceptions are logged, and the
    /// method always returns true.
    /// </summary>
    public bool VisitCityTouchEvent(GameObject go, String funcName, System.Object obj)
    {
        try
        {
            switch (funcName)
            {

                case "OnDrag":
                {
                    if (go.name.Equals("Ground"))
                    {
                        Main.PD_Mgr.MainCameraMove();
                    }
                    break;
                }
                case "OnPress":
                {
                    bool bool_pressed = (bool) obj;
                    if (bool_pressed)
                    {
                        TouchPos = UICamera.lastTouchPosition;
                        TouchTime = Time.time;
                        Main.PD_Mgr.McStopChk();
                    }
                    else
                    {
                        Main.PD_Mgr.McIT_Init();

                        if (
                            GlobalFunction.CheckClickMode(
                                TouchTime, TouchPos, UICamera.lastTouchPosition) &&
                            go.name.Equals("Ground"))
                        {
                            // The previous building is unhighlighted before the hit test. A tapped
                            // building that is not Viewable leaves SelectBuilding pointing at the
                            // old one without its highlight.
                            if (SelectBuilding != null)
                            {
                                SelectBuilding.isHightLight = false;
                            }
                            Main.UIManager.CloseGameUI(UIManager.InterfaceType.MAINUIHINT.UIIndex);
                            RBlockPos block = GlobalFunction.GetDataBlockPosition(UICamera.lastHit.point);
                            var unit = (Main.SceneManager.GetBuildingObject(block)) as BuildEditUnit;
                            if (unit != null)
                            {
                                if (unit.Viewable)
                                {
                                    SelectBuilding = unit;
                                    SelectBuilding.isHightLight = true;
                                    Main.UIManager.UIHint.HintBuilding(SelectBuilding.UnitID);
                                }
                            }
                            else
                            {
                                SelectBuilding = null;
                            }
                        }
                    }
                    break;
                }
            }
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log(e);
        }

        return true;
    }

    /// <summary>
    /// Advances the frame counter and moves units only. Visits run none of the timed checks in
    /// Update.
    /// </summary>
    public void Visit_Update()
    {
        _FrameCount++;
        updateFrame_Move();
    }
	/// <summary>
	/// Selects a building by NPC ID as a tap would, including the resource collect. An unknown ID
	/// changes nothing.
	/// </summary>
	public void HintBuildingManual( int id ){
		BuildEditUnit BU = Main.SceneManager.GetBuildEditUnitByNpcID(id);
		if( BU == null ){
			return;
		}
		if( SelectBuilding != null ){
			SelectBuilding.isHightLight = false;
		}
		Main.UIManager.CloseGameUI(UIManager.InterfaceType.MAINUIHINT.UIIndex);
		SelectBuilding = BU;
		SelectBuilding.isHightLight = true;
		CollectResource(SelectBuilding.UnitID);
		Main.UIManager.UIHint.HintBuilding(SelectBuilding.UnitID);
	}

    /// <summary>
    /// Main-city touch handling. Any click resets the idle tip countdown. Drags on Ground move the
    /// camera unless LockDrag is set. A tap on Ground passes the beginner gates, then selects the
    /// building, collects from it and shows its hint. Barracks-type or ID 101 buildings also switch
    /// the menu style. Exceptions are logged, and the method always returns true.
    /// </summary>
    public bool TouchEvent(GameObject go, String funcName, System.Object obj)
    {
        try
        {
            switch (funcName)
            {
                case "OnClick" :{
                    if( _IdleTipLight != null ){
                        _IdleTipLight.Reset();
                    }
                    break;
                }
                case "OnDrag":
                {
                    if (go.name.Equals("Ground") && !LockDrag)
                    {
                        Main.PD_Mgr.MainCameraMove();
                    }
                    break;
                }
                case "OnPress":
                {
                    bool bool_pressed = (bool) obj;
                    if (bool_pressed)
                    {
                        TouchPos = UICamera.lastTouchPosition;
                        TouchTime = Time.time;
                        Main.PD_Mgr.McStopChk();
                    }
                    else
                    {
                        Main.PD_Mgr.McIT_Init();

                        if (
                            GlobalFunction.CheckClickMode(
                                TouchTime, TouchPos, UICamera.lastTouchPosition) &&
                            go.name.Equals("Ground"))
                        {
                            if (SelectBuilding != null)
                            {
                                SelectBuilding.isHightLight = false;
                            }
                            Main.UIManager.CloseGameUI(UIManager.InterfaceType.MAINUIHINT.UIIndex);
                            RBlockPos data_block = GlobalFunction.GetDataBlockPosition(UICamera.lastHit.point);
                            var unit = (Main.SceneManager.GetBuildingObject(data_block)) as BuildEditUnit;
                            if (unit != null)
                            {
		                    // While flag 153 is unset, a tap is consumed when BeginerCheck(149) is
		                    // true, or when the beginner lock is on and BeginerTouchCheck rejects
		                    // this touch.
		                    if( !Main.SaveData.FlagS.GetFlag_Infinity(153) ){
		                    	if( Main.BeginerManager.BeginerCheck((ushort)149) ){
		                    		return true;
		                    	}
		                    	if( BeginerManage.Instance.IsLock
		                    	&& !BeginerManage.Instance.BeginerTouchCheck( EGameStatus.Main, new System.Object[]{unit, go, funcName, obj } ) ){
		                    		return true;
		                    	}
		                    }
                                // A further gate consumes the tap when flag 153 is unset,
                                // BeginerCheck(7) is false, flag 149 is set and flag 146 is unset.
                                if (!Main.SaveData.FlagS.GetFlag_Infinity(153) 
                                && !Main.BeginerManager.BeginerCheck((ushort)7) 
                                && Main.SaveData.FlagS.GetFlag_Infinity((ushort)149) 
                                && !Main.SaveData.FlagS.GetFlag_Infinity((ushort)146)) {
		                    	return true;
		                    }
                                SelectBuilding = unit;
                                SelectBuilding.isHightLight = true;
                                CollectResource(SelectBuilding.UnitID);
                                Main.UIManager.UIHint.HintBuilding(SelectBuilding.UnitID);

                                // Buildings with SubObjKind 3 or table ID 101 open a menu style
                                // after the hint. These steps are skipped in a visited city, for
                                // unbuilt units with serial 0 (which get a message instead), and
                                // for server indexes outside the saved building array.
                                if (unit.TableData.SubObjKind == (ushort) 3 ||
                                    unit.TableData.ID == (ushort) 101)
                                {
                                    if (Main.GameStatus == EGameStatus.VisitCity)
                                        return true;
                                    if (unit.serial == 0)
                                    {
                                        GlobalFunction.MessageBox(
                                            CONSTSTRING.BUILDMODE_TITLE,
                                            CONSTSTRING.BUILDMODE_ERROR_NEWBUILDTROOP);
                                        return true;
                                    }
                                    if (unit.ServerIndex < 0 ||
                                        unit.ServerIndex >= Main.SaveData.Map.BuildS.Length)
                                    {
                                        return true;
                                    }

                                    // The army style is applied only when not already active. An
                                    // open menu is animated out, and beginner step 29 is triggered
                                    // after the move ends. The tap then ends, so the ID 101 branch
                                    // below never runs for the same unit.
                                    if (UI_MenuList.Style != UI_MenuList.STYLE_ARMY)
                                    {
                                        if (unit.TableData.SubObjKind == ((ushort) 3))
                                        {
                                            UI_MenuList.SetUIStyle(UI_MenuList.STYLE_ARMY);
                                            if (Main.UIManager.UIMenuList != null)
                                            {
                                                if (Main.UIManager.UIMenuList.Opened)
                                                {
                                                    Main.UIManager.UIMenuList.DoMove();
                                                }
                                            }

                                            Main.UIManager.UIMenuList.RegisterDoMoveEnd(() =>
                                            {
                                                if (Main.BeginerManager.BeginerCheck(
                                                    ((ushort) 29)))
                                                {
                                                    Main.BeginerManager.BeginerDo(
                                                        ((ushort) 29));
                                                }
                                            });
                                            return true;
                                        }
                                    }
                                    // The same pattern with the build-tech style and beginner step
                                    // 127, for table ID 101.
                                    if (UI_MenuList.Style != UI_MenuList.STYLE_BUILDTECH)
                                    {
                                        if (unit.TableData.ID == (ushort) 101)
                                        {
                                            UI_MenuList.SetUIStyle(UI_MenuList.STYLE_BUILDTECH );
                                            if (Main.UIManager.UIMenuList != null)
                                            {
                                                if (Main.UIManager.UIMenuList.Opened)
                                                {
                                                    Main.UIManager.UIMenuList.DoMove();
                                                }
                                            }

                                            Main.UIManager.UIMenuList.RegisterDoMoveEnd(() =>
                                            {
                                                if (Main.BeginerManager.BeginerCheck(
                                                    ((ushort)127)))
                                                {
                                                    Main.BeginerManager.BeginerDo(
                                                        ((ushort)127));
                                                }
                                            });
                                        }
                                    }
                                }
                            }
                            else
                            {
                                SelectBuilding = null;
                            }
                        }
                    }
                    break;
                }
            }
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log(e);
        }

        return true;
    }
    public void UpdateFrame_SubObject()
    {
        updateFrame_SubObject();
        UnityEngine.Debug.Log("Refresh SubObject");
    }
    /// <summary>
    /// Runs every frame in the main city. The whole method is skipped while the network is busy, so
    /// due checks wait and fire on the first free frame. Timed checks: level-ups and achievements
    /// every second, collect flushes every 5 seconds, and refreshes every 60 seconds. Movement,
    /// reward popups, battle-hint follow-ups and the idle tip run on every free frame.
    /// </summary>
    public void Update()
    {
        if (Main.NetManage.IsBusy)
        {
            return;
        }

        // Refreshes the countdown of every active level-up slot and counts slots past their
        // EndTime. A second pass fills an array of exactly that size for one completion request.
        if (_BuildLvUpTime < Time.time)
        {
            _BuildLvUpTime = Time.time + CHECKLVUPGAP;
            byte count = 0;
            for (int i = 0; i < Main.SaveData.Build_LvUpS.Length; i++)
            {
                if (Main.SaveData.Build_LvUpS[i].Serial != 0)
                {
                    updateWaitLvUpUI(Main.SaveData.Build_LvUpS[i]);
                    if (GlobalFunction.ServerDateTime > Main.SaveData.Build_LvUpS[i].EndTime)
                    {
                        count++;
                    }

                }
            }
            if (count > 0)
            {
                RNet_BuildLvUp_Comp[] CatchData = new RNet_BuildLvUp_Comp[count];
                count = 0;
                for (int i = 0; i < Main.SaveData.Build_LvUpS.Length; i++)
                {

                    if (Main.SaveData.Build_LvUpS[i].Serial != 0)
                    {
                        if (GlobalFunction.ServerDateTime > Main.SaveData.Build_LvUpS[i].EndTime)
                        {
                            CatchData[count].Index = Main.SaveData.Build_LvUpS[i].Index;
                            CatchData[count].Serial = Main.SaveData.Build_LvUpS[i].Serial;
                            count++;
                        }
                    }
                }
                Main.NetManage.SendMsg_005_002(CatchData);
            }
			
			// Same loading-aware pattern as the dragon hint. Because this sits in the one-second
			// branch, it retries each second while GetNewAchieveOpen stays true.
			if( GetNewAchieveOpen ){
                if( Main.UIManager.UILoading == null ){
                    ShowNewAchieve();
                } else if( !Main.UIManager.UILoading.Opened ){
                    ShowNewAchieve();
                } else if( !Main.UIManager.UILoading.RegisterLoadingEvent(ShowNewAchieve) ){
                    if( Main.UIManager.UILoading.IsLoadingFinish ){
                        ShowNewAchieve();
                    }
                }
			}
        }
        _FrameCount++;
        updateFrame_Move();
        if (_SendMsgTime < Time.time)
        {
            _SendMsgTime = Time.time + CHECKGETRESGAP;
            SendCollectMsg(CHECKGETRES_COUNT_ZERO);
        }
        // Also drives PlayOnlineTime, so online minutes are counted in 60 second steps.
        if (_UpdateTime < Time.time)
        {
            _UpdateTime = Time.time + UPDATETIMEGAP;
            updateFrame_SubObject();
            Main.TableManager.RefreshAwardDataIndex();
			PlayOnlineTime();
        }

        // Shows the struggle reward once loading has finished. When the first treasure's Kind is
        // 0, Update returns here, which also skips the battle-finish hint and idle tip for that
        // frame.
        if (Main.UIManager.UIMissionDetail != null)
        {
            if (Main.UIManager.UIMissionDetail.IsGetStruggleReward == false)
            {
                if (Main.UIManager.UILoading.IsLoadingFinish == true)
                {
                    if (Main.UIManager.UIMissionDetail.StruggleRewardData.TreasureS[0].Kind == 0)
                    {
                        return;
                    }
					GlobalFunction.MessageBox(Main.UIManager.UIMissionDetail.StruggleRewardData.TreasureS,false,true,true);
                    Main.UIManager.UIMissionDetail.RefreshStruggleReward();
                    GlobalFunction.ReFreshMainUI(false);
                }
            }
        }
        
        // Each close mode triggers its follow-up once and is then reset to None, so the action is
        // not repeated next frame.
        if (Main.UIManager.UIBattleFinishHint != null)
        {
            switch (Main.UIManager.UIBattleFinishHint.CurCloseMode)
            {
                case UI_BattleFinishHint.CloseMode.BuildBarracks:
                    Main.UIManager.UIMenuList.EnterBuildMode();
                    Main.UIManager.UIBattleFinishHint.CurCloseMode = UI_BattleFinishHint.CloseMode.None;
                    break;
                case UI_BattleFinishHint.CloseMode.UpgradeTroop:
                    Main.UIManager.ShowGameUI(UIManager.InterfaceType.BARRACKSLIST.UIIndex, true);
                    Main.UIManager.UIBattleFinishHint.CurCloseMode = UI_BattleFinishHint.CloseMode.None;
                    break;
            }
        }
		if( _IdleTipLight != null ){
			_IdleTipLight.Update();
		}
    }

    /// <summary>
    /// Copies the saved _GetResTime onto every BuildEditUnit in DefancerList, matched through
    /// ServerIndex, and redraws it. The scratch list is cleared afterwards for the next call.
    /// </summary>
    private void updateFrame_SubObject()
    {
        foreach (var BU in Main.SceneManager.DefancerList)
        {
            if (BU.Value is BuildEditUnit)
            {
                TempGetResListTime.Add(BU.Value as BuildEditUnit);
            }
        }
        for (int i = 0; i < TempGetResListTime.Count; i++)
        {
            TempGetResListTime[i].GetResTime = Main.SaveData.Map.BuildS[TempGetResListTime[i].ServerIndex]._GetResTime;
            TempGetResListTime[i].UpdateOutWard();
        }
        TempGetResListTime.Clear();
    }

    /// <summary>
    /// Updates a building's level-up countdown. The total time is the table minutes times ONEMIN,
    /// reduced by event 5's discount and rounded up. currentTime is the seconds left until EndTime,
    /// and the progress fraction is elapsed divided by total. Example: 600 seconds with a 0.8
    /// discount gives 480; with 120 seconds left, progress is 360 / 480 = 0.75. Errors such as a
    /// missing unit are logged.
    /// </summary>
    private void updateWaitLvUpUI(RDBBuild_LvUp build)
    {
        BuildEditUnit BU = Main.SceneManager.GetBuildUnitBySerial(build.Serial);
        try
        {
            int TotalTime = GlobalFunction.GetLvUpMinute(BU.Data.ID, BU.Data.Lv) * GlobalFunction.ONEMIN;

            ushort Index;
            if (GlobalFunction.CheckHaveEvent((ushort) 5, out Index))
            {
                TotalTime = (int) Math.Ceiling(((float) TotalTime*
                                                Main.Event_Info[(ushort) 5].Discount[Index]));
            }

            int totalTime = TotalTime;
            int currentTime = GlobalFunction.DateTimeToTimeGapSecond(
                GlobalFunction.ServerDateTime,
                build.EndTime);
            int processTime = Mathf.Max(totalTime - currentTime, 0);
            float prossPercent = (float) processTime / (float) totalTime;
            BU.TalkObject.SetTime(currentTime, prossPercent);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e);
        }
        
    }
	public void updateWaitLvUpUIPublic(RDBBuild_LvUp build)
	{
		updateWaitLvUpUI( build );
	}
    

    /// <summary>
    /// Moves every unit in DefancerList once; called once per frame by Update and Visit_Update.
    /// </summary>
    private void updateFrame_Move()
    {
        foreach (var BU in Main.SceneManager.DefancerList)
        {
            BU.Value.AI_Move();
        }
    }

    /// <summary>
    /// Resets both routing weights across the GRIDCOUNT by GRIDCOUNT grid. Cells with RoadS 1 and
    /// no blocking building get 0, and all others get ushort.MaxValue.
    /// </summary>
    private void updateDepthTable()
    {
        for (int i = 0; i < BuildMode.GRIDCOUNT; i++)
        {
            for (int j = 0; j < BuildMode.GRIDCOUNT; j++)
            {
                Main.SceneManager.RoutingTable[i, j].DepthWeight = ushort.MaxValue;
                Main.SceneManager.RoutingTable[i, j].KnightWeight = ushort.MaxValue;
                if (Main.SceneManager.RoutingTable[i, j].BlockBuildID == 0
                    && Main.SceneManager.Map.RoadS[i, j] == 1)
                {
                    Main.SceneManager.RoutingTable[i, j].DepthWeight = 0;
                    Main.SceneManager.RoutingTable[i, j].KnightWeight = 0;
                }
            }
        }
    }
    /// <summary>
    /// Sends the whole queue with isOverride 0 and then empties it, but only when it holds more
    /// than CheckNumber entries. A threshold of 0 sends any entry; 3 waits for four.
    /// </summary>
    public void SendCollectMsg(int CheckNumber)
    {
        if (TempGetResList.Count > CheckNumber)
        {
            RNet_BuildGetRes[] CatchData = TempGetResList.ToArray();
            Main.NetManage.SendMsg_005_006(0, CatchData);
            TempGetResList.Clear();
        }
    }
    public void SendCollectMsg(int CheckNumber, byte isOverride)
    {
        if (TempGetResList.Count > CheckNumber)
        {
            RNet_BuildGetRes[] CatchData = TempGetResList.ToArray();
            Main.NetManage.SendMsg_005_006(isOverride, CatchData);
            TempGetResList.Clear();
        }
    }

    /// <summary>
    /// Collects from a food or stone building. Guard checks stop unbuilt, mismatched or recently
    /// collected buildings, and the method returns with nothing queued when storage is full or the
    /// amount rounds to 0. The amount is queued for the server while the fake counters rise at
    /// once. The real saved amount rises only when the light animation finishes.
    /// </summary>
    public void CollectResource(int UnitID)
    {
        var unit = Main.SceneManager.GetBattleUnit(UnitID) as BuildEditUnit;
        if (unit == null)
        {
            return;
        }
        if (unit.TableData.ArmyType != (ushort) ARMSTYPE.ResourceBuildFood &&
            unit.TableData.ArmyType != (ushort) ARMSTYPE.ResourceBuildStone)
        {
            return;
        }
        if (unit.serial == 0)
        {
            return;
        }
        if (unit.ServerIndex < 0 || unit.ServerIndex >= Main.SaveData.Map.BuildS.Length)
        {
            return;
        }
        int addFood = 0;
        int addStone = 0;
        var rDBBuild = Main.SaveData.Map.BuildS[unit.ServerIndex];
        if (rDBBuild.ID != unit.TableData.ID)
        {
            return;
        }
        if (rDBBuild.ID == 0)
        {
            return;
        }
        var levelData = Main.TableManager.GetLevelData(rDBBuild.LV);
        if (levelData.Lv == 0)
        {
            return;
        }
        if (rDBBuild._GetResTime == 0)
        {
            return;
        }
        // Seconds since the last collection. At least 5 minutes must pass, and then 1 minute is
        // taken off before computing output.
        int timeGap = GlobalFunction.DateTimeToTimeGapSecond(rDBBuild.GetResTime,
            GlobalFunction.ServerDateTime);
        if (timeGap < 5*GlobalFunction.ONEMIN)
        {
            return;
        }

        if (!unit.Can_Collect)
        {
            return;
        }

        timeGap = timeGap - 1*GlobalFunction.ONEMIN;

        if (unit.TableData.ArmyType == (ushort) ARMSTYPE.ResourceBuildFood)
        {
			if( Main.SaveData.Food >= Main.SaveData.MaxFood || FakeFood >= Main.SaveData.MaxFood ){
				GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE,CONSTSTRING.COLLECTRESOURCE_FOOD_IS_FOOL);
				return;
			}
			// Output is floor(hours times hourly output), capped by foodcap. If ONEMIN is 60 and
			// ONEHR is 3600, 2 hours 5 minutes give 7500 - 60 = 7440 seconds. That is 2.0667
			// hours, so an foutput of 100 yields 206.
			addFood = Convert.ToInt32(Math.Floor(
			timeGap/((float) GlobalFunction.ONEHR)
			*((float) levelData.foutput)));
            if (addFood <= 0)
            {
                return;
            }

            if(addFood >  levelData.foodcap){
			    addFood =  levelData.foodcap;
			}
            
		} else if (unit.TableData.ArmyType == (ushort) ARMSTYPE.ResourceBuildStone){
			if( Main.SaveData.Stone >= Main.SaveData.MaxStone  || FakeStone >= Main.SaveData.MaxStone ){
				GlobalFunction.MessageBox(CONSTSTRING.UI_MAILBOX_MESSAGE,CONSTSTRING.COLLECTRESOURCE_GOLD_IS_FOOL);
				return;
			}
			// Same formula as food, with soutput and the stonecap limit.
			addStone = Convert.ToInt32(Math.Floor(
			timeGap/((float) GlobalFunction.ONEHR)
			*((float) levelData.soutput))); 
            if (addStone <= 0)
            {
                return;
            }

            if (addStone > levelData.stonecap)
            {
                addStone = levelData.stonecap;
            }
		}		

        var CatchData = new RNet_BuildGetRes();

        CatchData.Serial = unit.serial;
        CatchData.Index = unit.ServerIndex;
        CatchData.addfood = addFood;
        CatchData.addstone = addStone;

        TempGetResList.Add(CatchData);
		FakeFood += addFood;
		FakeStone += addStone;

        // Zeroing the saved and unit collect times makes the _GetResTime guard above reject
        // another collect from this building until new data arrives.
        rDBBuild._GetResTime = 0;
        unit.GetResTime = 0;
        GlobalFunction.RefreshMenulistNewMail();

        var back_position = unit.Position + GlobalFunction.MainCamera.transform.forward*-200;
        if (unit.TableData.ArmyType == (ushort) ARMSTYPE.ResourceBuildFood)
        {
            Main.RenderManager.ShowLightObject((ushort) 29, 1, GlobalFunction.Get_UIMain_Position(1), back_position, () =>
            {
                Main.SaveData.Food += addFood;
                GlobalFunction.ReFreshMainUI(false);
                GlobalFunction.Play_UIMain_Animation(1);
            });

            Main.SoundManager.PlaySound((ushort)7);
        }
        else
        {
            Main.RenderManager.ShowLightObject((ushort) 28, 1, GlobalFunction.Get_UIMain_Position(2), back_position, () =>
            {
                Main.SaveData.Stone += addStone;
                GlobalFunction.ReFreshMainUI(false);
                GlobalFunction.Play_UIMain_Animation(2);
            });
            Main.SoundManager.PlaySound((ushort)5);
        }
        unit.Can_Collect = false;
        unit.UpdateOutWard();
        // Sends once more than three entries are waiting; fewer are left for Update's 5 second
        // flush or ClearMainMode.
        SendCollectMsg(3);
    }

    /// <summary>
    /// Applies the saved level and HP_Plus to the upgraded building and, when callShow is set,
    /// plays its light, sound and level-up checks. It also advances beginner step 21 or 69 when
    /// step 99 is pending. For building 103, it stores the level in the "DragonLv" preference,
    /// updates the dragon unit and logs an event when the Facebook SDK is initialized.
    /// </summary>
    public void UpGradeBuildSuccess(int Serail, int SerailIndex, bool callShow = true)
    {
        BuildEditUnit unit = Main.SceneManager.GetBuildUnitBySerial(Serail);
        if (unit == null)
        {
            return;
        }
        if (unit.serial == 0)
        {
            return;
        }
        if (unit.ServerIndex < 0)
        {
            return;
        }
        if (unit.ServerIndex >= Main.SaveData.Map.BuildS.Length)
        {
            return;
        }
        RDBBuild targetBuild = Main.SaveData.Map.BuildS[unit.ServerIndex];
        unit.UpdateBattleData(targetBuild.LV, targetBuild.HP_Plus);
        if (callShow)
        {
            var back_position = unit.Position+GlobalFunction.MainCamera.transform.forward*-100;
            Main.RenderManager.ShowLightObject(GlobalFunction.GetUpgradeAndHPPlusLightID_BySize(unit.TableData.BuildSize),
            1,back_position,back_position,0);  
            if (GlobalFunction.CheckShowLight_BuildLvUp(unit))
            {
                if (!GlobalFunction.SetShowLight(unit, null))
                {
                    GlobalFunction.ReFreshMainUI(false);
                }
            }
            Main.SoundManager.PlaySound((ushort) 17);
            unit.TalkObject.TimeActive = false;
        }
		if( Main.BeginerManager.BeginerCheck(99) ){
			if( Main.BeginerManager.BeginerCheck(21) ){
				Main.BeginerManager.BeginerDo(21,true);
			} else if( Main.BeginerManager.BeginerCheck(69) ){
				Main.BeginerManager.BeginerDo(69,true);
			}
		}
		if( targetBuild.ID == 103 ){
			PlayerPrefs.SetInt("DragonLv",targetBuild.LV);
			var dRagon = Main.SceneManager.GetDragonUnit();
			if( dRagon != null ){
				dRagon.DragonBuildLvUp();
			}
            var faceBookValue = new Dictionary<string, object>();
            faceBookValue.Add("fb_description", "Upgrade success cause dragon lv changed");
            if (FB.IsInitialized)
            {
                FB.AppEvents.LogEvent("Dragon Levels Achieved", targetBuild.LV, faceBookValue);
            }
		}
    }

    public static bool GetNewAchieveOpen
    {
        get { return _newAchieveOpen; }
    }

    public static void SetNewAchieveOpen(bool IsNewAchieveOpen)
    {
        _newAchieveOpen = IsNewAchieveOpen;
    }

    /// <summary>
    /// Shows at most one new achievement per call. When nothing is pending, it reloads from the
    /// table unless the table returns the same pairs, in the same order, as last time. When still
    /// empty, it clears the open flag so Update stops calling. A display takes the first pending
    /// pair, records it as shown, removes it and opens panel 32. The showed block then removes the
    /// first recorded ID from DataDict.
    /// </summary>
    public void ShowNewAchieve()
    {
        var achieveData = default(AchieveData);
        if (DataDict == null)
        {
            return;
        }
        if (DataDict.Count <= 0)
        {
            if (CheckDataDict.SequenceEqual(Main.TableManager.GetNewAchieveData()))
            {
                return;
            }
            DataDict = Main.TableManager.GetNewAchieveData();
            CheckDataDict = new Dictionary<int, AchieveData>(DataDict);
        }
        if (DataDict.Count <= 0)
        {
            SetNewAchieveOpen(false);
            return;
        }
        if (onShow)
        {
            foreach (var pair in DataDict)
            {
                showID = pair.Value.ID;
                achieveData = pair.Value;
                break;
            }
            AddShowedData(showID, achieveData);
            DataDict.Remove(showID);
            Main.UIManager.ShowGameUI(32, true);
            Main.UIManager.UIAchievementMessage.LoadAchieveMessageData(achieveData);
            onShow = false;
            showed = true;
        }
        if (showed)
        {
            foreach (var pair in ShowedDataDict)
            {
                showID = pair.Value.ID;
                break;
            }
            DataDict.Remove(showID);
            showed = false;
        }
    }

    /// <summary>
    /// Ignores a key that is already recorded, so showing the same ID twice does not throw from
    /// Dictionary.Add.
    /// </summary>
    public void AddShowedData(int key, AchieveData aData)
    {
        if (IsShowedData(key))
        {
            return;
        }
        ShowedDataDict.Add(key, aData);
    }

    public bool IsShowedData(int key)
    {
        if (ShowedDataDict.ContainsKey(key))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called every 60 seconds. The first call only records the start time; later calls add the
    /// whole minutes elapsed and advance the start by those minutes, so extra seconds carry over.
    /// Example: start 100 and now 230 give 130 seconds, which is 2 minutes, and the start becomes
    /// 220. Counting stops once the flag's EvntStatus reaches 6.
    /// </summary>
    public void PlayOnlineTime()
    {
        var flagInfo = Main.SaveData.FlagS.GetFlagT_Info(PLAYONLINETIMEFLAGID);
        if (flagInfo.EvntStatus < PLAYONLINETIMEMAX_TENMIN)
        {
            if (_OnlineTime == 0)
            {
                _OnlineTime = Time.time;
                return;
            }
            int minutes = (int)(Time.time - _OnlineTime) / 60;
            if (minutes > 0)
            {
                Main.SaveData.PlayerOnlineTime = Main.SaveData.PlayerOnlineTime + minutes;
                _OnlineTime += UPDATETIMEGAP * minutes;
            }
        }
    }

    public void ShowAnnoundementMsg()
    {
        Main.Announcement_Info.ShowMeeseage();
    }

	/// <summary>
	/// Shows the upgrade tip light on a menu item after CheckTime seconds without a Reset. It shows
	/// only while DrogenLv is at most 5, the BUILDINGUPGRADER flag is set, no animated UI or
	/// beginner light is open, and the menu is in normal style. The light is created once and stays
	/// until Reset destroys it.
	/// </summary>
	private class IdleTip{
		private float CheckTime;
		private float IdleTime;
		private RenderLight Tip;
		private Vector3 Offset;
		private Transform TipParent;
		
		public IdleTip(float checkTime,Vector3 offset,Transform tipParent){
			CheckTime = checkTime;
			IdleTime = Time.time + CheckTime;
			Tip = null;
			Offset = offset;
			TipParent = tipParent;
		}
		
		/// <summary>
		/// Checks the conditions in order and returns at the first one that fails. Only when every
		/// check passes, and no tip exists yet, is the light created at the parent position plus
		/// Offset.
		/// </summary>
		private void CheckTip(){
			if( IdleTime > Time.time ){
				return;
			}
			if( Main.SaveData.DrogenLv > 5 ){
				return;
			}
			if( !Main.SaveData.FlagS.GetFlag_Infinity(ReadPermitTable.BUILDINGUPGRADER) ){
				return;
			}
			if( Main.UIManager.CheckAnimationUiOpened() ){
				return;
			}
			if( Main.BeginerManager.CheckBeginnerLightExist() ){
				return;
			}
			if( UI_MenuList.Style != UI_MenuList.STLYE_NORMAL ){
				return;
			}
			if( Tip == null ){
				if( TipParent != null ){
					Tip = Main.RenderManager.ShowUILightObject(LightData.UPGRADE_TIP_KEY,0,TipParent.gameObject,TipParent.position + Offset,TipParent.position + Offset,0);
				}
			}
		}
		
		public void Update(){
			CheckTip();
		}
		
		/// <summary>
		/// Pushes the deadline CheckTime seconds ahead and removes the light. When DrogenLv is
		/// above 5 or the flag is unset, it returns first and leaves both the deadline and any
		/// light unchanged.
		/// </summary>
		public void Reset (){
			if( Main.SaveData.DrogenLv > 5 ){
				return;
			}
			if( !Main.SaveData.FlagS.GetFlag_Infinity(ReadPermitTable.BUILDINGUPGRADER) ){
				return;
			}
			IdleTime = Time.time + CheckTime;
			if( Tip != null){
				Tip.Destroy();
				Tip = null;
			}
		}
	}
}
