/*
 * Drives the battle HUD through the engine loop and checks what it shows and does: the end-battle
 * button and its confirm box, the timed drain of the HP bars, the view clock and its colour, the
 * guild-story and replay endings, and when the end and shop buttons appear. Each test starts a
 * fresh game and sets the fight manager's kind and the HUD style before the HUD is opened. Each
 * one then clicks or steps frames and ends by checking that the loop logged no errors.
 */
using System;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class BattleTimeTests
{
    /// <summary>
    /// Reflection handle on the HUD's private tick stamp, so DrainStep can age it without waiting
    /// in real time.
    /// </summary>
    private static readonly FieldInfo OldTick = typeof(UI_BattleTime).GetField("oldtick", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>
    /// Sets the kind and style before ShowGameUI, then steps one frame so the HUD has updated
    /// before it is handed back.
    /// </summary>
    private static UI_BattleTime OpenHud(FightDataManage.Kind kind, int style)
    {
        TestGame.Start();
        Main.FightDataManager.GameReStart();
        Main.FightDataManager.BattleKind = kind;
        Main.FightDataManager.InBattle = true;
        UI_BattleTime.SetUIStyle(style);
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.BATTLETIME.UIIndex, true);
        EngineLoop.Step();
        return Main.UIManager.UIBattleTime;
    }

    // One frame once the HUD's 200 ms drain clock has run out.
    private static void DrainStep(UI_BattleTime hud)
    {
        // Back-dating the stamp by a full second puts it past the 200 ms gate, whatever the real
        // clock did meanwhile.
        OldTick.SetValue(hud, Environment.TickCount - 1000);
        EngineLoop.Step();
    }

    /// <summary>
    /// Five frames after OK let the box close, along with anything the OK handler started, before
    /// the box is checked shut.
    /// </summary>
    private static void ClickOk()
    {
        Assert.True(Main.UIManager.UIMessageBox.Opened);
        UICamera.Click(Main.UIManager.UIMessageBox.Btn_OK_Delegate.gameObject);
        EngineLoop.Run(5);
        Assert.False(Main.UIManager.UIMessageBox.Opened);
    }

    private static void ClickEndAndOk(UI_BattleTime hud)
    {
        UICamera.Click(hud.Btn_EndBattle_Delegate.gameObject);
        ClickOk();
    }

    [Fact]
    public void BattleHudEndBattleAskedAndOkFinishesTheBattle()
    {
        UI_BattleTime hud = OpenHud(FightDataManage.Kind.PVP, UI_BattleTime.STYLE_BATTLE);
        // MENULIST is closed first, so the later check that it is open shows that the ending
        // brought it back.
        Main.UIManager.CloseGameUI(UIManager.InterfaceType.MENULIST.UIIndex);
        Main.FightDataManager.BattleTime = 1234;
        EngineLoop.Step();
        Assert.True(hud.Opened);
        Assert.Equal("放棄", hud.Lbl_EndBattle_Text.text);
        Assert.Equal("0:41", hud.Lbl_Time.text);

        // The first click only asks: the HUD stays open until OK is pressed.
        UICamera.Click(hud.Btn_EndBattle_Delegate.gameObject);
        Assert.True(hud.Opened);
        Assert.Equal("確定放棄戰鬥?", Main.UIManager.UIMessageBox.Lbl_Message.text);
        ClickOk();

        Assert.True(Main.FightDataManager.Finished);
        Assert.False(Main.FightDataManager.InBattle);
        Assert.False(hud.Opened);
        Assert.Equal(EGameStatus.Main, Main.GameStatus);
        Assert.True(Main.UIManager.UIMenuList.Opened);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DrainStepsEvery200MsInSixStepsAndRebuildsOnNewDamage()
    {
        UI_BattleTime hud = OpenHud(FightDataManage.Kind.PVP, UI_BattleTime.STYLE_BATTLE);
        // At 40 of 100 the front bar reads 0.4 at once, while the back bar starts full and drains
        // toward it.
        hud.SetHpAndMaxHp(40, 100);
        Assert.Equal(0.4f, hud.Slider_DragonHP.sliderValue, 4);
        Assert.True(hud.DragonHP.gameObject.activeSelf);

        // The gap from 1.0 to 0.4 is split into six: 0.1 a step, so 0.9. The next frame comes
        // before 200 ms and leaves it there, and the one after the sleep gives 0.8.
        DrainStep(hud);
        Assert.Equal(0.9f, hud.Slider_DragonHP2.sliderValue, 4);
        EngineLoop.Step();
        Assert.Equal(0.9f, hud.Slider_DragonHP2.sliderValue, 4);
        Thread.Sleep(210);
        EngineLoop.Step();
        Assert.Equal(0.8f, hud.Slider_DragonHP2.sliderValue, 4);

        // More damage than the four queued steps cover: the queue is rebuilt from the new gap.
        hud.SetHpAndMaxHp(10, 100);
        DrainStep(hud);
        // From 0.8 the new gap down to 0.1 is 0.7, so each of six steps is 0.7/6, about 0.1167.
        // Five more land on 0.1, and a seventh holds there.
        Assert.Equal(0.8f - 0.7f / 6f, hud.Slider_DragonHP2.sliderValue, 4);
        for (int i = 0; i < 5; i++)
        {
            DrainStep(hud);
        }
        Assert.Equal(0.1f, hud.Slider_DragonHP2.sliderValue, 4);
        DrainStep(hud);
        Assert.Equal(0.1f, hud.Slider_DragonHP2.sliderValue, 4);
        Assert.True(hud.Slider_DragonHP2.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HpFloorDrainsInTwoStepsHidesTheBarsAndRaisesZeroHpOnce()
    {
        UI_BattleTime hud = OpenHud(FightDataManage.Kind.PVP, UI_BattleTime.STYLE_BATTLE);
        // 5/1000, 7/0 and 0/100 all read as 0.01, the bar's floor.
        hud.SetHpAndMaxHp(5, 1000);
        Assert.Equal(0.01f, hud.Slider_DragonHP.sliderValue);
        hud.SetHpAndMaxHp(7, 0);
        Assert.Equal(0.01f, hud.Slider_DragonHP.sliderValue);
        hud.SetHpAndMaxHp(0, 100);
        Assert.Equal(0.01f, hud.Slider_DragonHP.sliderValue);
        int raised = 0;
        hud.OnZeroHp += () => raised++;

        // Here the drain takes two steps. Half of 1.0 minus 0.01 is 0.495, so the bar reads 0.505,
        // then the floor, where the back bar hides.
        DrainStep(hud);
        Assert.Equal(0.505f, hud.Slider_DragonHP2.sliderValue, 4);
        DrainStep(hud);
        Assert.Equal(0.01f, hud.Slider_DragonHP2.sliderValue);
        Assert.False(hud.Slider_DragonHP2.gameObject.activeSelf);
        Assert.Equal(0, raised);
        // OnZeroHp is raised only two steps after the floor is reached, and the count shows it is
        // raised just once.
        DrainStep(hud);
        DrainStep(hud);
        Assert.Equal(1, raised);

        // Setting zero HP again after the drain hides the front bar as well.
        hud.SetHpAndMaxHp(0, 100);
        Assert.False(hud.DragonHP.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ViewTimeShowsSecondsAndTurnsRedAt100()
    {
        // The view clock shows 2450 as 2:02s and 100 as 0:05s. It is still white at 101 and turns
        // red at 100.
        UI_BattleTime hud = OpenHud(FightDataManage.Kind.View, UI_BattleTime.STYLE_VIEW);
        Main.FightDataManager.ViewTime = 2450;
        EngineLoop.Step();
        Assert.Equal("2:02s", hud.Lbl_Time.text);
        Assert.Equal(Color.white, hud.Lbl_Time.color);
        Assert.Equal("離開", hud.Lbl_EndBattle_Text.text);

        Main.FightDataManager.ViewTime = 101;
        EngineLoop.Step();
        Assert.Equal(Color.white, hud.Lbl_Time.color);
        Main.FightDataManager.ViewTime = 100;
        EngineLoop.Step();
        Assert.Equal("0:05s", hud.Lbl_Time.text);
        Assert.Equal(Color.red, hud.Lbl_Time.color);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void GuildStoryBattleScoresOnlyWhenSomethingWasUsedAndReplayEndsAtOnce()
    {
        // With no troops sent, the scoring end closes the HUD without finishing the fight. With
        // three sent, it finishes.
        UI_BattleTime hud = OpenHud(FightDataManage.Kind.GuildStroyBattle, UI_BattleTime.STYLE_BATTLE);
        Assert.Equal("評分", hud.Lbl_EndBattle_Text.text);
        Main.FightDataManager.SendTotalTroopS = new int[] { 0, 0 };
        ClickEndAndOk(hud);
        Assert.False(Main.FightDataManager.Finished);
        Assert.False(hud.Opened);

        hud = OpenHud(FightDataManage.Kind.GuildStroyBattle, UI_BattleTime.STYLE_BATTLE);
        Main.FightDataManager.SendTotalTroopS = new int[] { 0, 3 };
        ClickEndAndOk(hud);
        Assert.True(Main.FightDataManager.Finished);
        Assert.False(hud.Opened);

        hud = OpenHud(FightDataManage.Kind.Replay, UI_BattleTime.STYLE_REPLAY);
        // A replay ends on the click alone, with no confirm box.
        UICamera.Click(hud.Btn_EndBattle_Delegate.gameObject);
        Assert.False(hud.Opened);
        Assert.False(Main.UIManager.UIMessageBox.Opened);
        Assert.False(Main.FightDataManager.InBattle);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void EndButtonHiddenInTutorialViewMissionsAndShopFollowsFlagsAndTag()
    {
        TestGame.Start();
        // The finish flag is cleared before the HUD opens. With the view kind and mission 2, the
        // end button is hidden.
        Main.SaveData.FlagS.SetFlag_Infinity(BeginerManager.FINISH_FLAG, false);
        Main.FightDataManager.GameReStart();
        Main.FightDataManager.BattleKind = FightDataManage.Kind.View;
        Main.FightDataManager.MissionID = 2;
        UI_BattleTime.SetUIStyle(UI_BattleTime.STYLE_VIEW);
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.BATTLETIME.UIIndex, true);
        UI_BattleTime hud = Main.UIManager.UIBattleTime;
        Assert.False(hud.Btn_EndBattle_Delegate.gameObject.activeSelf);

        // Under mission 2 the shop button does nothing. Under mission 4 it opens the store, and
        // the button's tag stays 1 until the store closes.
        UICamera.Click(hud.S02.gameObject);
        Assert.Null(Main.UIManager.UIOnlineStore);
        Main.FightDataManager.MissionID = 4;
        UICamera.Click(hud.S02.gameObject);
        Assert.True(Main.UIManager.UIOnlineStore.Opened);
        Assert.Equal(1, hud.S02Delegate.Tag);
        Main.UIManager.UIOnlineStore.Close();
        Assert.Equal(0, hud.S02Delegate.Tag);

        // Reopened under mission 4, the HUD shows the end button again.
        hud.Close();
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.BATTLETIME.UIIndex, true);
        Assert.True(hud.Btn_EndBattle_Delegate.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }
}
