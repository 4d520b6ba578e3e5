/*
 * Drives the rank screens of MainSceneManager and RankUseFunction against the in-process
 * GameServer. The tests open the global, friends and glory lists, page through them, visit a
 * listed city and return home. TestGame.Start seeds player 10001 and other server players, and
 * clicks and network sends are followed by EngineLoop.Run frames before any state is read. Other
 * tests call CatchRankDataFromServer and the SortRankData overloads directly. These pin how the
 * local player is placed into a list from the server: who gives way on ties, when the server's
 * rank is kept, and how a challenge target moves the player's rank.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Entry = MainSceneManager.VisitCityPlayerDataBase;

public class RankTests
{
    static MainSceneManager Msm { get { return Main.MainSceneManager; } }
    /// <summary>
    /// Names of the screens currently open, skipping null slots.
    /// </summary>
    static string[] Open() { return Main.UIManager.Screens.Where(s => s != null && s.Opened).Select(s => s.name).ToArray(); }
    /// <summary>
    /// A server rank row in which only ID, name, points and rank vary.
    /// </summary>
    static RNet_Rank R(int id, string name, int points, int rank) { return new RNet_Rank { UserID = id, GameName = name, PointS = points, Rank = rank, Lv = 1, DragonLv = 1 }; }
    /// <summary>
    /// A list entry named after its ID.
    /// </summary>
    static Entry E(int id, int score, int rank) { return new Entry { ID = id, name = "P" + id, score = score, rankNumber = rank }; }

    // The glory rank, opened anew from the rank screen.
    static void Glory()
    {
        // Closing the event-rank screen first makes the clicks below open it again, so each call
        // shows a newly built glory list.
        Main.UIManager.CloseGameUI(UIManager.InterfaceType.EVENTRANK.UIIndex);
        TestGame.Click("UI_MenuList/Item0_0");
        TestGame.Click("UI_Rank/Btn_Glory");
    }

    // The visit request as the flows that are not here (the chat, a Kakao friend) send it.
    static void Visit(MainSceneManager.EnumVisitByUI from, int id)
    {
        // visitByUI is set before the send, because the answer handled in the following frames
        // depends on where the visit came from.
        Msm.visitByUI = from;
        Main.NetManage.SendMsg_010_002(id);
        EngineLoop.Run(3);
    }

    [Fact]
    public void PlayerOpensTheRanksTurnsPagesVisitsAFriendAndGoesHome()
    {
        TestGame.Start();
        // The twenty extra players score 1010 to 1960 in steps of 50. With the five seeded players
        // that makes 25 rows, which fill two pages of 20.
        for (int i = 0; i < 20; i++)
        {
            ((GameServer)Main.NetManage.Server).Data.Players.Add(new GamePlayer { UserID = 20000 + i, Name = "P" + i, Info = new RNet_MainInfo { Lv = 3, PointS = 1010 + 50 * i, Map = new RDBMap() } });
        }
        TestGame.Click("UI_MenuList/Item0_0");
        UI_Rank ui = Main.UIManager.UIRank;
        Assert.Equal(25, Msm.VisitCityPlayerData.Length);
        Assert.Equal(13, Msm.Global_localPlayerRank);
        Assert.Equal(2, ui.pageTotalLenth);
        Assert.Equal(20, ui.Lines.Count);
        // The player's 1500 points give rank 13, shown as the thirteenth line of the first page.
        Assert.Equal("13. Jiwoo Lv12 1500", ui.Lines[12]);
        // Two clicks past the last page leave CurrentPage at 1, and two clicks back leave it at 0,
        // so paging is clamped at both ends.
        TestGame.Click("UI_Rank/Btn_NextPage");
        TestGame.Click("UI_Rank/Btn_NextPage");
        Assert.Equal(1, ui.CurrentPage);
        Assert.Equal("25. Taeyang Lv5 400", ui.Lines.Last());
        TestGame.Click("UI_Rank/Btn_PrevPage");
        TestGame.Click("UI_Rank/Btn_PrevPage");
        Assert.Equal(0, ui.CurrentPage);

        // The friends list has three rows. Clicking the first starts a visit, which closes the
        // menu and fills the back-home panel from that row.
        TestGame.Click("UI_Rank/Btn_Friends");
        Assert.Equal(new[] { "1. Minji Lv14 1800", "2. Jiwoo Lv12 1500", "3. Seojun Lv9 900" }, ui.Lines);
        TestGame.Click("UI_Rank/UnitListPanel/Row0");
        Assert.Equal(EGameStatus.VisitCity, Main.GameStatus);
        Assert.True(Main.SceneManager.IsVisit);
        Assert.DoesNotContain("UI_MenuList", Open());
        Assert.Equal(new[] { "Minji Lv14", "Dragon Lv3 1800" }, Main.UIManager.UIBackHome.Lines);

        // In the visited city, a press and release at the farm's screen position (NPC 102) still
        // select it and show its hint.
        BuildEditUnit farm = Main.SceneManager.GetBuildEditUnitByNpcID(102);
        Vector3 at = Camera.main.WorldToScreenPoint(farm.Position);
        UICamera.Press(at);
        UICamera.Release(at);
        Assert.Same(farm, Msm.SelectBuilding);
        Assert.Equal(farm.UnitID, Main.UIManager.UIHint.UnitID);

        // Going back home restores the main status and the menu. The panel then shows only the
        // player's name, and its button object is gone.
        TestGame.Click("UI_BackHome/Btn_BackHome");
        Assert.Equal(EGameStatus.Main, Main.GameStatus);
        Assert.False(Main.SceneManager.IsVisit);
        Assert.Contains("UI_MenuList", Open());
        Assert.Equal(new[] { "Jiwoo" }, Main.UIManager.UIBackHome.Lines);
        Assert.Null(GameObject.Find("UI_BackHome/Btn_BackHome"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MissingPlayerWhoOutscoresTheLastEntryTakesItsPlace()
    {
        TestGame.Start();
        RNet_Rank[] rankS = { R(1, "A", 3000, 1), R(2, "B", 2000, 2), R(3, "C", 1000, 3) };
        // The player's 1500 points beat the last row's 1000, so the player replaces that row and
        // takes its rank 3 instead of the 40 passed in.
        Msm.CatchRankDataFromServer(0, rankS, 3, 40, new long[0]);
        Assert.Equal(new[] { 1, 2, 10001 }, Msm.VisitCityPlayerData.Select(d => d.ID));
        Assert.Equal(new[] { 1, 2, 3 }, Msm.VisitCityPlayerData.Select(d => d.rankNumber));
        Assert.Equal(3, Msm.Global_localPlayerRank);

        // Below the last entry the list stays and the server's rank is kept.
        Main.SaveData.Points = 500;
        // 500 is below 1000, so row C stays and both rank fields take the 40 passed in.
        Msm.CatchRankDataFromServer(0, rankS, 3, 40, new long[0]);
        Assert.Equal(new[] { 1, 2, 3 }, Msm.VisitCityPlayerData.Select(d => d.ID));
        Assert.Equal(40, Msm.Global_localPlayerRank);
        Assert.Equal(40, Msm.localPlayerRank);
    }

    [Fact]
    public void EventOverloadPutsThePlayerAboveTies()
    {
        TestGame.Start();
        // A glory score of 300 puts the player first, with the other rows after it and ranks
        // renumbered 1 to 4.
        Main.SaveData.GloryScore = 300;
        Glory();
        Entry[] d = Msm.VisitCityPlayerGloriousBattleData;
        Assert.Equal(new[] { 10001, 10002, 10003, 10005 }, d.Select(e => e.ID));
        Assert.Equal(new[] { 1, 2, 3, 4 }, d.Select(e => e.rankNumber));
        Assert.Equal(1, Msm.Glory_localPlayerRank);
        // All four rows fit on one page.
        Assert.Equal("1. Jiwoo Lv12 300", Main.UIManager.UIEventRank.Lines[0]);
        Assert.Equal(1, Main.UIManager.UIEventRank.pageTotalLenth);

        // SortRankData2 passes only higher scores: a tie keeps the player below.
        Entry[] g = { E(5, 1500, 1), E(10001, 900, 2), E(6, 100, 3) };
        // The player's 1500 points only equal the leader's 1500, so the order and rank 2 stay.
        Msm.Global_localPlayerRank = 2;
        MainSceneManager.RankUseFunction.Inst.SortRankData2(ref g);
        Assert.Equal(new[] { 5, 10001, 6 }, g.Select(e => e.ID));
        Assert.Equal(2, Msm.Global_localPlayerRank);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ListsOfOneEntry()
    {
        TestGame.Start();
        // Every server glory score but one is zeroed, which leaves a one-row glory list.
        foreach (GamePlayer p in ((GameServer)Main.NetManage.Server).Data.Players.Where(p => p.UserID != 10002))
        {
            p.Info.GloryScore = 0;
        }
        // A one-entry glory list: a player who scores at least as much takes the slot.
        Main.SaveData.GloryScore = 400;
        // 400 is at least the remaining player's score, so the player's row replaces it with rank
        // 1.
        Glory();
        Assert.Equal(10001, Msm.VisitCityPlayerGloriousBattleData.Single().ID);
        Assert.Equal(400, Msm.VisitCityPlayerGloriousBattleData[0].score);
        Assert.Equal(1, Msm.Glory_localPlayerRank);
        // One who scores less leaves it and keeps the server's rank (0: unlisted).
        Main.SaveData.GloryScore = 100;
        Glory();
        Assert.Equal(10002, Msm.VisitCityPlayerGloriousBattleData.Single().ID);
        Assert.Equal(0, Msm.Glory_localPlayerRank);
        Assert.Equal(1, Main.UIManager.UIEventRank.pageTotalLenth);

        // SortRankData2 does the same with the points; the challenge overload leaves it alone.
        Entry[] one = { E(7, 1400, 9) };
        // The player's 1500 beats 1400, so the single entry becomes the player and its rank 9
        // becomes Global_localPlayerRank.
        MainSceneManager.RankUseFunction.Inst.SortRankData2(ref one);
        Assert.Equal(10001, one[0].ID);
        Assert.Equal(9, Msm.Global_localPlayerRank);
        Entry[] other = { E(7, 1400, 9) };
        MainSceneManager.RankUseFunction.Inst.SortRankData(ref other, 5000, 1);
        Assert.Equal(1400, other[0].score);
        Assert.Equal(9, other[0].rankNumber);
        // A challenge target that passes only others leaves the player's rank; passing the player moves it down.
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.CHALLENGE.UIIndex, false);
        Main.UIManager.UIChallenge.targetID = 7;
        // Target 7 at 2500 overtakes entry 8's 2000 but not the player's 3000. It moves to second
        // place and the player keeps rank 1.
        Entry[] three = { E(10001, 3000, 1), E(8, 2000, 2), E(7, 1000, 3) };
        Msm.localPlayerRank = 1;
        MainSceneManager.RankUseFunction.Inst.SortRankData(ref three, 2500, 3);
        Assert.Equal(new[] { 10001, 7, 8 }, three.Select(e => e.ID));
        Assert.Equal(1, Msm.localPlayerRank);
        // At 3500 the target passes the player's 3000, so ranks are renumbered 1 to 3 and the
        // player drops to 2.
        MainSceneManager.RankUseFunction.Inst.SortRankData(ref three, 3500, 2);
        Assert.Equal(new[] { 1, 2, 3 }, three.Select(e => e.rankNumber));
        Assert.Equal(2, Msm.localPlayerRank);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void FriendsListHasAnExtraSlotForThePlayer()
    {
        TestGame.Start();
        // With 2000 points the player tops the friends list, giving friend rank 1 and own index 0.
        Main.SaveData.Points = 2000;
        TestGame.Click("UI_MenuList/Item0_0");
        TestGame.Click("UI_Rank/Btn_Friends");
        Entry[] fb = Msm.VisitCityPlayerFacebookData;
        Assert.Equal(new[] { 10001, 10002, 10003 }, fb.Select(e => e.ID));
        Assert.Equal(new long[] { 91000001, 91000002, 91000003 }, fb.Select(e => e.fb_id));
        Assert.Equal(new[] { 1, 2, 3 }, fb.Select(e => e.rankNumber));
        Assert.Equal(1, Msm.localFBPlayerRank);
        Assert.Equal(0, Msm.selfFBI);

        // The global list takes the friends' scores by ID before it is sorted.
        fb[1].score = 2700;
        // The listed 2700 for 10002 replaces its server score and puts it first; the player's 2000
        // comes third.
        Main.NetManage.SendMsg_010_001(0);
        EngineLoop.Run(2);
        Assert.Equal(new[] { 10002, 10004, 10001, 10003, 10005 }, Msm.VisitCityPlayerData.Select(e => e.ID));
        Assert.Equal(3, Msm.Global_localPlayerRank);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void GloryVisitTakesTheDragonLevelFromTheCityOtherListsKeepTheirs()
    {
        TestGame.Start();
        TestGame.Click("UI_MenuList/Item0_0");
        TestGame.Click("UI_Rank/Btn_Friends");
        Glory();
        // Building 103 of the visited player is raised to 7 after the glory list was loaded, and
        // the visit copies that 7 into the glory row and the panel.
        TestGame.Player(10002).Info.Map.BuildS.First(b => b.ID == 103).LV = 7;
        TestGame.Click("UI_EventRank/UnitList/Row0");

        Assert.Equal(EGameStatus.VisitCity, Main.GameStatus);
        Assert.DoesNotContain("UI_EventRank", Open());
        Assert.Equal(7, Msm.VisitCityPlayerGloriousBattleData.First(e => e.ID == 10002).DragonLv);
        Assert.Equal(new[] { "Minji Lv14", "Dragon Lv7 300" }, Main.UIManager.UIBackHome.Lines);

        // From the friends' list the listed dragon level stays; from the chat its data is shown.
        Visit(MainSceneManager.EnumVisitByUI.Kakao, 10002);
        Assert.Equal(3, Main.UIManager.UIBackHome.VisitData.DragonLv);
        // A chat visit shows the chat's stored map data on the panel, and three BuildEditUnits end
        // up among the DefancerList values.
        Main.UIManager.UIChat.VisitCityMapData = new RVisitCityMapData { DLV = 4, Points = 900, LV = 9, Name = "Seojun" };
        Visit(MainSceneManager.EnumVisitByUI.ChatRoom, 10003);
        Assert.Equal(new[] { "Seojun Lv9", "Dragon Lv4 900" }, Main.UIManager.UIBackHome.Lines);
        Assert.Equal(3, Main.SceneManager.DefancerList.Values.OfType<BuildEditUnit>().Count());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void VisitIsCancelledForAnIdNotInTheListAndRefusedForAnUnknownOne()
    {
        TestGame.Start();
        TestGame.Click("UI_MenuList/Item0_0");
        TestGame.Click("UI_Rank/Btn_Friends");
        // 10004 is not among the three friends shown, so the visit is cancelled. The city is not
        // entered, no logo screen is left open and the menu stays.
        Visit(MainSceneManager.EnumVisitByUI.Rank, 10004);
        Assert.Equal(EGameStatus.Main, Main.GameStatus);
        Assert.False(Main.SceneManager.IsVisit);
        Assert.DoesNotContain("UI_Logo", Open());
        Assert.Contains("UI_MenuList", Open());
        Assert.Null(Main.UIManager.UIBackHome.VisitData);

        // The server holds no such player; a list that was never loaded cancels it too.
        Visit(MainSceneManager.EnumVisitByUI.Rank, 99999);
        // No glory list has been loaded in this test, so a glory-sourced visit to a real player
        // ends the same way.
        Visit(MainSceneManager.EnumVisitByUI.Glory, 10002);
        Assert.Equal(EGameStatus.Main, Main.GameStatus);
        Assert.DoesNotContain("UI_Logo", Open());
        Assert.Null(Main.UIManager.UIBackHome.VisitData);
        Assert.Empty(EngineLoop.Errors);
    }
}
