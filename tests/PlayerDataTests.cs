/*
 * Exercises PlayerData, the save object that TestGame.Start loads into Main.SaveData. The tests
 * cover its reward paths, resource and level setters, build-queue lookups, guild applications,
 * challenge messages and the copy made by WriteMainData. Each test calls Start first, so it works
 * on the seeded player: level 12, 120 gold, castle level 5, dragon level 2, three magic bottles
 * and 20 troops in slot 1. The tests also read shared statics such as Main.UIManager,
 * Main.MainSceneManager and EngineLoop.Errors, and several of them require the error list to stay
 * empty.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerDataTests
{
    /// <summary>
    /// Builds one treasure entry. The tests use kind 0 for battle rewards and kinds 1, 5 and 6 for
    /// task and struggle rewards.
    /// </summary>
    static RNet_Reward_Treasure T(byte kind, ushort id, int num)
    {
        return new RNet_Reward_Treasure { Kind = kind, ID = id, Num = num };
    }

    /// <summary>
    /// Builds the reward taken by both GetTasksReward and GetStruggleReward. The params array
    /// becomes TreasureS as given, so it may be empty.
    /// </summary>
    static RNet_StruggleReward Struggle(int food, int stone, int money, params RNet_Reward_Treasure[] t)
    {
        return new RNet_StruggleReward { TreasureS = t, Food = food, Stone = stone, Money = money };
    }

    /// <summary>
    /// Restarts the harness and returns the save it loaded, so each test works on that fresh
    /// Main.SaveData.
    /// </summary>
    static PlayerData Start()
    {
        TestGame.Start();
        return Main.SaveData;
    }

    [Fact]
    public void MainDataIsWrittenThenATreasureRewardGrantsBySpecies()
    {
        PlayerData pd = Start();
        Assert.Equal(new[] { 12, 120, 5, 2, 3 }, new int[] { pd.Lv, pd.Gold, pd.CastleLv, pd.DrogenLv, pd.MagicBottleNum });
        Assert.Null(pd.JoinGuildID);

        // Each kind-0 treasure is routed by its ID. 14 adds to MagicBottleNum (3 + 2 = 5) and 501
        // adds to troop slot 501 − 500 = 1 (20 + 5 = 25). 743 goes to equipment, 70 to the general
        // bag, 50 to ItemS2, and 21 and 40 to ItemS. AddPoint becomes GloryScore.
        RNet_Reward reward = new RNet_Reward { AddPoint = 170, Food = 8100, Stone = 6000, Money = 150, LV = 12, Exp = 3500,
            TreasureS = new[] { T(0, 14, 2), T(0, 501, 5), T(0, 743, 1), T(0, 70, 1), T(0, 50, 2), T(0, 21, 4), T(0, 40, 9) } };
        pd.GetBattleRewardByTreasure(reward, true);

        // ItemS.Quant[40] stays 0 although nine were granted, as this assertion requires.
        Assert.Equal(new[] { 5, 25, 1, 1, 2, 4, 0 }, new int[] { pd.MagicBottleNum, pd.TroopS.Quant[1], pd.Equipment.Quant[743],
            pd.GeneralBag.GeneralS[2].GeneralID, pd.ItemS2.Quant[50], pd.ItemS.Quant[21], pd.ItemS.Quant[40] });
        // Money 150 is taken as the new gold total, so gold goes from 120 to 150. The
        // resource-change list records the difference of 30, not 150.
        Assert.Equal(new long[] { 170, 1500, 150 }, new long[] { pd.GloryScore, pd.Points, pd.Gold });
        Assert.Contains(Main.UIManager.ResChgList, c => c.IconName == "ICON_016" && c.Delta == 30);
        // Food 8100 reaches the main scene's displayed FakeFood.
        Assert.Equal(8100, Main.MainSceneManager.FakeFood);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ItemCountsStopAt255OnEveryPath()
    {
        PlayerData pd = Start();
        // Each reward path starts from 250 and grants 10, so 260 has to be cut to 255, the byte
        // maximum of the Quant arrays.
        pd.ItemS.Quant[20] = 250;
        pd.GetBattleRewardByTreasure(new RNet_Reward { TreasureS = new[] { T(0, 20, 10) } }, false);
        Assert.Equal(255, pd.ItemS.Quant[20]);
        pd.ItemS.Quant[20] = 250;
        pd.GetTasksReward(Struggle(0, 0, 0, T(1, 20, 10)));
        Assert.Equal(255, pd.ItemS.Quant[20]);
        pd.ItemS.Quant[20] = 250;
        pd.GetStruggleReward(Struggle(0, 0, 0, T(1, 20, 10)), false);
        Assert.Equal(255, pd.ItemS.Quant[20]);
        pd.ItemS.Quant[20] = 250;
        // GetResearchItem takes the target item from the static GetResearchItemId and applies the
        // Num paired with ID entry 0. It then resets the static to 0.
        UI_MailBox.GetResearchItemId = 20;
        pd.GetResearchItem(new RDBResearchID { ID = new ushort[] { 0 }, Num = new ushort[] { 10 } });
        Assert.Equal(255, pd.ItemS.Quant[20]);
        Assert.Equal(0, UI_MailBox.GetResearchItemId);

        // Two additions of 250 per container make 500, which overflows a byte; each Add method has
        // to stop at 255 instead of wrapping to 244.
        for (int i = 0; i < 2; i++)
        {
            pd.TroopS.AddTroopQuant(1, 250);
            pd.Equipment.AddEquipment(743, 250);
            pd.ItemS2.AddItem(50, 250);
            GlobalFunction.AddCommItem(21, 250);
        }
        Assert.Equal(new byte[] { 255, 255, 255, 255 }, new[] { pd.TroopS.Quant[1], pd.Equipment.Quant[743], pd.ItemS2.Quant[50], pd.ItemS.Quant[21] });
    }

    [Fact]
    public void TroopItemsGoToTheirIDMinus500()
    {
        PlayerData pd = Start();
        // Kind 6 maps a troop item: 502 − 500 = 2, so slot 2 rises by 3 to 15. The treasure with
        // ID 3 lands on slot 3, which ends at 8.
        RNet_StruggleReward tasks = Struggle(0, 0, 0, T(6, 502, 3), T(6, 3, 2));
        pd.GetTasksReward(tasks);
        Assert.Equal(15, pd.TroopS.Quant[2]);
        Assert.Equal(8, pd.TroopS.Quant[3]);
        // The mapping is written back into the reward, so the first treasure's ID reads 2
        // afterwards.
        Assert.Equal(2, tasks.TreasureS[0].ID);

        // A struggle treasure of kind 1 with ID 501 raises slot 1 from 20 to 24.
        pd.GetStruggleReward(Struggle(0, 0, 0, T(1, 501, 4)), false);
        Assert.Equal(24, pd.TroopS.Quant[1]);

        // With target 502, research adds the 5 paired with ID 0 to slot 2 (15 + 5 = 20) and
        // ignores the 50 paired with ID 9.
        UI_MailBox.GetResearchItemId = 502;
        pd.GetResearchItem(new RDBResearchID { ID = new ushort[] { 9, 0 }, Num = new ushort[] { 50, 5 } });
        Assert.Equal(20, pd.TroopS.Quant[2]);
        // The first call reset GetResearchItemId to 0, so this second call grants nothing and slot
        // 2 stays at 20.
        pd.GetResearchItem(new RDBResearchID { ID = new ushort[] { 0 }, Num = new ushort[] { 5 } });
        Assert.Equal(20, pd.TroopS.Quant[2]);
    }

    [Fact]
    public void StruggleRewardOnlyRaisesGoldAndPaysRecoveryOnce()
    {
        PlayerData pd = Start();
        // Without the second argument the reward applies: food and stone become 100 and 200. Money
        // 50 is below the 120 held, so gold stays 120, and the kind-5 treasure moves Exp to 3440.
        pd.GetStruggleReward(Struggle(100, 200, 50, T(5, 0, 40)));
        Assert.Equal(new[] { 100, 200, 120, 3440 }, new[] { pd.Food, pd.Stone, pd.Gold, pd.Exp });
        // Money 300 is above 120, so gold rises to 300.
        pd.GetStruggleReward(Struggle(100, 200, 300));
        Assert.Equal(300, pd.Gold);
        // With false, food, stone and gold all stay as they were, even with money 900.
        pd.GetStruggleReward(Struggle(7, 7, 900), false);
        Assert.Equal(new[] { 100, 200, 300 }, new[] { pd.Food, pd.Stone, pd.Gold });

        // With the recover-troop screen open and the pay flag set, a struggle reward charges
        // RecoverTroopNum × GoldPerTroop = 4 × 10 = 40. Gold goes from 300 to 260 and the flag is
        // cleared.
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.RECOVERTROOP.UIIndex, true);
        Main.UIManager.UIRecoverTroop.RecoverTroopNum = 4;
        Main.UIManager.UIRecoverTroop.GoldPerTroop = 10;
        Main.NetManage.isPayRecoverTroops = true;
        pd.GetStruggleReward(Struggle(100, 200, 0), false);
        Assert.Equal(260, pd.Gold);
        Assert.False(Main.NetManage.isPayRecoverTroops);
        // The flag is now false, so a second reward does not charge again.
        pd.GetStruggleReward(Struggle(100, 200, 0));
        Assert.Equal(260, pd.Gold);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void LockedSlotFlagsShrinkTheBuildQueue()
    {
        PlayerData pd = Start();
        // The seeded save occupies slot 0, so index 1 is the first free slot.
        Assert.Equal(1, pd.FindEmty_BuildLvUpInfoS());
        // Once slots 1 and 2 are filled, no slot is free while Serial2_Building_Slot is unset, so
        // the search reports -1.
        pd.Build_LvUpS.Slots[1].Serial = 2;
        pd.Build_LvUpS.Slots[2].Serial = 3;
        Assert.Equal(-1, pd.FindEmty_BuildLvUpInfoS());
        // Setting that flag opens slot 3, which then becomes the first empty one.
        pd.FlagS.SetFlag_Infinity(EventTree.Event_Flag.Serial2_Building_Slot, true);
        Assert.Equal(3, pd.FindEmty_BuildLvUpInfoS());
        // Find_BuildLvUpInfoS returns the index of the slot holding a serial: serial 3 sits in
        // slot 2, and serial 0 is not found.
        Assert.Equal(2, pd.Find_BuildLvUpInfoS(3));
        Assert.Equal(-1, pd.Find_BuildLvUpInfoS(0));
        Assert.Equal(-1, pd.Find_BuildBuffInfoS(0));
        Assert.Equal(0, pd.FindEmty_BuildBuffInfoS());

        // Get_ShortestTimeBuild returns the index with the earliest end time. Slot 0 wins until
        // slot 2 is set to end five seconds after server time.
        Assert.Equal(0, pd.Get_ShortestTimeBuild());
        pd.Build_LvUpS.Slots[2].EndTime = GlobalFunction.ServerDateTime.AddSeconds(5);
        Assert.Equal(2, pd.Get_ShortestTimeBuild());
        // Copying the same _EndTime into slot 1 creates a tie, which goes to the lower index, 1.
        pd.Build_LvUpS.Slots[1]._EndTime = pd.Build_LvUpS.Slots[2]._EndTime;
        Assert.Equal(1, pd.Get_ShortestTimeBuild());
    }

    [Fact]
    public void GuildIDOf1000OrMoreDropsApplications()
    {
        PlayerData pd = Start();
        // Any GuildID below 1000 gives an application array of five IDs. Setting it to 1000 or
        // more sets JoinGuildID to null.
        pd.GuildID = 999;
        Assert.Equal(5, pd.JoinGuildID.Length);
        pd.JoinGuildID[0] = 7;
        // Moving between IDs below 1000 keeps the array's contents, so the 7 written at index 0 is
        // still found.
        pd.GuildID = 500;
        Assert.True(pd.HasAppliedForGuild(7));
        pd.GuildID = 1000;
        Assert.Null(pd.JoinGuildID);
        // Setting GuildInfo updates GuildID from Base.ID. With no Base the ID reads 0 and the
        // array returns; ID 1200 drops it again.
        pd.GuildInfo = new RNet_GuildInfo();
        Assert.Equal(0, pd.GuildID);
        Assert.NotNull(pd.JoinGuildID);
        pd.GuildInfo = new RNet_GuildInfo { Base = new RGuildBase { ID = 1200 } };
        Assert.Equal(1200, pd.GuildID);
        Assert.Null(pd.JoinGuildID);
    }

    [Fact]
    public void ReplaceAppliedIDAddsOnceAndFailsWhenFull()
    {
        PlayerData pd = Start();
        // GuildID 0 provides the five-slot array, in which 0 marks a free slot.
        pd.GuildID = 0;
        Assert.True(pd.ReplaceAppliedID(0, 11));
        // Replacing 0 with an ID already present still returns true but adds no second copy.
        Assert.True(pd.ReplaceAppliedID(0, 11));
        Assert.Single(pd.JoinGuildID, 11);
        Assert.False(pd.IsJoinApplyMax);
        foreach (int id in new[] { 12, 13, 14, 15 })
        {
            Assert.True(pd.ReplaceAppliedID(0, id));
        }
        // Once all five slots are non-zero there is no 0 left to replace, so adding 16 fails.
        Assert.True(pd.IsJoinApplyMax);
        Assert.False(pd.ReplaceAppliedID(0, 16));
        Assert.False(pd.HasAppliedForGuild(16));
        // An old ID that is not in the array also fails. Replacing 13 with 0 frees its slot in
        // place, at index 2.
        Assert.False(pd.ReplaceAppliedID(99, 16));
        Assert.True(pd.ReplaceAppliedID(13, 0));
        Assert.False(pd.IsJoinApplyMax);
        Assert.Equal(new[] { 11, 12, 0, 14, 15 }, pd.JoinGuildID);
    }

    [Fact]
    public void ChallengeFailMessageIsRememberedPerChallenge()
    {
        PlayerData pd = Start();
        pd.ChallengeFail.Clear();
        // With tmpChallengeID 0, a message from 516 to 525 is picked but nothing is stored.
        pd.tmpChallengeID = 0;
        Assert.InRange(pd.GetChallengeFailMessage(), 516, 525);
        Assert.Empty(pd.ChallengeFail);

        // For a non-zero challenge, the first pick is stored in ChallengeFail and returned by
        // every later call.
        pd.tmpChallengeID = 7;
        ushort first = pd.GetChallengeFailMessage();
        Assert.InRange(first, 516, 525);
        for (int i = 0; i < 20; i++)
        {
            Assert.Equal(first, pd.GetChallengeFailMessage());
        }
        // ClearChallengeFail removes the current challenge's entry and resets tmpChallengeID to 0.
        pd.ClearChallengeFail();
        Assert.Equal(0, pd.tmpChallengeID);
        Assert.False(pd.ChallengeFail.ContainsKey(7));

        // A stored 0 does not count as a remembered message. A fresh value in range is returned,
        // and the stored 0 is left as it was.
        pd.ChallengeFail[8] = 0;
        pd.tmpChallengeID = 8;
        Assert.InRange(pd.GetChallengeFailMessage(), 516, 525);
        Assert.Equal(0, pd.ChallengeFail[8]);
    }

    [Fact]
    public void PointsSetRankFlagsOnlyWhileTheRankScreenExists()
    {
        PlayerData pd = Start();
        Func<EventTree.Event_Flag, bool> flag = f => pd.FlagS.GetFlag_Infinity(f);
        // While the rank screen is closed, setting points changes no rank flag.
        pd.Points = 6000;
        Assert.False(flag(EventTree.Event_Flag.Integral_ReachRank5));
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.RANK.UIIndex, true);
        // Once the screen is shown, setting 100 and then 600 leaves only the second of the five
        // flags from value 301 set.
        pd.Points = 100;
        pd.Points = 600;
        Assert.Equal(new[] { false, true, false, false, false }, Enumerable.Range(301, 5).Select(i => flag((EventTree.Event_Flag)i)).ToArray());
        // 6000 points set Integral_ReachRank5 without also setting Integral_ReachRank4.
        pd.Points = 6000;
        Assert.True(flag(EventTree.Event_Flag.Integral_ReachRank5));
        Assert.False(flag(EventTree.Event_Flag.Integral_ReachRank4));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ResourceSettersAndDerivedValues()
    {
        PlayerData pd = Start();
        // The castle unit's Updatable is recomputed when Stone is set: it is false at 0 and true
        // at 6000.
        BuildEditUnit castle = Main.SceneManager.GetBuildEditUnitByNpcID(101);
        pd.Stone = 0;
        Assert.False(castle.Updatable);
        pd.Stone = 6000;
        Assert.True(castle.Updatable);
        Assert.Equal(6000, Main.MainSceneManager.FakeStone);
        // Each resource setter pushes its change to the display: stone going 0 → 6000 is a delta
        // of 6000, and food going 8000 → 7000 is a delta of −1000.
        Assert.Contains(Main.UIManager.ResChgList, c => c.IconName == "ICON_009" && c.Delta == 6000);
        pd.Food = 7000;
        Assert.Contains(Main.UIManager.ResChgList, c => c.IconName == "ICON_008" && c.Delta == -1000);

        // DrogenLv is also written to PlayerPrefs under DragonLv.
        pd.DrogenLv = 4;
        Assert.Equal(4, PlayerPrefs.GetInt("DragonLv"));
        pd.CastleLv = 9;
        // MaxStone comes from the level-table row for the castle level. MaxExp comes from the
        // player-level row one above the current level 12, and at level 20 it is 0.
        Assert.Equal(Main.TableManager.GetLevelData(9).stonemax, pd.MaxStone);
        Assert.Equal(Main.TableManager.GetPlayerLvData(13).NeedExp, pd.MaxExp);
        pd.Lv = 20;
        Assert.Equal(0, pd.MaxExp);
        // Explore_Lucky is capped at 100.
        pd.Explore_Lucky = 150;
        Assert.Equal(100, pd.Explore_Lucky);

        // The alliance warehouse counts as full from WFood = MaxFood × 3 / 2 upward, using integer
        // division; one less is not full.
        int limit = pd.MaxFood * 3 / 2;
        pd.Mail.Alliance.WFood = limit - 1;
        Assert.False(pd.isFullAllianceWarehouse());
        pd.Mail.Alliance.WFood = limit;
        Assert.True(pd.isFullAllianceWarehouse());

        // GetBattleReward sets values instead of adding them: bottles go from 3 to 7, gold from
        // 120 to 9, and exp to 5.
        pd.GetBattleReward(new RNet_Reward { ItemID = new ushort[] { 14 }, ItemNum = new byte[] { 7 }, Food = 7000, Stone = 6000, Money = 9, Exp = 5 });
        Assert.Equal(new[] { 7, 9, 5 }, new[] { pd.MagicBottleNum, pd.Gold, pd.Exp });
        // Assigning a new empty map resets DrogenLv to 1.
        pd.Map = new RDBMap();
        Assert.Equal(1, pd.DrogenLv);
        // ClearSave keeps PlayerOnlineTime and PassWord.
        pd.PlayerOnlineTime = 42;
        string password = pd.PassWord;
        pd.ClearSave();
        Assert.Equal(42, pd.PlayerOnlineTime);
        Assert.Equal(password, pd.PassWord);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ServerTimeIsOffsetFromTheLoginTimestamp()
    {
        PlayerData pd = Start();
        DateTime server = new DateTime(2026, 12, 1, 12, 0, 0);
        // ServerDateTime starts within a minute after the seeded server moment.
        Assert.InRange(GlobalFunction.ServerDateTime, server, server.AddSeconds(60));
        // With the login timestamp an hour back, setting ServerTime stores TimeDiff = server −
        // timestamp, that is (server − now) + 1 hour. Reading ServerTime back gives timestamp +
        // TimeDiff = server.
        GlobalFunction.Send_001_Timestamp = DateTime.Now.AddHours(-1);
        pd.ServerTime = server;
        double hours = (server - DateTime.Now).TotalHours + 1;
        Assert.InRange(pd.TimeDiff.TotalHours, hours - 0.01, hours + 0.01);
        Assert.InRange((pd.ServerTime - server).TotalMilliseconds, -1, 1);
    }

    [Fact]
    public void MainDataClonesItsContainers()
    {
        PlayerData pd = Start();
        RNet_MainInfo info = TestGame.Player(10001).Info;
        // WriteMainData copies troops, map, missions and flags, so later changes to info leave pd
        // unchanged (troop slot 1 at 20, castle level 5). GeneralBag, by contrast, is the same
        // object in both.
        pd.WriteMainData(ref info);
        info.TroopS.Quant[1] = 99;
        info.Map.BuildS[0].LV = 9;
        info.Mission.SetPass(3);
        info.FlagS.SetFlag_Infinity(EventTree.Event_Flag.Serial3_Building_Slot, true);
        Assert.Equal(20, pd.TroopS.Quant[1]);
        Assert.Equal(5, pd.CastleLv);
        Assert.False(pd.MissionPassed(3));
        Assert.False(pd.FlagS.GetFlag_Infinity(EventTree.Event_Flag.Serial3_Building_Slot));
        Assert.Same(info.GeneralBag, pd.GeneralBag);
        // Opening a tech-tree node changes only pd's copy and passes no mission.
        pd.SetTechTreeOpen(4);
        Assert.True(pd.IsTechTreeOpend(4));
        Assert.False(info.Tech_Tree.Opened(4));
        Assert.False(pd.MissionPassed(4));
    }
}
