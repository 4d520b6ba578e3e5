/*
 * Plays the main city scene through taps, frame runs and direct MainSceneManager calls, and checks
 * save data, UI state and the requests sent to the server. Each test calls Start, which restarts
 * the game and wraps the current server in Rec so that every Send is recorded before it is passed
 * on. Idle rewinds a building's last collection time in the save and refreshes the scene objects.
 * A collection shows up in two places: FakeFood or FakeStone rises at once, while the saved amount
 * rises only after the flying light lands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainCityTests
{
    // Passes requests on to the server stand-in and keeps them.
    class Rec : IGameServer
    {
        /// <summary>
        /// S is the wrapped server. Pending and Receive go straight to it, so replies arrive as
        /// they would without the recorder.
        /// </summary>
        public IGameServer S;
        public List<KeyValuePair<string, object[]>> Sent = new List<KeyValuePair<string, object[]>>();
        public int Pending { get { return S.Pending; } }
        public void Send(string c, object[] a) { Sent.Add(new KeyValuePair<string, object[]>(c, a)); S.Send(c, a); }
        public bool Receive(out string c, out object[] a) { return S.Receive(out c, out a); }
        /// <summary>
        /// Returns the argument arrays of every recorded request with command c, in send order, or
        /// an empty array when none was sent.
        /// </summary>
        public object[][] Of(string c) { return Sent.Where(p => p.Key == c).Select(p => p.Value).ToArray(); }
    }

    static MainSceneManager Msm { get { return Main.MainSceneManager; } }
    static PlayerData Save { get { return Main.SaveData; } }

    Rec Start()
    {
        TestGame.Start();
        // The server is wrapped after TestGame.Start, so requests sent during the restart are not
        // recorded.
        Rec rec = new Rec { S = Main.NetManage.Server };
        Main.NetManage.Server = rec;
        return rec;
    }

    /// <summary>
    /// A press and a release at the same point make a tap, while a release elsewhere makes a drag,
    /// as in the last test.
    /// </summary>
    static void Tap(float x, float y)
    {
        UICamera.Press(new Vector2(x, y));
        UICamera.Release(new Vector2(x, y));
    }

    // Building i of the save last collected `seconds` ago; the units take the save's times.
    static void Idle(int i, double seconds)
    {
        Save.Map.BuildS[i].GetResTime = GlobalFunction.ServerDateTime.AddSeconds(-seconds);
        Msm.UpdateFrame_SubObject();
    }

    static string MessageShown()
    {
        UI_MessageBox box = Main.UIManager.UIMessageBox;
        // Returns null unless the box exists and is open, so a test can compare the result
        // directly with an expected text.
        return box != null && box.Opened ? box.Lbl_Message.text : null;
    }

    [Fact]
    public void TapOnIdleFoodFarmCreditsFoodWhenTheLightLandsAndQueuesIt()
    {
        Rec rec = Start();
        // Screen point (192, 64) hits the building with NPC ID 102.
        Tap(192, 64);

        Assert.Equal((ushort)102, Msm.SelectBuilding.Data.ID);
        Assert.True(Main.UIManager.UIHint.Opened);
        // Before the light lands, only FakeFood includes the 895 collected. _GetResTime reads 0
        // until the request has gone out.
        Assert.Equal(8000, Save.Food);
        Assert.Equal(8895, Msm.FakeFood);
        Assert.Equal(0, Save.Map.BuildS[1]._GetResTime);
        EngineLoop.Run(200);
        Assert.Equal(8895, Save.Food);
        // After landing, one 005_006 request goes out with flag 0 and a single entry for building
        // index 1 carrying 895 food.
        object[] sent = Assert.Single(rec.Of("005_006"));
        Assert.Equal((byte)0, sent[0]);
        RNet_BuildGetRes res = Assert.Single((RNet_BuildGetRes[])sent[1]);
        Assert.Equal(1, res.Index);
        Assert.Equal(895, res.addfood);
        Assert.NotEqual(0, Save.Map.BuildS[1]._GetResTime);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void CollectionNeedsFiveIdleMinutesPaysAMinuteLessAndIsCapped()
    {
        Start();
        // Worked values: 299.5 idle seconds pays nothing and leaves the collection time set, and
        // 300.5 seconds pays 20 food.
        Idle(1, 299.5);
        Msm.HintBuildingManual(102);
        Assert.Equal(8000, Msm.FakeFood);
        Assert.NotEqual(0, Save.Map.BuildS[1]._GetResTime);

        Idle(1, 300.5);
        Msm.HintBuildingManual(102);
        Assert.Equal(8020, Msm.FakeFood);

        // Twenty hours pays only 3000 food, or 2400 stone for the building with NPC ID 104, which
        // are the caps.
        Idle(1, 20 * 3600);
        Msm.HintBuildingManual(102);
        Assert.Equal(8020 + 3000, Msm.FakeFood);
        Idle(3, 20 * 3600);
        Msm.HintBuildingManual(104);
        Assert.Equal(6000 + 2400, Msm.FakeStone);
    }

    [Fact]
    public void FullStorageRefusesTheCollection()
    {
        Start();
        Save.Food = Save.MaxFood;
        // With food at its maximum, the tap shows the refusal message and leaves the collection
        // time untouched.
        Msm.HintBuildingManual(102);
        Assert.Equal(CONSTSTRING.COLLECTRESOURCE_FOOD_IS_FOOL, MessageShown());
        Assert.NotEqual(0, Save.Map.BuildS[1]._GetResTime);

        // Stone already claimed but still flying counts as stored.
        Msm.FakeStone = Save.MaxStone;
        Msm.HintBuildingManual(104);
        Assert.Equal(CONSTSTRING.COLLECTRESOURCE_GOLD_IS_FOOL, MessageShown());
        // Save.Stone stays at 6000, so the refusal came from FakeStone alone.
        Assert.Equal(6000, Save.Stone);
        Assert.NotEqual(0, Save.Map.BuildS[3]._GetResTime);
    }

    [Fact]
    public void QueueGoesOutOnceMoreThanThreeWaitAndLeavingFlushesIt()
    {
        Rec rec = Start();
        // CollectResource takes the scene unit ID, not the NPC ID, so the unit is looked up first.
        int farm = Main.SceneManager.GetBuildEditUnitByNpcID(102).UnitID;
        for (int n = 0; n < 3; n++)
        {
            Idle(1, 3600);
            Msm.CollectResource(farm);
        }
        // Three queued collections are held back. The fourth sends all four in one 005_006 request
        // with flag 0.
        Assert.Empty(rec.Of("005_006"));
        Idle(3, 3600);
        Msm.CollectResource(Main.SceneManager.GetBuildEditUnitByNpcID(104).UnitID);
        object[] sent = Assert.Single(rec.Of("005_006"));
        Assert.Equal((byte)0, sent[0]);
        Assert.Equal(4, ((RNet_BuildGetRes[])sent[1]).Length);

        // Leaving the mode with an empty queue sends nothing. With one waiting entry it sends that
        // entry with flag 1 and leaves the menu list closed.
        Msm.ClearMainMode();
        Assert.Single(rec.Of("005_006"));
        Idle(1, 3600);
        Msm.CollectResource(farm);
        Msm.ClearMainMode();
        Assert.Equal(2, rec.Of("005_006").Length);
        Assert.Equal((byte)1, rec.Of("005_006")[1][0]);
        Assert.False(Main.UIManager.UIMenuList.Opened);
    }

    [Fact]
    public void ReenteringShowsTheDragonHintAndIdlingTheUpgradeTip()
    {
        Rec rec = Start();
        // Re-entering with a stored DragonLv of 1 and the upgrade permit flag set sends 004_008
        // and then 045_001, opens the dragon hint and raises DragonLv to 2.
        Msm.ClearMainMode();
        PlayerPrefs.SetInt("DragonLv", 1);
        Save.FlagS.SetFlag_Infinity(ReadPermitTable.BUILDINGUPGRADER, true);
        Msm.MainMode();
        EngineLoop.Run(45);
        Assert.Equal(new[] { "004_008", "045_001" }, rec.Sent.Select(p => p.Key));
        Assert.Contains(Main.UIManager.Screens, s => s.name == "UI_DragonHint" && s.Opened);
        Assert.Equal(2, PlayerPrefs.GetInt("DragonLv"));

        // Menu item (1, 0) gains one child after 270 idle frames, and a tap elsewhere removes it.
        Transform item = Main.UIManager.UIMenuList.GetItem(1, 0).transform;
        EngineLoop.Run(270);
        Assert.Equal(1, item.childCount);
        Tap(900, 600);
        Assert.Equal(0, item.childCount);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void FinishedUpgradesCompleteThroughTheServer()
    {
        Rec rec = Start();
        DateTime past = GlobalFunction.ServerDateTime.AddSeconds(-10);
        // The server and save copies of the upgrade slots are set alike. Slots 0 and 1 finished
        // ten seconds ago, and slot 2 ends in ten minutes.
        RDBBuild_LvUp[] server = ((GameServer)rec.S).Data.Players[0].Info.Map.LvUpInfoS.Slots, mine = Save.Build_LvUpS.Slots;
        server[0].EndTime = mine[0].EndTime = past;
        server[1] = mine[1] = new RDBBuild_LvUp { Serial = 3, Index = 2, EndTime = past };
        server[2] = mine[2] = new RDBBuild_LvUp { Serial = 4, Index = 3, EndTime = past.AddMinutes(10) };

        // Nothing runs while a request waits for its answer.
        Main.NetManage.SendMsg_004_008();
        // FrameCount staying put shows that Update returned early while 004_008 was pending.
        int frame = Msm.FrameCount;
        Msm.Update();
        Assert.Equal(frame, Msm.FrameCount);
        Assert.Empty(rec.Of("005_002"));

        EngineLoop.Run(40);
        // Once answered, a single 005_002 request completes serials 5 and 3 in that order. The
        // still-running serial 4 keeps its timer with about 600 seconds left.
        object[] sent = Assert.Single(rec.Of("005_002"));
        Assert.Equal(new[] { 5, 3 }, ((RNet_BuildLvUp_Comp[])sent[0]).Select(c => c.Serial));
        BuildEditUnit barracks = Main.SceneManager.GetBuildUnitBySerial(5);
        Assert.Equal(3, barracks.Data.Lv);
        Assert.False(barracks.TalkObject.TimeActive);
        // The completed slot 0 is cleared to serial 0, and completion raises both DragonLv and the
        // dragon unit to 3.
        Assert.Equal(0, mine[0].Serial);
        Assert.Equal(3, PlayerPrefs.GetInt("DragonLv"));
        Assert.Equal(3, Main.SceneManager.GetDragonUnit().Lv);
        BuildEditUnit mine2 = Main.SceneManager.GetBuildUnitBySerial(4);
        Assert.Equal(3, mine2.Data.Lv);
        Assert.True(mine2.TalkObject.TimeActive);
        Assert.InRange(mine2.TalkObject.Seconds, 580, 600);

        // The new dragon level is a new achievement at the next minute's refresh.
        EngineLoop.FrameTime = 1f;
        EngineLoop.Run(62);
        Assert.True(Main.UIManager.UIAchievementMessage.Opened);
        Assert.Equal(5, Main.UIManager.UIAchievementMessage.Data.ID);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SkillSlotsStayWithTheirSkillsByID()
    {
        Start();
        // SkillLaunchData is rebuilt from the save on each read, with Index as the slot number.
        MainSceneManager.SkillLaunchDataBase[] first = MainSceneManager.SkillLaunchData;
        Assert.Equal(new ushort[] { 300, 0 }, first.Select(s => s.ID));
        Assert.Equal(new byte[] { 1, 2 }, first.Select(s => s.Index));
        // The player swaps the slots and keeps the setting.
        first[0].Index = 2;
        first[1].Index = 1;
        // Storing the swapped array as OldSkillLaunchData makes later reads keep each ID's slot,
        // and a newly listed skill gets Index 0.
        MainSceneManager.OldSkillLaunchData = first;

        Save.CoinBag.CoinS[3].Lv = 1;
        MainSceneManager.SkillLaunchDataBase[] more = MainSceneManager.SkillLaunchData;
        Assert.Equal(new ushort[] { 300, 0, 3 }, more.Select(s => s.ID));
        Assert.Equal(new byte[] { 2, 1, 0 }, more.Select(s => s.Index));

        // An empty GuildInfo drops the skill with ID 0, and the other skills keep their indexes.
        Save.GuildInfo = new RNet_GuildInfo();
        MainSceneManager.SkillLaunchDataBase[] fewer = MainSceneManager.SkillLaunchData;
        Assert.Equal(new ushort[] { 300, 3 }, fewer.Select(s => s.ID));
        Assert.Equal(new byte[] { 2, 0 }, fewer.Select(s => s.Index));

        // Another coin in the same place: the new ID is listed and the dragon keeps its slot.
        Save.CoinBag.CoinS[3].Lv = 0;
        Save.CoinBag.CoinS[4].Lv = 1;
        MainSceneManager.SkillLaunchDataBase[] other = MainSceneManager.SkillLaunchData;
        Assert.Equal(new ushort[] { 300, 4 }, other.Select(s => s.ID));
        Assert.Equal(new byte[] { 2, 0 }, other.Select(s => s.Index));
    }

    [Fact]
    public void OnlineMinutesCarryTheLeftoverSecondsOver()
    {
        Start();
        EngineLoop.FrameTime = 50f;
        EngineLoop.Run(4);
        // Marks at about 0, 100 and 200 seconds: one minute, then two with the leftover 40 s.
        Assert.Equal(3, Save.PlayerOnlineTime);

        // With this flag entry set, the online minutes stop counting.
        Save.FlagS.FlagT = new[] { new RFlagT_Info { ID = 10030, EvntStatus = 6 } };
        EngineLoop.Run(4);
        Assert.Equal(3, Save.PlayerOnlineTime);
    }

    [Fact]
    public void TapsSwitchTheMenuOrRefuseAndDragsMoveTheCamera()
    {
        Start();
        // Tapping (432, 80) switches the menu to the army style, and tapping (64, 64) switches it
        // back to build-tech.
        Tap(432, 80);
        Assert.Equal(UI_MenuList.STYLE_ARMY, UI_MenuList.Style);
        Tap(64, 64);
        Assert.Equal(UI_MenuList.STYLE_BUILDTECH, UI_MenuList.Style);

        // With the NPC 105 building's serial set to 0, the army tap is refused with a message.
        Main.SceneManager.GetBuildEditUnitByNpcID(105).serial = 0;
        Tap(432, 80);
        Assert.Equal(CONSTSTRING.BUILDMODE_ERROR_NEWBUILDTROOP, MessageShown());

        // A tap on empty ground clears the selection and closes the hint. A 50 px drag from the
        // farm moves the camera to x 430 without selecting or collecting, unlike the tap in the
        // first test.
        Tap(900, 600);
        Assert.Null(Msm.SelectBuilding);
        Assert.False(Main.UIManager.UIHint.Opened);
        UICamera.Press(new Vector2(192, 64));
        UICamera.Release(new Vector2(242, 64));
        Assert.Equal(430f, Camera.main.transform.position.x);
        Assert.Null(Msm.SelectBuilding);
        Assert.Equal(8000, Msm.FakeFood);
    }
}
