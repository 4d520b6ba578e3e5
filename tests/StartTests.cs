/*
 * Runs the full login through TestGame.Start(false) and checks the city the player lands in:
 * status, identity, open screens and the food label. It then checks the announcement box shown by
 * the login answer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainSignsInAndEntersTheCity()
    {
        TestGame.Start(false);

        Assert.Equal(EGameStatus.Main, Main.GameStatus);
        Assert.Equal("Jiwoo", Main.ISocial.ISelf_Info.Name);
        Assert.Equal(10001, Main.SaveData.PlayerID);
        string[] open = Main.UIManager.Screens.Where(s => s != null && s.Opened).Select(s => s.name).ToArray();
        Assert.Contains("UI_MenuList", open);
        Assert.Contains("UI_Resource", open);
        UILabel food = GameObject.Find("UI_Resource/Lbl_Food").GetComponent<UILabel>();
        Assert.Equal("8000/25000", food.text);

        // The announcement of the login answer is shown once the city is entered; a login without one shows none.
        UI_MessageBox box = Main.UIManager.UIMessageBox;
        Assert.True(box.Opened);
        Assert.Equal("公告|本週末採集資源加倍！", box.Lbl_Title.text + "|" + box.Lbl_Message.text);
        UICamera.Click(box.Btn_OK.gameObject);
        ((GameServer)Main.NetManage.Server).Data.Announcement = null;
        Main.NetManage.SendMsg_001_001(eLoginType.LoginType_Kakao);
        EngineLoop.Run(10);
        Assert.False(box.Opened);
        Assert.Empty(EngineLoop.Errors);
    }
}
