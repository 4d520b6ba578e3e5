/*
 * Exercises UI_MessageBox's dialog modes by clicking its child objects through UICamera and
 * running frames, then checks callbacks, labels and whether the box is open. Click finds a child
 * by path under the box and then runs two frames, so effects that appear on the next frame are
 * visible to the assertions. Open restarts the game and shows the message box interface directly.
 * Status reads the private _Status field by reflection to follow the treasure animation. Setups
 * stack: calling Setup while the box is open queues OK actions or adds cancel handlers rather than
 * replacing them.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MessageBoxTests
{
    /// <summary>
    /// Read on each access, so it reflects whichever box the UI manager holds at that moment.
    /// </summary>
    static UI_MessageBox Box { get { return Main.UIManager.UIMessageBox; } }

    static void Click(string path)
    {
        UICamera.Click(Box.transform.Find(path).gameObject);
        EngineLoop.Run(2);
    }

    static void Open()
    {
        TestGame.Start();
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.MESSAGEBOX.UIIndex, true);
    }

    static UI_MessageBox.UIStatus Status()
    {
        return (UI_MessageBox.UIStatus)typeof(UI_MessageBox).GetField("_Status", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Box);
    }

    /// <summary>
    /// Builds n identical rewards of kind Item with ID 14 and count 3. Fields are set on t[i] in
    /// place, which requires RNet_Reward_Treasure to be a struct.
    /// </summary>
    static RNet_Reward_Treasure[] Rewards(int n)
    {
        RNet_Reward_Treasure[] t = new RNet_Reward_Treasure[n];
        for (int i = 0; i < n; i++)
        {
            t[i].ChestKind = 1;
            t[i].Kind = (byte)eTreasure.Item;
            t[i].ID = 14;
            t[i].Num = 3;
        }
        return t;
    }

    [Fact]
    public void OkActionRunsOnceAndClosesTheBox()
    {
        TestGame.Start();
        int runs = 0;
        GlobalFunction.MessageBox("T", "M", () => runs++, 0);
        Assert.True(Box.Opened);
        Assert.Equal("M", Box.Lbl_Message.text);
        // One click runs the action, closes the box and deactivates its game object.
        Click("Pnl_MB/Btn_OK");
        Assert.Equal(1, runs);
        Assert.False(Box.Opened);
        Assert.False(Box.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void OkQueueRunsOneActionPerClickInOrderAndAWaitingBoostKeepsTheBox()
    {
        TestGame.Start();
        List<int> runs = new List<int>();
        // A second MessageBox while the first is open queues its action. Each OK click runs only
        // the oldest waiting action, and the box stays open until the queue is empty.
        GlobalFunction.MessageBox("T", "M", () => runs.Add(1), 0);
        GlobalFunction.MessageBox("T", "M", () => runs.Add(2), 0);
        Click("Pnl_MB/Btn_OK");
        Assert.Equal(new[] { 1 }, runs);
        Assert.True(Box.Opened);
        Click("Pnl_MB/Btn_OK");
        Assert.Equal(new[] { 1, 2 }, runs);
        Assert.False(Box.Opened);

        Main.UIManager.ShowGameUI(UIManager.InterfaceType.MESSAGEBOX.UIIndex, true);
        // With a boost setup waiting, the OK click runs the queued action 3 but not the boost
        // action 9, and the box stays open.
        Box.Setup(UI_MessageBox.BoostKind.Merge, "T", "M", "9", "12", () => runs.Add(9), null);
        Box.Setup("T", "M", () => runs.Add(3));
        Click("Pnl_MB/Btn_OK");
        Assert.Equal(new[] { 1, 2, 3 }, runs);
        Assert.True(Box.Opened);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void CancelHandlersAddedUnderEachNameAccumulateAndCloseClearsThem()
    {
        TestGame.Start();
        List<string> runs = new List<string>();
        // Each Setup variant adds its cancel handler to the same box. One cancel click runs all
        // three in setup order, skips the OK action and closes. Closing clears the handlers, so
        // the next cancel runs only d.
        GlobalFunction.MessageBox("T", "M", () => runs.Add("ok"));
        Box.Setup("T", "M", "A", "B", null, () => runs.Add("a"));
        Box.Setup("T", "M", "pic", "3", "ICON", null, () => runs.Add("b"));
        Box.Setup2("T", "OK", null, () => runs.Add("c"));
        Click("Pnl_MB2/Btn_Cancel2");
        Assert.Equal(new[] { "a", "b", "c" }, runs);
        Assert.False(Box.Opened);

        Main.UIManager.ShowGameUI(UIManager.InterfaceType.MESSAGEBOX.UIIndex, true);
        Box.Setup("T", "M", "L", "R", null, () => runs.Add("d"), "PIC");
        Click("Pnl_MB3/Btn_Cancel3");
        Assert.Equal(new[] { "a", "b", "c", "d" }, runs);
        Assert.False(Box.Opened);

        Main.UIManager.ShowGameUI(UIManager.InterfaceType.MESSAGEBOX.UIIndex, true);
        Box.Setup("T", "M", null, () => runs.Add("e"), true);
        Click("Pnl_MB/Btn_Cancel");
        Assert.Equal(new[] { "a", "b", "c", "d", "e" }, runs);
        Assert.False(Box.Opened);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BoostFiresOnceThenTheCostFollowsItsKindAndAZeroCostCloses()
    {
        Open();
        int boosts = 0, backs = 0;
        // Merge shows the stone cost row and hides the food row, and the boost label reads 12
        // after two frames.
        Box.Setup(UI_MessageBox.BoostKind.Merge, "T", "M", "30", "0", "12", () => boosts++, () => backs++);
        Assert.True(Box.Lbl_BuyStone_Num.transform.parent.gameObject.activeSelf);
        Assert.False(Box.Lbl_BuyFood_Num.transform.parent.gameObject.activeSelf);
        EngineLoop.Run(2);
        Assert.Equal("12", Box.Btn_Boost_Num.text);
        // The second boost click is ignored, so boosts stays 1 and the box stays open. The label
        // switches to Get_LowCostForBuild's value.
        Click("Pnl_MB/Btn_Boost");
        Click("Pnl_MB/Btn_Boost");
        Assert.Equal(1, boosts);
        Assert.True(Box.Opened);
        Assert.Equal(Main.BuildingManager.Get_LowCostForBuild().ToString(), Box.Btn_Boost_Num.text);
        // Back runs its handler and closes the box.
        Click("Pnl_MB/Btn_Back");
        Assert.Equal(1, backs);
        Assert.False(Box.Opened);

        // Early training shows as free, even before the troop screen exists.
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.MESSAGEBOX.UIIndex, true);
        Box.Setup(UI_MessageBox.BoostKind.TroopTraining, "T", "M", "1", "7", null, null);
        EngineLoop.Run(2);
        Assert.Equal("免費", Box.Btn_Boost_Num.text);
        Assert.Empty(EngineLoop.Errors);

        // With the troop screen shown and an upgrade ending in five minutes, the upgrading cost
        // label shows 5 instead of the 99 passed in. Once the end time has passed, the box closes
        // by itself.
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.BARRACKSLIST.UIIndex, false);
        Main.UIManager.UITroop.UpgradeEndTime = GlobalFunction.ServerDateTime.AddMinutes(5);
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.MESSAGEBOX.UIIndex, true);
        Box.Setup(UI_MessageBox.BoostKind.TroopUpgrading, "T", "M", "1", "99", null, null);
        EngineLoop.Run(2);
        Assert.Equal("5", Box.Btn_Boost_Num.text);
        Main.UIManager.UITroop.UpgradeEndTime = GlobalFunction.ServerDateTime.AddSeconds(-1);
        EngineLoop.Run(2);
        Assert.False(Box.Opened);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TreasureRevealStepsInOrderInRowsOfFiveAndRaisesTheFinishOnce()
    {
        Open();
        int finished = 0;
        // The loop records each change of _Status. On every frame it checks that the finish
        // callback has not run while the box is open, and that it has run exactly once after.
        Box.Setup(Rewards(7), true, () => finished++);
        List<UI_MessageBox.UIStatus> seen = new List<UI_MessageBox.UIStatus> { Status() };
        for (int i = 0; i < 400 && Box.Opened; i++)
        {
            EngineLoop.Step();
            if (seen[seen.Count - 1] != Status())
            {
                seen.Add(Status());
            }
            Assert.Equal(Box.Opened ? 0 : 1, finished);
        }
        // The reveal passes through these states in order and ends at None.
        Assert.Equal(new[] { UI_MessageBox.UIStatus.ShowTreasure, UI_MessageBox.UIStatus.ChangeTreasure,
            UI_MessageBox.UIStatus.FinishChangeTreasure, UI_MessageBox.UIStatus.HideTreasure,
            UI_MessageBox.UIStatus.CloseTreasure, UI_MessageBox.UIStatus.None }, seen);
        Assert.True(Box.IsFinishTreasurePlay);
        // Thirty more frames do not raise the finish again.
        EngineLoop.Run(30);
        Assert.Equal(1, finished);

        // Card copies sit beside the template TScale_TreasureObj. The first five fill a row at y
        // 100, spaced 200 apart from -400. The remaining two are centred in the next row at y
        // -135.
        List<Vector3> at = new List<Vector3>();
        foreach (Transform c in Box.TScale_TreasureObj.transform.parent)
        {
            if (c != Box.TScale_TreasureObj.transform)
            {
                at.Add(c.localPosition);
                Assert.Equal("魔法藥瓶 x3", c.Find("Lbl_Treasure").GetComponent<UILabel>().text);
            }
        }
        Assert.Equal(new[] { new Vector3(-400, 100, -5), new Vector3(-200, 100, -5), new Vector3(0, 100, -5), new Vector3(200, 100, -5),
            new Vector3(400, 100, -5), new Vector3(-100, -135, -5), new Vector3(100, -135, -5) }, at);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ClosePressSpeedsTheRevealUpAndAGachaWaitsForTheClose()
    {
        Open();
        int finished = 0;
        Box.Setup(Rewards(2), true, () => finished++, MsgBox_TreasureTypes.Gacha);
        // For a Gacha reveal, a background click during play speeds it up without closing, and
        // reaching None takes at most 60 frames. The box then waits open, with no finish, until a
        // second background click closes it and raises the finish.
        EngineLoop.Run(2);
        Click("SSprite_BG");
        Assert.True(Box.Opened);
        int frames = 0;
        while (Status() != UI_MessageBox.UIStatus.None && frames < 200)
        {
            EngineLoop.Step();
            frames++;
        }
        Assert.InRange(frames, 1, 60);
        EngineLoop.Run(30);
        Assert.True(Box.Opened);
        Assert.Equal(0, finished);
        Click("SSprite_BG");
        Assert.False(Box.Opened);
        Assert.Equal(1, finished);
        Assert.True(Box.IsFinishTreasurePlay);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DiamondShortageTextOpensTheStoreAtItsDiamondsUnlessSuppressedOnce()
    {
        TestGame.Start();
        // With Dont_Open_Shop set, OK does not open the store, and the flag falls back to false
        // after that one use.
        UI_MessageBox.Dont_Open_Shop = true;
        GlobalFunction.MessageBox("T", "鑽石不足");
        Click("Pnl_MB/Btn_OK");
        Assert.Null(Main.UIManager.UIOnlineStore);
        Assert.False(UI_MessageBox.Dont_Open_Shop);

        // The box closes on OK, and the online store opens at its diamond zone.
        GlobalFunction.MessageBox("T", CONSTSTRING.UI_HINT_UPGRADECLICK_006);
        Click("Pnl_MB/Btn_OK");
        Assert.False(Box.Opened);
        Assert.True(Main.UIManager.UIOnlineStore.Opened);
        Assert.Equal(UI_OnlineStore.ZONE_DIAMOND, Main.UIManager.UIOnlineStore.Zone);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TooltipShowsTheMailTextAndClosesWhenItsReversePlayEnds()
    {
        Open();
        // Mail ID 1 supplies the tooltip text. The tooltip stays open through 40 frames and closes
        // only after a click starts its reverse play and that play ends.
        Box.SetupTipS(new Vector3(10, 20, 0), 1);
        Assert.Equal(Main.TableManager.GetMailData(1).message, Box.Lbl_TipS.text);
        EngineLoop.Run(40);
        Assert.True(Box.Opened);
        Click("Pnl_ToolTipS");
        EngineLoop.Run(40);
        Assert.False(Box.Opened);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void CommonBuyShowsAShortPriceInRedAndTheBuyHandlerCloses()
    {
        Open();
        // With 40 gold against a price of 50, the price shows in red.
        Main.SaveData.Gold = 40;
        int buys = 0;
        Box.Setup((byte)21, "T", () => buys++);
        // The price is the store's, from the market's sale list that the city asked for.
        Assert.Equal("50", Box.Lbl_Money.text);
        Assert.Equal(Color.red, Box.Lbl_Money.color);
        Assert.True(Box.Pnl_UpBuildS.gameObject.activeSelf);
        Click("Pnl_CommonBuy/Btn_Buy");
        Assert.Equal(1, buys);
        Assert.False(Box.Opened);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ChangeAtkGeneralHandsTheSlotToTheHandlerAndCloses()
    {
        Open();
        ushort got = 99;
        Box.SetupChangeAtkGeneral("T", i => got = i);
        // Btn_General3 hands slot 2 to the handler.
        Click("Pnl_General/Btn_General3");
        Assert.Equal(2, got);
        Assert.False(Box.Opened);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AwakeningShuffleRefundsPointsThatPointButtonsSpendAndOkSends()
    {
        Open();
        Main.SaveData.Gold = 1000;
        // Shuffling costs 100 gold (1000 to 900), clears TotalPlus and sets ResetPlusVal to 3.
        // Spending one more point leaves 2, and OK saves HumanPlus 1 and closes the box.
        Box.SetupKakuseiUI(Main.SaveData.GeneralBag.GeneralS[1], true);
        Click("Pnl_Kakusei/Row_UD/Btn_UD");
        Assert.Equal("目前配點:1", Box.Label_UDCollocation.text);
        Click("Pnl_Kakusei/Btn_Shuffle");
        EngineLoop.Run(2);
        RDBGeneralSpace g = Main.SaveData.GeneralBag.GeneralS[1];
        Assert.Equal(900, Main.SaveData.Gold);
        Assert.Equal(0, g.TotalPlus);
        Assert.Equal(3, g.ResetPlusVal);
        Click("Pnl_Kakusei/Row_UD/Btn_UD");
        Assert.Equal("點數 : 2", Box.Label_CostItem.text);
        Click("Pnl_Kakusei/Btn_KakuseiOK");
        EngineLoop.Run(2);
        g = Main.SaveData.GeneralBag.GeneralS[1];
        Assert.Equal(1, g.HumanPlus);
        Assert.Equal(2, g.ResetPlusVal);
        Assert.False(Box.Opened);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AskOkPassesTheMaterialGeneralsSkillsOnThroughTheGeneralScreen()
    {
        Open();
        RDBGeneralSpace[] bag = Main.SaveData.GeneralBag.GeneralS;
        // Bag slot 2 holds the material general with two skill entries. Confirming gives the
        // target in slot 1 two skills and empties slot 2 to GeneralID 0.
        bag[2] = new RDBGeneralSpace(2) { GeneralID = 1, Lv = 1, SkillS = new RSkill[2] };
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.GENERALCOMMON.UIIndex, false);
        Main.UIManager.UIGeneralCommon.TargetIndex = 1;
        Main.UIManager.UIGeneralCommon.MaterialIndex = 2;
        Box.SetAskUI(2);
        Click("Pnl_Ask/Sprite_AskOk");
        Assert.Equal(2, bag[1].SkillS.Length);
        Assert.Equal(0, bag[2].GeneralID);
        Assert.False(Box.Opened);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SkillSettingMovesTheChosenSkillToASlotAndBackKeepsIt()
    {
        // The finally block resets the static skill arrays so that later reads rebuild them from
        // the save.
        try
        {
            Open();
            Box.SetupSkillSetting();
            Transform cell = Box.Grid_ChooseSkill.transform.Find("UnitCell_Root_001");
            // The choose grid has one more child than the skill list.
            Assert.Equal(MainSceneManager.SkillLaunchData.Length + 1, Box.Grid_ChooseSkill.transform.childCount);
            UICamera.Click(cell.Find("Sprite_ChooseSkill_BG").gameObject);
            Assert.True(cell.Find("Sprite_ChooseSkill_Check").gameObject.activeSelf);
            // Choosing the second cell and then slot 1 moves that skill to Index 1 and the first
            // skill to 0. Back then closes and stores the current array as OldSkillLaunchData.
            Click("Pnl_SkillSetting/Btn_SkillSetting1");
            Assert.Equal(0, MainSceneManager.SkillLaunchData[0].Index);
            Assert.Equal(1, MainSceneManager.SkillLaunchData[1].Index);
            Assert.Equal(MainSceneManager.SkillLaunchData[1].PicName, Box.Sprite_SkillSetting1.spriteName);
            Click("Pnl_SkillSetting/Btn_SkillSetting_Back");
            Assert.False(Box.Opened);
            Assert.Same(MainSceneManager.SkillLaunchData, MainSceneManager.OldSkillLaunchData);
            Assert.Equal(1, MainSceneManager.SkillLaunchData[1].Index);
        }
        finally
        {
            MainSceneManager.SkillLaunchData = MainSceneManager.OldSkillLaunchData = null;
        }
        Assert.Empty(EngineLoop.Errors);
    }
}
