using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class KakaoTests
{
    private static KakaoManage K
    {
        get { return KakaoManage.Instance; }
    }

    private static UI_Kakao OpenKakaoUI()
    {
        Main.UIManager.ShowGameUI(UIManager.InterfaceType.KAKAO.UIIndex, true);
        return Main.UIManager.UIKakao;
    }

    private static string Box()
    {
        // Joins the message box's title and message labels with "|", so one assertion checks both
        // against the string constants.
        Transform mb = Main.UIManager.UIMessageBox.transform;
        return mb.Find("Pnl_MB/Lbl_Title").GetComponent<UILabel>().text + "|" + mb.Find("Pnl_MB/Lbl_Message").GetComponent<UILabel>().text;
    }

    // Frames until the avatar downloads are done.
    private static void RunUntil(Func<bool> done)
    {
        // Runs at most 200 frames with a 2 ms sleep after each. The assertion after the loop fails
        // the test if the condition never came true.
        for (int i = 0; i < 200 && !done(); i++)
        {
            EngineLoop.Step();
            Thread.Sleep(2);
        }
        Assert.True(done());
    }

    [Fact]
    public void PlayerInvitesGivesGiftsAndAcceptsGameMessagesFromTheMenuBar()
    {
        TestGame.Start();
        Assert.Equal("91000001", K.SelfInfo.ID);
        Assert.Equal(new[] { "Minji", "Seojun" }, K.IFriendInApp_Info.Select(f => f.Name));
        // The server stand-in's clock is pinned; the Kakao stand-in's messages are dated from the real clock.
        Main.SaveData.ServerTime = DateTime.UtcNow.AddHours(8);

        // Item0_1 opens the Kakao screen. Its first list is used for invites and its second for
        // gifts.
        TestGame.Click("UI_MenuList/Item0_1");
        UI_Kakao ui = Main.UIManager.UIKakao;
        Assert.Equal(new[] { "Hana", "Dohyun" }, ui.Lines);
        Assert.Equal(new[] { "Minji", "Seojun" }, ui.GiftLines);
        TestGame.Click("UI_Kakao/FriendList/Row0");
        Assert.Equal(new[] { "Hana (sent)", "Dohyun" }, ui.Lines);
        // The invite's reward is shown in the resource bar.
        Assert.Equal("8300/25000", GameObject.Find("UI_Resource/Lbl_Food").GetComponent<UILabel>().text);
        Assert.Equal("6300/20000", GameObject.Find("UI_Resource/Lbl_Stone").GetComponent<UILabel>().text);
        // A second click on the row already sent to sends nothing more, so there is still only one
        // message.
        TestGame.Click("UI_Kakao/FriendList/Row0");
        Assert.Single(KakaoSettings.SentMessages);

        // The gift carries the player ID XORed; a friend who blocks messages refuses it.
        TestGame.Click("UI_Kakao/GiftList/Row0");
        KakaoSentMessage gift = KakaoSettings.SentMessages.Last();
        Assert.Equal(10002, int.Parse(Encoding.UTF8.GetString(gift.data)) ^ 584936);
        Assert.NotEqual("10002", Encoding.UTF8.GetString(gift.data));
        Assert.Equal(new[] { "Minji (sent)", "Seojun" }, ui.GiftLines);
        Assert.Equal(new[] { 10002 }, Main.SaveData.KKGiftBox.PlayerID);
        Assert.Equal(new[] { 10001 }, TestGame.Player(10002).GiftsFrom);
        // The second gift row is refused with error 16, and its box is dismissed with OK.
        TestGame.Click("UI_Kakao/GiftList/Row1");
        Assert.Equal(CONSTSTRING.KAKAO_GIFT_MSG_TITLE + "|" + CONSTSTRING.KAKAO_ERROR_MSG_16, Box());
        TestGame.Click("UI_MessageBox/Pnl_MB/Btn_OK");

        // Only fresh messages are listed; the stale one is accepted away.
        TestGame.Click("UI_MenuList/Item0_2");
        UI_MailBox mail = Main.UIManager.UIMailBox;
        Assert.Equal(new[] { "Minji x1", "Seojun x2" }, mail.Lines);
        Assert.Equal(10002, K.GiftMessage_Dic["KM-1001"].GameID);
        Assert.False(KakaoGameMessages.Instance.gameMessages.ContainsKey("KM-1002"));
        // Accepting Row0 removes Minji's entry. AcceptAll then clears the rest, both on screen and
        // in the manager's dictionary.
        TestGame.Click("UI_MailBox/MailListPanel/Row0");
        Assert.Equal(new[] { "Seojun x2" }, mail.Lines);
        TestGame.Click("UI_MailBox/Btn_AcceptAll");
        Assert.Empty(K.GiftMessage_Dic);
        Assert.Empty(mail.Lines);
        // The player's own avatar arrives over later frames.
        RunUntil(() => K.SelfInfo.Avatar != null);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RefusedSendsShowTheirMessageBoxes()
    {
        TestGame.Start();
        UI_Kakao ui = OpenKakaoUI();

        // A second gift to the same friend is refused with error 14. An ID not among the friends
        // gets 31, and 91000003 gets 16. Every refused ID's button ends up disabled.
        K.Kakao_SendGiftMsg("91000002", 10002);
        K.Kakao_SendGiftMsg("91000002", 10002);
        Assert.Equal(CONSTSTRING.KAKAO_GIFT_MSG_TITLE + "|" + CONSTSTRING.KAKAO_ERROR_MSG_14, Box());
        K.IInviteFriends(0, "tag", new[] { "99999999" });
        Assert.Equal(CONSTSTRING.KAKAO_INVITE_MSG_TITLE + "|" + CONSTSTRING.KAKAO_ERROR_MSG_31, Box());
        K.IInviteFriends(0, "tag", new[] { "91000003" });
        Assert.Equal(CONSTSTRING.KAKAO_INVITE_MSG_TITLE + "|" + CONSTSTRING.KAKAO_ERROR_MSG_16, Box());
        Assert.Equal(new[] { "91000002", "99999999", "91000003" }, ui.DisabledIDs);

        // Success: only the first ID is sent to and every ID's button goes; a second invite is too soon.
        K.IInviteFriends(0, "tag", new[] { "91000005", "91000004" });
        KakaoSentMessage sent = KakaoSettings.SentMessages.Last();
        Assert.Equal("invite", sent.kind);
        Assert.Equal("91000005", sent.receiverId);
        Assert.Equal("tag", sent.extras["tag1"]);
        Assert.Contains("91000004", ui.DisabledIDs);
        K.IInviteFriends(0, "tag", new[] { "91000005" });
        Assert.Equal(CONSTSTRING.KAKAO_INVITE_MSG_TITLE + "|" + CONSTSTRING.KAKAO_ERROR_MSG_32, Box());
        K.IInviteFriends(0, "tag", new[] { "91000004" });
        K.IInviteFriends(0, "tag", new[] { "91000003" });
        Assert.Equal(CONSTSTRING.KAKAO_INVITE_MSG_TITLE + "|" + CONSTSTRING.KAKAO_ERROR_MSG_17, Box());
        Assert.Equal(3, KakaoSettings.SentMessages.Count);
        EngineLoop.Step();
        Assert.Equal(2, TestGame.Player(10001).Invites);

        // Signed out, the service's own message is shown under "Kakao".
        Main.SystemFile.OnlineTime = 5;
        K.Kakao_Logout();
        // Logging out asks the loop to quit, zeroes the online time and leaves the manager signed
        // out.
        Assert.True(EngineLoop.QuitRequested);
        Assert.Equal(0, Main.SystemFile.OnlineTime);
        Assert.False(K.IIsLogin);
        K.Kakao_SendGiftMsg("91000002", 10002);
        Assert.StartsWith("Kakao|Not signed in", Box());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void OnlyTheFirstSetLoginHandlerRunsPerSignIn()
    {
        TestGame.Start();
        List<string> calls = new List<string>();
        K.SosicalLoginFinish += () => calls.Add("action");
        K.OnLoginGame = t => calls.Add("login");

        // The first bind runs the finish event and OnLoginGame once each, and the second adds
        // nothing. The bind time stays zero until a later bind and a frame.
        K.Kakao_RunBind();
        K.Kakao_RunBind();
        Assert.Equal(new[] { "action", "login" }, calls);
        Assert.Equal(0L, Main.SaveData.RoleBindTime.Ticks);
        K.Kakao_RunBind();
        EngineLoop.Step();
        Assert.Equal(2, calls.Count);
        Assert.NotEqual(0L, Main.SaveData.RoleBindTime.Ticks);

        // Blocking messages shows in IsBlockMessage at the next local-user load.
        K.Kakao_SetBlockMessage(true);
        // The flag is not yet set right after the call. Kakao_Run brings it in, and its callback
        // runs last.
        Assert.False(K.IsBlockMessage);
        K.Kakao_Run(() => calls.Add("again"));
        Assert.True(K.IsBlockMessage);
        Assert.Equal("again", calls.Last());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void InAppFriendsNotInRankAreDroppedAndSelfAdded()
    {
        TestGame.Start();
        TFB_FriendInfo[] invite = K.IFriendInvite_Info;

        // Of the two ranked IDs only 91000002 stays, and the player's own entry, 91000001 (Jiwoo),
        // is appended. Both index lookups give int.MinValue for an ID not in their list.
        K.IDelInAppFriends_NotInRank(new long[] { 91000002, 91000007 });
        Assert.Equal(new[] { "Minji", "Jiwoo" }, K.IFriendInApp_Info.Select(f => f.Name));
        Assert.Equal(new long[] { 91000002, 91000001 }, K.IFriendInApp_Dic.Keys);
        Assert.Same(K.IFriendInApp_Info[1], K.IFriendInApp_Dic[91000001]);
        Assert.Equal(1, K.IGetInAppInfoIndex(91000001));
        Assert.Equal(int.MinValue, K.IGetInAppInfoIndex(91000003));
        Assert.Equal(1, K.IGetInviteInfoIndex("91000005"));
        Assert.Equal(int.MinValue, K.IGetInviteInfoIndex("91000002"));

        // Once loaded, the lists are not loaded again.
        K.Kakao_LoadGameFriends();
        Assert.Equal(2, K.IFriendInApp_Info.Length);
        Assert.Same(invite, K.IFriendInvite_Info);

        // The friends' IDs go to the rank request; once its answer is held, they are not sent again.
        Main.MainSceneManager.VisitCityPlayerFacebookData = null;
        // The first call starts a request whose answer lands on the next frame. With that answer
        // held, a second call sends nothing.
        K.SendIdCacheData();
        Assert.True(Main.NetManage.IsBusy);
        EngineLoop.Step();
        Assert.NotNull(Main.MainSceneManager.VisitCityPlayerFacebookData);
        K.SendIdCacheData();
        Assert.False(Main.NetManage.IsBusy);

        // A second pass starts from the kept list, which now holds self too.
        K.IDelInAppFriends_NotInRank(new long[] { 91000001 });
        Assert.Equal(new[] { "Jiwoo", "Jiwoo" }, K.IFriendInApp_Info.Select(f => f.Name));
        Assert.Equal(new long[] { 91000001 }, K.IFriendInApp_Dic.Keys);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void InviteFriendsGetSlotsAndAvatarsWithTheBlankForAnEmptyUrl()
    {
        TestGame.Start();
        // Slot 0 has an empty URL and gets the blank icon at once, while slot 1 waits for its
        // download.
        K.IGetInviteFriends();
        TFB_FriendInfo[] closed = K.IFriendInvite_Info;
        Assert.Same(K.EmptyHeadIcon, closed[0].Avatar);
        Assert.Null(closed[1].Avatar);
        RunUntil(() => closed[1].Avatar != null);
        Assert.NotSame(K.EmptyHeadIcon, closed[1].Avatar);

        TFB_FriendInfo old = closed[1];
        // Opening the UI builds a new invite array, clears the old entries' IDs and fetches the
        // avatars again.
        UI_Kakao ui = OpenKakaoUI();
        Assert.Equal(new[] { "91000004", "91000005" }, ui.SlotIDs);
        Assert.Null(old.ID);
        TFB_FriendInfo[] open = K.IFriendInvite_Info;
        RunUntil(() => open[1].Avatar != null);
        Assert.Same(K.EmptyHeadIcon, open[0].Avatar);
        Assert.Equal(new[] { "Hana", "Dohyun" }, ui.Lines);

        bool called = false;
        // RunUntil keeps going until both the callback has run and every in-app avatar is present.
        K.IGetInAppFriendsAvatar(() => called = true);
        RunUntil(() => called && K.IFriendInApp_Info.All(f => f.Avatar != null));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void FirstPostIsSentOnceAndLoginEntriesLeaveKakao()
    {
        TestGame.Start();
        int gold = Main.SaveData.Gold;

        // The first post's request is answered on the next frame. The second post starts no
        // request, and after one more frame the gold is 10 higher.
        K.IPost(8, 1, 2, 3);
        EngineLoop.Step();
        K.IPost(32, "ach", "desc");
        Assert.False(Main.NetManage.IsBusy);
        EngineLoop.Step();
        Assert.Equal(gold + 10, Main.SaveData.Gold);

        // Each login entry hands Main.ISocial over to the non-social manager. It is set back to
        // Kakao before every entry and after the loop.
        foreach (Action entry in new Action[] { () => K.ILogin(null), () => K.ISocialLogin(null), K.IBind })
        {
            Main.ISocial = K;
            entry();
            Assert.Same(Main.NonSocialMgr, Main.ISocial);
        }
        Main.ISocial = K;
        Assert.Empty(EngineLoop.Errors);
    }
}
