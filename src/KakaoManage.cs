/*
 * Wraps the Kakao native and leaderboard extensions as the game's social layer. It is a lazily
 * created singleton that logs the player in, loads friend lists, sends invites and gift messages,
 * reads incoming gift messages and downloads avatar textures. Each request is asynchronous: a
 * public method starts a native call, and a pair of complete and error callbacks finishes the
 * work. Login runs Init, then Authorized, then Login if needed, then LocalUser;
 * onLocalUserComplete fills SelfInfo, chains the user-info load into Kakao_LoadGameFriends, fires
 * one pending login or bind callback and starts the self-avatar download. Send and accept requests
 * park their targets in tempKakaoIdAry, tempPlayerID and tmpMsgID for the callbacks to read, so
 * only the latest such request is tracked, and GameReStart clears them.
 */
using FirePanda.Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

/// <summary>
/// Serves both as the restart hook and as the SocialInterface implementation whose members start
/// with I; the interface's login and bind entry points switch Main.ISocial to Main.NonSocialMgr
/// instead of logging in.
/// </summary>
public class KakaoManage : IGameReStart, SocialInterface
{
	private const int Max_Coroutine = 5;

	private const string Title = "[Kakao]";

	/// <summary>
	/// Number of GetPic downloads in flight. GetAllFriendsAvatar raises it for each coroutine it
	/// starts, GetPic lowers it when its download ends, and the multiplex loop stops starting
	/// downloads while it is above 5.
	/// </summary>
	private int CoroutineCount;

	private int CoroutineCount_ForInvited;

	/// <summary>
	/// Created on the first read of Instance; no other code here assigns it.
	/// </summary>
	private static KakaoManage s_Instance;

	/// <summary>
	/// Maps a numeric friend ID to its in-app entry. Only IDelInAppFriends_NotInRank fills it, so
	/// it stays empty until that method has run.
	/// </summary>
	private Dictionary<long, TFB_FriendInfo> FriendInAppInfo_Dic = new Dictionary<long, TFB_FriendInfo>();

	/// <summary>
	/// Copied from the local user's messageBlocked flag in onLocalUserComplete;
	/// Kakao_SetBlockMessage does not update it.
	/// </summary>
	private bool isBlockMessage;

	/// <summary>
	/// Set by onInitComplete; the Run entry points call Init only while this is false.
	/// </summary>
	private bool isInit;

	/// <summary>
	/// Pending login handler; onLocalUserComplete calls and clears it only when loginFinishCallback
	/// is null.
	/// </summary>
	public MobileNetBase.OnLoginGameDelegate OnLoginGame;

	/// <summary>
	/// Pending bind handler, the lowest of the three callbacks checked in onLocalUserComplete,
	/// cleared after it fires.
	/// </summary>
	public MobileNetBase.OnBindGameDelegate OnBindGame;

	/// <summary>
	/// Kakao IDs targeted by the last invite or gift send; the send callbacks disable their buttons
	/// and then reset this to null.
	/// </summary>
	private string[] tempKakaoIdAry;

	/// <summary>
	/// Player ID of the last gift recipient; 0 means no gift is pending, which
	/// onSendGiftMessageComplete checks.
	/// </summary>
	private int tempPlayerID;

	/// <summary>
	/// Message ID of the last accept request, removed from GiftMessage_Dic when a single accept
	/// succeeds.
	/// </summary>
	private string tmpMsgID;

	/// <summary>
	/// Built anew in onLocalUserComplete and null before the first local-user load, so UserId, Name
	/// and IDelInAppFriends_NotInRank need it set.
	/// </summary>
	public TFB_SelfInfo SelfInfo;

	private TFB_FriendInfo[] FriendInfo;

	/// <summary>
	/// Kakao friends who do not play, filled either by the Friends call or by the kakaotalk list of
	/// loadGameFriends; whichever load completes last wins.
	/// </summary>
	private TFB_FriendInfo[] FriendInviteInfo;

	/// <summary>
	/// Friends who play, filled from the leaderboard list or appFriends; IDelInAppFriends_NotInRank
	/// narrows it and appends the player.
	/// </summary>
	private TFB_FriendInfo[] FriendInAppInfo;

	public KakaoManage.KKGiftMessage[] GiftMessageAry;

	/// <summary>
	/// Live gift messages keyed by messageId, rebuilt in onLoadGameMessagesComplete and shrunk by
	/// onAcceptGameMessageComplete.
	/// </summary>
	public Dictionary<string, KakaoManage.KKGiftMessage> GiftMessage_Dic = new Dictionary<string, KakaoManage.KKGiftMessage>();

	private TFB_WhoInvitedUInfo[] WhoInvitedUInfo;

	/// <summary>
	/// 1x1 black placeholder, created lazily by EmptyHeadIcon and shared by every avatar that has
	/// no URL.
	/// </summary>
	private Texture2D blackTexture;

	/// <summary>
	/// Delegate behind SosicalLoginFinish. Kakao_Run(Action) assigns it outright, replacing any
	/// subscribers; onLocalUserComplete invokes it and clears it.
	/// </summary>
	private Action loginFinishCallback;

	/// <summary>
	/// Add and remove are marked Synchronized, so each one holds the instance lock while it updates
	/// the delegate field.
	/// </summary>
	public event Action SosicalLoginFinish
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.loginFinishCallback += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.loginFinishCallback -= value;
		}
	}

	/// <summary>
	/// Lazily creates the single instance on first use, with no lock around the null check.
	/// </summary>
	public static KakaoManage Instance
	{
		get
		{
			if (KakaoManage.s_Instance == null)
			{
				KakaoManage.s_Instance = new KakaoManage();
			}
			return KakaoManage.s_Instance;
		}
	}

	/// <summary>
	/// Shortcut to the native extension singleton, used for init, login, the local user and alerts.
	/// </summary>
	private KakaoNativeExtension Kakao
	{
		get
		{
			return KakaoNativeExtension.Instance;
		}
	}

	/// <summary>
	/// Shortcut to the leaderboard extension, used for game messages, game friends, user info and
	/// message blocking.
	/// </summary>
	private KakaoLeaderboardExtension leaderboard
	{
		get
		{
			return KakaoLeaderboardExtension.Instance;
		}
	}

	public string Version
	{
		get
		{
			return KakaoStringKeys.version;
		}
	}

	private static string clientId = "YOUR_KAKAO_CLIENT_ID";

	public static string ClientId
	{
		get
		{
			return KakaoManage.clientId;
		}
	}

	/// <summary>
	/// Builds the URL scheme as "kakao" followed by the client id; a client id of 123 gives
	/// kakao123.
	/// </summary>
	public static string Scheme
	{
		get
		{
			return string.Format("kakao{0}", KakaoManage.clientId);
		}
	}

	/// <summary>
	/// Reads the native token cache, so it can be true before SelfInfo has been loaded.
	/// </summary>
	public bool IsLoggedIn
	{
		get
		{
			return KakaoNativeExtension.hasValidTokenCache();
		}
	}

	public string AccessToken
	{
		get
		{
			return KakaoNativeExtension.getAccessToken();
		}
	}

	/// <summary>
	/// Throws if read before onLocalUserComplete has set SelfInfo.
	/// </summary>
	public string UserId
	{
		get
		{
			return this.SelfInfo.ID;
		}
	}

	public string Name
	{
		get
		{
			return this.SelfInfo.Name;
		}
	}

	public bool IsBlockMessage
	{
		get
		{
			return this.isBlockMessage;
		}
	}

	/// <summary>
	/// Drops the pending send and accept targets; the friend lists, SelfInfo and isInit are kept.
	/// </summary>
	public void GameReStart()
	{
		this.tempKakaoIdAry = null;
		this.tempPlayerID = 0;
		this.tmpMsgID = null;
	}

	public TFB_SelfInfo ISelf_Info
	{
		get
		{
			return this.SelfInfo;
		}
	}

	public TFB_FriendInfo[] IFriend_Info
	{
		get
		{
			return this.FriendInfo;
		}
	}

	public TFB_FriendInfo[] IFriendInvite_Info
	{
		get
		{
			return this.FriendInviteInfo;
		}
	}

	public TFB_FriendInfo[] IFriendInApp_Info
	{
		get
		{
			return this.FriendInAppInfo;
		}
	}

	public TFB_WhoInvitedUInfo[] IWhoInvitedU_Info
	{
		get
		{
			return this.WhoInvitedUInfo;
		}
	}

	public Dictionary<long, TFB_FriendInfo> IFriendInApp_Dic
	{
		get
		{
			return this.FriendInAppInfo_Dic;
		}
	}

	/// <summary>
	/// Login entry that reports through OnLoginGame. It starts at the first unfinished step: Init
	/// when not initialized, Authorized when no token is cached, otherwise LocalUser directly.
	/// </summary>
	public void Kakao_Run(MobileNetBase.OnLoginGameDelegate aOnLoginGame)
	{
		this.OnLoginGame = aOnLoginGame;
		if (!this.isInit)
		{
			this.Kakao.Init(new KakaoResponseHandler.CompleteDelegate(this.onInitComplete), new KakaoResponseHandler.CompleteDelegate(this.onTokens));
		}
		else if (!this.IsLoggedIn)
		{
			this.Kakao.Authorized(new KakaoResponseHandler.AuthorizedDelegate(this.onAuthorized));
		}
		else
		{
			this.Kakao.LocalUser(new KakaoResponseHandler.CompleteDelegate(this.onLocalUserComplete), new KakaoResponseHandler.ErrorDelegate(this.onLocalUserError));
		}
	}

	/// <summary>
	/// Uses the same three-way dispatch as the delegate overload, but stores the callback in
	/// loginFinishCallback, which onLocalUserComplete checks first.
	/// </summary>
	public void Kakao_Run(Action aDosomething)
	{
		this.loginFinishCallback = aDosomething;
		if (!this.isInit)
		{
			this.Kakao.Init(new KakaoResponseHandler.CompleteDelegate(this.onInitComplete), new KakaoResponseHandler.CompleteDelegate(this.onTokens));
		}
		else if (!this.IsLoggedIn)
		{
			this.Kakao.Authorized(new KakaoResponseHandler.AuthorizedDelegate(this.onAuthorized));
		}
		else
		{
			this.Kakao.LocalUser(new KakaoResponseHandler.CompleteDelegate(this.onLocalUserComplete), new KakaoResponseHandler.ErrorDelegate(this.onLocalUserError));
		}
	}

	public void Kakao_RunBind()
	{
		// Uses Main.NetManage.SendMsg_001_031 as the default bind handler.
		this.Kakao_RunBind(new MobileNetBase.OnBindGameDelegate(Main.NetManage.SendMsg_001_031));
	}

	/// <summary>
	/// Uses the same dispatch as Kakao_Run and ends in onLocalUserComplete, which calls OnBindGame
	/// only if neither login callback is pending.
	/// </summary>
	public void Kakao_RunBind(MobileNetBase.OnBindGameDelegate aOnBindGame)
	{
		this.OnBindGame = aOnBindGame;
		if (!this.isInit)
		{
			this.Kakao.Init(new KakaoResponseHandler.CompleteDelegate(this.onInitComplete), new KakaoResponseHandler.CompleteDelegate(this.onTokens));
		}
		else if (!this.IsLoggedIn)
		{
			this.Kakao.Authorized(new KakaoResponseHandler.AuthorizedDelegate(this.onAuthorized));
		}
		else
		{
			this.Kakao.LocalUser(new KakaoResponseHandler.CompleteDelegate(this.onLocalUserComplete), new KakaoResponseHandler.ErrorDelegate(this.onLocalUserError));
		}
	}

	/// <summary>
	/// On success, onLogoutComplete wipes the saved account info and quits the application; on
	/// error, an alert is shown.
	/// </summary>
	public void Kakao_Logout()
	{
		this.Kakao.Logout(new KakaoResponseHandler.CompleteDelegate(this.onLogoutComplete), new KakaoResponseHandler.ErrorDelegate(this.onLogoutError));
	}

	/// <summary>
	/// Completion mirrors logout: account info is cleaned and the application quits.
	/// </summary>
	public void Kakao_Unregister()
	{
		this.Kakao.Unregister(new KakaoResponseHandler.CompleteDelegate(this.onUnregisterComplete), new KakaoResponseHandler.ErrorDelegate(this.onUnregisterError));
	}

	/// <summary>
	/// onBlockMessageComplete shows the resulting state, read from KakaoGameUserInfo.
	/// </summary>
	public void Kakao_SetBlockMessage(bool blocked)
	{
		this.leaderboard.blockMessage(blocked, new KakaoResponseHandler.CompleteDelegate(this.onBlockMessageComplete), new KakaoResponseHandler.ErrorDelegate(this.onBlockMessageError));
	}

	/// <summary>
	/// Sends one gift game message to receiveID and records the recipient so the callbacks can
	/// update the UI and server.
	/// </summary>
	public void Kakao_SendGiftMsg(string receiveID, int revPlayerID)
	{
		this.DebugLog("SendGiftMsg", string.Format("kakaoID:{0},playerID:{1}", receiveID, revPlayerID), LogType.Log);
		Dictionary<string, string> extras = new Dictionary<string, string>
		{
			{
				"tag1",
				"test"
			}
		};
		// The payload is the UTF-8 decimal text of the player ID XORed with a constant;
		// KKGiftMessage.SetGiftMessage XORs with the same constant, which restores the ID.
		byte[] data = Encoding.UTF8.GetBytes((revPlayerID ^ 584936).ToString());
		// A second send before the callback arrives overwrites these targets.
		this.tempPlayerID = revPlayerID;
		this.tempKakaoIdAry = new string[1];
		this.tempKakaoIdAry[0] = receiveID;
		this.leaderboard.sendLinkGameMessage(receiveID, GameSet.KAKAO_TEMPLATE_ID_GIFT, "This is game message.", 1, data, null, extras, string.Empty, new KakaoResponseHandler.CompleteDelegate(this.onSendGiftMessageComplete), new KakaoResponseHandler.ErrorDelegate(this.onSendGiftMessageError));
	}

	public void Kakao_LoadGameMessage()
	{
		this.leaderboard.loadGameMessages(new KakaoResponseHandler.CompleteDelegate(this.onLoadGameMessagesComplete), new KakaoResponseHandler.ErrorDelegate(this.onLoadGameMessagesError));
	}

	/// <summary>
	/// tmpMsgID is set even for accept-all, whose completion handler leaves it in place; only the
	/// single-accept callbacks clear it.
	/// </summary>
	public void Kakao_AcceptGameMessage(bool isAllAccept, string msgID)
	{
		this.tmpMsgID = msgID;
		if (isAllAccept)
		{
			this.leaderboard.acceptAllGameMessages(new KakaoResponseHandler.CompleteDelegate(this.onAcceptAllGameMessagesComplete), new KakaoResponseHandler.ErrorDelegate(this.onAcceptAllGameMessagesError));
		}
		else
		{
			this.leaderboard.acceptGameMessage(msgID, new KakaoResponseHandler.CompleteDelegate(this.onAcceptGameMessageComplete), new KakaoResponseHandler.ErrorDelegate(this.onAcceptGameMessageError));
		}
	}

	/// <summary>
	/// Joins code and message into one alert. Code "-14" and message "x" give "Error Code :
	/// -14\nError Message : x"; a null code leaves the text starting with the newline, and two
	/// nulls show an empty alert.
	/// </summary>
	protected void showAlertErrorMessage(string code, string message)
	{
		string message2 = string.Empty;
		if (code != null)
		{
			message2 = message2 + "Error Code : " + code;
		}
		if (message != null)
		{
			message2 += "\n";
			message2 = message2 + "Error Message : " + message;
		}
		this.Kakao.ShowAlertMessage(message2);
	}

	/// <summary>
	/// Returns early when Main.ISocial already holds an in-app or an invite list. When that is this
	/// manager, every call after a completed load does nothing, because the completion leaves both
	/// arrays non-null.
	/// </summary>
	public void Kakao_LoadGameFriends()
	{
		if (Main.ISocial.IFriendInApp_Info != null || Main.ISocial.IFriendInvite_Info != null)
		{
			return;
		}
		this.leaderboard.loadGameFriends(new KakaoResponseHandler.CompleteDelegate(this.onLoadGameFriendsComplete), new KakaoResponseHandler.ErrorDelegate(this.onLoadGameFriendsError));
	}

	/// <summary>
	/// Does not log in: it logs a message and switches Main.ISocial to Main.NonSocialMgr, so later
	/// social calls go to that object.
	/// </summary>
	public void ILogin(MobileNetBase.OnLoginGameDelegate aLogin)
	{
		Debug.Log("Close Kakao, Why Call Login?");
		Main.ISocial = Main.NonSocialMgr;
	}

	/// <summary>
	/// Same switch to Main.NonSocialMgr as ILogin; the callback is never run.
	/// </summary>
	public void ISocialLogin(Action aDosomething)
	{
		Debug.Log("Close Kakao, Why Call Login?");
		Main.ISocial = Main.NonSocialMgr;
	}

	/// <summary>
	/// Same switch to Main.NonSocialMgr for binding.
	/// </summary>
	public void IBind()
	{
		Debug.Log("Close Kakao, Why Call Bind?");
		Main.ISocial = Main.NonSocialMgr;
	}

	public bool IIsLogin
	{
		get
		{
			return this.IsLoggedIn;
		}
	}

	public eLoginType ILoginType
	{
		get
		{
			return eLoginType.LoginType_Kakao;
		}
	}

	/// <summary>
	/// Dispatches on the source UI code: 32 posts an achievement with two strings, and 8 posts
	/// battle counts with three ints. Both targets only log. Any other code posts nothing, yet the
	/// flag step below still runs.
	/// </summary>
	public void IPost(int sourceUI, params object[] parms)
	{
		int num = sourceUI;
		if (num == 32)
		{
			this.PostWithAchMsg((string)parms[0], (string)parms[1]);
		}
		else if (num == 8)
		{
			this.PostWithBattleCount((int)parms[0], (int)parms[1], (int)parms[2]);
		}
		// Save flag 0x217 gates a single SendMsg_015_002; once the flag is set, later posts skip
		// the message.
		if (!Main.SaveData.FlagS.GetFlag_Infinity(0x217))
		{
			Main.SaveData.FlagS.SetFlag_Infinity(0x217, true);
			Main.NetManage.SendMsg_015_002();
		}
	}

	private void PostWithAchMsg(string acheName, string achDesp)
	{
		this.DebugLog("PostWithAchMsg", "No Method", LogType.Log);
	}

	private void PostWithBattleCount(int food, int stone, int addPoint)
	{
		this.DebugLog("PostWithBattleCount", "No Method", LogType.Log);
	}

	public void IGetInviteFriends()
	{
		// The result arrives in onInviteInfoComlete, which rebuilds FriendInviteInfo from
		// KakaoFriends.
		this.Kakao.Friends(new KakaoResponseHandler.CompleteDelegate(this.onInviteInfoComlete), new KakaoResponseHandler.ErrorDelegate(this.onFriendsError));
	}

	/// <summary>
	/// Expects parms[1] as the tag text and parms[2] as a string array of Kakao IDs. Only the first
	/// ID receives an invite, and extra IDs only raise a warning. All IDs are still copied, so the
	/// callback disables every listed button.
	/// </summary>
	public void IInviteFriends(params object[] parms)
	{
		this.DebugLog("IInviteFriends", "Start", LogType.Log);
		string text = parms[1] as string;
		string[] array = parms[2] as string[];
		this.tempKakaoIdAry = (array.Clone() as string[]);
		Dictionary<string, string> extras = new Dictionary<string, string>
		{
			{
				"tag1",
				text
			}
		};
		if (array.Length > 1)
		{
			this.DebugLog("IInviteFriends", "邀請userid多於1個", LogType.Warning);
		}
		this.leaderboard.sendInviteLinkGameMessage(array[0], GameSet.KAKAO_TEMPLATE_ID_INVITE, extras, string.Empty, new KakaoResponseHandler.CompleteDelegate(this.onSendMessageComplete), new KakaoResponseHandler.ErrorDelegate(this.onSendMessageError));
	}

	public void IGetFriendPlayGOD()
	{
		this.DebugLog("IGetFriendPlayGOD", "No implementation", LogType.Warning);
	}

	/// <summary>
	/// Linear search by string ID. It returns int.MinValue when the ID is absent, so callers must
	/// test for that value rather than -1.
	/// </summary>
	public int IGetInviteInfoIndex(string invID)
	{
		for (int i = 0; i < this.FriendInviteInfo.Length; i++)
		{
			if (this.FriendInviteInfo[i].ID.Equals(invID))
			{
				return i;
			}
		}
		return -2147483648;
	}

	/// <summary>
	/// Same search over the in-app list, comparing the numeric ID produced by ToLong; absence also
	/// gives int.MinValue.
	/// </summary>
	public int IGetInAppInfoIndex(long ID)
	{
		for (int i = 0; i < this.FriendInAppInfo.Length; i++)
		{
			if (this.FriendInAppInfo[i].ID.ToLong() == ID)
			{
				return i;
			}
		}
		return -2147483648;
	}

	/// <summary>
	/// Keeps in-app friends whose ID appears in IDs, in FriendInAppInfo order, then appends an
	/// entry for the player. An ID listed twice in IDs adds that friend twice. For example, friends
	/// A, B, C with IDs {C, A} give [A, C, self].
	/// </summary>
	public void IDelInAppFriends_NotInRank(long[] IDs)
	{
		List<TFB_FriendInfo> list = this.FriendInAppInfo.ToList<TFB_FriendInfo>();
		List<TFB_FriendInfo> list2 = new List<TFB_FriendInfo>();
		for (int i = 0; i < this.FriendInAppInfo.Length; i++)
		{
			long num = this.FriendInAppInfo[i].ID.ToLong();
			for (int j = 0; j < IDs.Length; j++)
			{
				if (num == IDs[j])
				{
					list2.Add(list[i]);
				}
			}
		}
		// The player entry carries only ID and Name from SelfInfo, so SelfInfo must already be
		// loaded.
		TFB_FriendInfo item = new TFB_FriendInfo();
		item.ID = this.SelfInfo.ID;
		item.Name = this.SelfInfo.Name;
		list2.Add(item);
		this.FriendInAppInfo = list2.ToArray();
		list2.Clear();
		// The dictionary is rebuilt to match the kept list; a repeated ID keeps its last entry.
		this.FriendInAppInfo_Dic.Clear();
		for (int k = 0; k < this.FriendInAppInfo.Length; k++)
		{
			long key = this.FriendInAppInfo[k].ID.ToLong();
			this.FriendInAppInfo_Dic[key] = this.FriendInAppInfo[k];
		}
	}

	public void IGetInAppFriendsAvatar(Action callBack)
	{
		// Downloads in-app avatars in multiplexed mode; GetAllFriendsAvatar runs callBack once
		// every download has been started.
		this.Kakao_GetAllFriendsAvatar(KakaoManage.DownloadKind.Multiplex, KakaoManage.FriendKind.InApp, callBack);
	}

	public void IGetAppRequest()
	{
		this.DebugLog("GetAppRequest", "No Method", LogType.Log);
	}

	public void IRelease_WhoInviteFriendData()
	{
		this.DebugLog("Release_WhoInviteFriendData", "No Method", LogType.Log);
	}

	/// <summary>
	/// Marks init done and moves on to the authorization check, the next login step.
	/// </summary>
	private void onInitComplete()
	{
		this.DebugLog("onInitComplete", string.Empty, LogType.Log);
		this.isInit = true;
		this.Kakao.Authorized(new KakaoResponseHandler.AuthorizedDelegate(this.onAuthorized));
	}

	/// <summary>
	/// Only logs whether the token cache is valid; it changes no state.
	/// </summary>
	private void onTokens()
	{
		if (KakaoNativeExtension.hasValidTokenCache())
		{
			this.DebugLog("onTokens", "Already login", LogType.Log);
		}
		else
		{
			this.DebugLog("onTokens", "Not yet login", LogType.Log);
		}
	}

	/// <summary>
	/// Authorized players go straight to LocalUser. Others are sent to the interactive Login, which
	/// continues through onLoginComplete.
	/// </summary>
	private void onAuthorized(bool _authorized)
	{
		if (_authorized)
		{
			this.DebugLog("onAuthorized", "Already login", LogType.Log);
			this.Kakao.ShowAlertMessage("Finished Login Process!");
			this.Kakao.LocalUser(new KakaoResponseHandler.CompleteDelegate(this.onLocalUserComplete), new KakaoResponseHandler.ErrorDelegate(this.onLocalUserError));
		}
		else
		{
			this.Kakao.Login(new KakaoResponseHandler.CompleteDelegate(this.onLoginComplete), new KakaoResponseHandler.ErrorDelegate(this.onLoginError));
			this.DebugLog("onAuthorized", "Not login yet", LogType.Log);
		}
	}

	/// <summary>
	/// After an interactive login succeeds, it joins the same LocalUser step as an already
	/// authorized start.
	/// </summary>
	private void onLoginComplete()
	{
		this.DebugLog("onLoginComplete", string.Empty, LogType.Log);
		this.Kakao.ShowAlertMessage("Login Success!");
		this.Kakao.LocalUser(new KakaoResponseHandler.CompleteDelegate(this.onLocalUserComplete), new KakaoResponseHandler.ErrorDelegate(this.onLocalUserError));
	}

	private void onLoginError(string status, string message)
	{
		this.DebugLog("onLoginError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	/// <summary>
	/// Clears the stored account data before quitting the application.
	/// </summary>
	private void onLogoutComplete()
	{
		this.DebugLog("onLogoutComplete", string.Empty, LogType.Log);
		Main.SystemFile.CleanAccountInfo();
		Application.Quit();
	}

	private void onLogoutError(string status, string message)
	{
		this.DebugLog("onLogoutError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	private void onUnregisterComplete()
	{
		this.DebugLog("onUnregisterComplete", string.Empty, LogType.Log);
		Main.SystemFile.CleanAccountInfo();
		Application.Quit();
	}

	private void onUnregisterError(string status, string message)
	{
		this.DebugLog("onUnregisterError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	private void onPostStoryComplete()
	{
		this.DebugLog("onPostStoryComplete", string.Empty, LogType.Log);
		this.Kakao.ShowAlertMessage("Complete post story!");
	}

	private void onPostStoryError(string status, string message)
	{
		this.DebugLog("onPostStoryError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	/// <summary>
	/// Rebuilds FriendInviteInfo from KakaoFriends.friends after clearing each old entry. It then
	/// lets the Kakao UI allocate slots for the new count and downloads avatars: multiplexed with a
	/// content refresh when the UI is open, otherwise one at a time with no callback.
	/// </summary>
	private void onInviteInfoComlete()
	{
		for (int i = 0; this.FriendInviteInfo != null && i < this.FriendInviteInfo.Length; i++)
		{
			if (this.FriendInviteInfo[i] != null)
			{
				// Each old entry is cleared before its slot is nulled, which also empties any
				// reference the UI still holds to it.
				this.FriendInviteInfo[i].Clear();
			}
			this.FriendInviteInfo[i] = null;
		}
		this.FriendInviteInfo = null;
		this.DebugLog("onInviteInfoComlete", "inviteNodeCount=" + KakaoFriends.Instance.friends.Count, LogType.Log);
		this.FriendInviteInfo = new TFB_FriendInfo[KakaoFriends.Instance.friends.Count];
		for (int i = 0; i < KakaoFriends.Instance.friends.Count; i++)
		{
			this.FriendInviteInfo[i] = new TFB_FriendInfo();
			this.FriendInviteInfo[i].ID = KakaoFriends.Instance.friends[i].userid;
			this.FriendInviteInfo[i].Name = KakaoFriends.Instance.friends[i].nickname;
			this.FriendInviteInfo[i].AvatarURL = KakaoFriends.Instance.friends[i].profileImageUrl;
			this.FriendInviteInfo[i].BlockMsg = KakaoFriends.Instance.friends[i].messageBlocked;
		}
		if (Main.UIManager.UIKakao != null)
		{
			Main.UIManager.UIKakao.AllocateInviteSlot();
		}
		if (Main.UIManager.UIKakao != null && Main.UIManager.UIKakao.Opened)
		{
			this.Kakao_GetAllFriendsAvatar(KakaoManage.DownloadKind.Multiplex, KakaoManage.FriendKind.NonApp, new Action(Main.UIManager.UIKakao.UpdateContent));
		}
		else
		{
			this.Kakao_GetAllFriendsAvatar(KakaoManage.DownloadKind.Queue, KakaoManage.FriendKind.NonApp, null);
		}
	}

	private void onFriendsError(string status, string message)
	{
		this.DebugLog("onFriendsError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	/// <summary>
	/// Same rebuild as onInviteInfoComlete, but for appFriends into FriendInAppInfo; it starts no
	/// avatar download and leaves FriendInAppInfo_Dic untouched.
	/// </summary>
	private void onFriendComplete()
	{
		for (int i = 0; this.FriendInAppInfo != null && i < this.FriendInAppInfo.Length; i++)
		{
			if (this.FriendInAppInfo[i] != null)
			{
				this.FriendInAppInfo[i].Clear();
			}
			this.FriendInAppInfo[i] = null;
		}
		this.FriendInAppInfo = null;
		this.DebugLog("onFriendsComplete", "friendNodeCount=" + KakaoFriends.Instance.appFriends.Count, LogType.Log);
		this.FriendInAppInfo = new TFB_FriendInfo[KakaoFriends.Instance.appFriends.Count];
		for (int i = 0; i < KakaoFriends.Instance.appFriends.Count; i++)
		{
			this.FriendInAppInfo[i] = new TFB_FriendInfo();
			this.FriendInAppInfo[i].ID = KakaoFriends.Instance.appFriends[i].userid;
			this.FriendInAppInfo[i].Name = KakaoFriends.Instance.appFriends[i].nickname;
			this.FriendInAppInfo[i].AvatarURL = KakaoFriends.Instance.appFriends[i].profileImageUrl;
			this.FriendInAppInfo[i].BlockMsg = KakaoFriends.Instance.appFriends[i].messageBlocked;
		}
	}

	/// <summary>
	/// Final login step: copies the local user into a fresh SelfInfo, including ID64 from ToLong,
	/// and shows an alert summarizing the non-empty fields, with the block flag last.
	/// </summary>
	private void onLocalUserComplete()
	{
		this.SelfInfo = new TFB_SelfInfo();
		this.SelfInfo.ID = KakaoLocalUser.Instance.userId;
		this.SelfInfo.ID64 = this.SelfInfo.ID.ToLong();
		this.SelfInfo.Name = KakaoLocalUser.Instance.nickName;
		this.SelfInfo.AvatarURL = KakaoLocalUser.Instance.profileImageUrl;
		string hashedTalkUserId = KakaoLocalUser.Instance.hashedTalkUserId;
		this.isBlockMessage = KakaoLocalUser.Instance.messageBlocked;
		this.SelfInfo.Verified = KakaoLocalUser.Instance.verified.ToString();
		string countryIso = KakaoLocalUser.Instance.countryIso;
		this.DebugLog("onLocalUserComplete", string.Format("nickName={0}, hashedTalkUserId={1}, userId={2}, profileImageUrl={3}, countryIso={4}, messageBlocked={5}, verified={6}", new object[]
		{
			this.SelfInfo.Name,
			hashedTalkUserId,
			this.SelfInfo.ID,
			this.SelfInfo.AvatarURL,
			countryIso,
			this.isBlockMessage,
			this.SelfInfo.Verified
		}), LogType.Log);
		string text = string.Empty;
		// Each field is added only when non-empty, so a user with only an ID gives "userId
		// :<id>\n" followed by "false" or "true".
		if (this.SelfInfo.Name != null && this.SelfInfo.Name.Length > 0)
		{
			text += "nickName : ";
			text += this.SelfInfo.Name;
			text += "\n";
		}
		if (hashedTalkUserId != null && hashedTalkUserId.Length > 0)
		{
			text += "hashedTalkUserId :";
			text += hashedTalkUserId;
			text += "\n";
		}
		if (this.SelfInfo.ID != null && this.SelfInfo.ID.Length > 0)
		{
			text += "userId :";
			text += this.SelfInfo.ID;
			text += "\n";
		}
		if (this.SelfInfo.AvatarURL != null && this.SelfInfo.AvatarURL.Length > 0)
		{
			text += "profileImageUrl :";
			text += this.SelfInfo.AvatarURL;
			text += "\n";
		}
		if (countryIso != null && countryIso.Length > 0)
		{
			text += "countryIso :";
			text += countryIso;
			text += "\n";
		}
		text += ((!this.isBlockMessage) ? "false" : "true");
		this.Kakao.ShowAlertMessage(text);
		// Starts the user-info load; its completion chains into Kakao_LoadGameFriends.
		this.leaderboard.loadGameUserInfo(new KakaoResponseHandler.CompleteDelegate(this.onGameUserInfoComplete), new KakaoResponseHandler.ErrorDelegate(this.onGameUserInfoError));
		// Exactly one pending callback runs, checked in the order loginFinishCallback,
		// OnLoginGame, OnBindGame; only that one is cleared, and the others stay set for a later
		// login.
		if (this.loginFinishCallback != null)
		{
			this.loginFinishCallback.Invoke();
			this.loginFinishCallback = null;
		}
		else if (this.OnLoginGame != null)
		{
			this.OnLoginGame(eLoginType.LoginType_Kakao);
			this.OnLoginGame = null;
		}
		else if (this.OnBindGame != null)
		{
			this.OnBindGame(eLoginType.LoginType_Kakao);
			this.OnBindGame = null;
		}
		// Runs after the callbacks and checks IsLoggedIn again before starting the coroutine.
		this.DownloadSelfIcon();
	}

	/// <summary>
	/// A failed local-user load falls back to the interactive Login, whose success re-enters
	/// LocalUser.
	/// </summary>
	private void onLocalUserError(string status, string message)
	{
		this.DebugLog("onLocalUserError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
		this.Kakao.Login(new KakaoResponseHandler.CompleteDelegate(this.onLoginComplete), new KakaoResponseHandler.ErrorDelegate(this.onLoginError));
	}

	/// <summary>
	/// Invite succeeded: disables the button of each ID recorded by IInviteFriends, clears the
	/// pending state and notifies the server with SendMsg_015_003. With no pending IDs it logs an
	/// error and sends nothing.
	/// </summary>
	private void onSendMessageComplete()
	{
		this.DebugLog("onSendMessageComplete", string.Empty, LogType.Log);
		this.Kakao.ShowAlertMessage("Succeed SendMessage");
		if (this.tempKakaoIdAry == null)
		{
			this.DebugLog("onSendMessageComplete", "邀請成功但沒有tempID，無法隱藏按鈕以及送協定", LogType.Error);
			return;
		}
		for (int i = 0; i < this.tempKakaoIdAry.Length; i++)
		{
			Main.UIManager.UIKakao.DisableBtn(this.tempKakaoIdAry[i]);
		}
		this.tempKakaoIdAry = null;
		this.tempPlayerID = 0;
		Main.NetManage.SendMsg_015_003();
	}

	/// <summary>
	/// On failure the invite buttons are disabled as well and the state is cleared. The status
	/// codes -14, -16, -17, -31 and -32 map to fixed messages under the invite title; any other
	/// code shows the raw message.
	/// </summary>
	private void onSendMessageError(string status, string message)
	{
		this.DebugLog("onSendMessageError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
		for (int i = 0; this.tempKakaoIdAry != null && i < this.tempKakaoIdAry.Length; i++)
		{
			Main.UIManager.UIKakao.DisableBtn(this.tempKakaoIdAry[i]);
		}
		this.tempKakaoIdAry = null;
		this.tempPlayerID = 0;
		switch (status)
		{
		case "-14":
			GlobalFunction.MessageBox(CONSTSTRING.KAKAO_INVITE_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_14, null, 0);
			break;
		case "-16":
			GlobalFunction.MessageBox(CONSTSTRING.KAKAO_INVITE_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_16, null, 0);
			break;
		case "-17":
			GlobalFunction.MessageBox(CONSTSTRING.KAKAO_INVITE_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_17, null, 0);
			break;
		case "-31":
			GlobalFunction.MessageBox(CONSTSTRING.KAKAO_INVITE_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_31, null, 0);
			break;
		case "-32":
			GlobalFunction.MessageBox(CONSTSTRING.KAKAO_INVITE_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_32, null, 0);
			break;
		default:
			GlobalFunction.MessageBox("Kakao", message, null, 0);
			break;
		}
		Main.UIManager.UIKakao.UpdateContent();
	}

	/// <summary>
	/// Requires both a nonzero tempPlayerID and the ID array. It then records the gift in
	/// KKGiftBox, disables the recipient's button and sends SendMsg_015_006 with the player ID; the
	/// pending state is cleared on both paths.
	/// </summary>
	private void onSendGiftMessageComplete()
	{
		this.DebugLog("onSendGiftMessageComplete", string.Empty, LogType.Log);
		this.Kakao.ShowAlertMessage("Succeed SendGiftMessage");
		if (this.tempPlayerID == 0 || this.tempKakaoIdAry == null)
		{
			this.DebugLog("onSendGiftMessageComplete", "送禮成功但沒有tempGiftID，無法隱藏按鈕以及送協定", LogType.Error);
			this.tempPlayerID = 0;
			this.tempKakaoIdAry = null;
			return;
		}
		Main.SaveData.KKGiftBox.AddGift(this.tempPlayerID);
		Main.UIManager.UIKakao.DisableBtn(this.tempKakaoIdAry[0]);
		Main.NetManage.SendMsg_015_006(this.tempPlayerID);
		this.tempPlayerID = 0;
		this.tempKakaoIdAry = null;
	}

	/// <summary>
	/// Clears the gift state and maps status codes as the invite handler does, but under the gift
	/// title. Status "-32" has no case here and falls through to the raw message.
	/// </summary>
	private void onSendGiftMessageError(string status, string message)
	{
		this.DebugLog("onSendGiftMessageError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
		this.tempKakaoIdAry = null;
		this.tempPlayerID = 0;
		switch (status)
		{
		case "-14":
			GlobalFunction.MessageBox(CONSTSTRING.KAKAO_GIFT_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_14, null, 0);
			break;
		case "-16":
			GlobalFunction.MessageBox(CONSTSTRING.KAKAO_GIFT_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_16, null, 0);
			break;
		case "-17":
			GlobalFunction.MessageBox(CONSTSTRING.KAKAO_GIFT_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_17, null, 0);
			break;
		case "-31":
			GlobalFunction.MessageBox(CONSTSTRING.KAKAO_GIFT_MSG_TITLE, CONSTSTRING.KAKAO_ERROR_MSG_31, null, 0);
			break;
		default:
			GlobalFunction.MessageBox("Kakao", message, null, 0);
			break;
		}
	}

	private void onSendImageMessageComplete()
	{
		this.DebugLog("onSendImageMessageComplete", string.Empty, LogType.Log);
		this.Kakao.ShowAlertMessage("Succeed SendImageMessage");
	}

	private void onSendImageMessageError(string status, string message)
	{
		this.DebugLog("onSendImageMessageError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	private void onSendInviteImageMessageComplete()
	{
		this.DebugLog("onSendInviteImageMessageComplete", string.Empty, LogType.Log);
		this.Kakao.ShowAlertMessage("Succeed SendInviteImageMessage");
	}

	private void onSendInviteImageMessageError(string status, string message)
	{
		this.DebugLog("onSendInviteImageMessageError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	/// <summary>
	/// Logs the game info and shows it in an alert. Numeric fields come from ToString and are never
	/// empty; the version and notice strings appear only when non-empty.
	/// </summary>
	private void onGameInfoComplete()
	{
		this.DebugLog("onGameInfoComplete", string.Empty, LogType.Log);
		string text = KakaoGameInfo.Instance.max_heart.ToString();
		string text2 = KakaoGameInfo.Instance.rechargeable_heart.ToString();
		string text3 = KakaoGameInfo.Instance.heart_regen_interval.ToString();
		string text4 = KakaoGameInfo.Instance.game_message_interval.ToString();
		string text5 = KakaoGameInfo.Instance.invitation_interval.ToString();
		string text6 = KakaoGameInfo.Instance.next_score_reset_time.ToString();
		string text7 = KakaoGameInfo.Instance.last_score_reset_time.ToString();
		string text8 = KakaoGameInfo.Instance.last_score_reset_timestamp.ToString();
		string text9 = KakaoGameInfo.Instance.next_score_reset_timestamp.ToString();
		string minVersionForIos = KakaoGameInfo.Instance.min_version_for_ios;
		string currentVersionForIos = KakaoGameInfo.Instance.current_version_for_ios;
		string minVersionForAndroid = KakaoGameInfo.Instance.min_version_for_android;
		string currentVersionForAndroid = KakaoGameInfo.Instance.current_version_for_android;
		string notice = KakaoGameInfo.Instance.notice;
		this.DebugLog("onGameInfoComplete", string.Concat(new string[]
		{
			"maxHeart_",
			text,
			", rechageableHeart_",
			text2,
			", heartRegenInterval_",
			text3,
			", gameMessageInterval_",
			text4,
			", invitationInterval_",
			text5,
			", nextScoreResetTime_",
			text6,
			", lastScoreResetTime_",
			text7,
			", nextScoreResetTimeStamp_",
			text9,
			", lastScoreResetTimeStamp_",
			text8,
			", minVersionForiOS_",
			minVersionForIos,
			", currentVersionForiOS_",
			currentVersionForIos,
			", minVersionForAndroid_",
			minVersionForAndroid,
			", currentVersionForAndroid_",
			currentVersionForAndroid,
			", notice_",
			notice
		}), LogType.Log);
		string text10 = string.Empty;
		if (text != null && text.Length > 0)
		{
			text10 += "maxHeart : ";
			text10 += text;
			text10 += "\n";
		}
		if (text3 != null && text3.Length > 0)
		{
			text10 += "heartRegenInterval :";
			text10 += text3;
			text10 += "\n";
		}
		if (text2 != null && text2.Length > 0)
		{
			text10 += "rechageableHeart :";
			text10 += text2;
			text10 += "\n";
		}
		if (text4 != null && text4.Length > 0)
		{
			text10 += "gameMessageInterval :";
			text10 += text4;
			text10 += "\n";
		}
		if (text5 != null && text5.Length > 0)
		{
			text10 += "invitationInterval :";
			text10 += text5;
			text10 += "\n";
		}
		if (text6 != null && text6.Length > 0)
		{
			text10 += "nextScoreResetTime :";
			text10 += text6;
			text10 += "\n";
		}
		if (text7 != null && text7.Length > 0)
		{
			text10 += "lastScoreResetTime :";
			text10 += text7;
			text10 += "\n";
		}
		if (text9 != null && text9.Length > 0)
		{
			text10 += "nextScoreResetTimeStamp :";
			text10 += text9;
			text10 += "\n";
		}
		if (text8 != null && text8.Length > 0)
		{
			text10 += "lastScoreResetTimeStamp :";
			text10 += text8;
			text10 += "\n";
		}
		if (minVersionForIos != null && minVersionForIos.Length > 0)
		{
			text10 += "minVersionForiOS :";
			text10 += minVersionForIos;
			text10 += "\n";
		}
		if (currentVersionForIos != null && currentVersionForIos.Length > 0)
		{
			text10 += "currentVersionForiOS :";
			text10 += currentVersionForIos;
			text10 += "\n";
		}
		if (minVersionForAndroid != null && minVersionForAndroid.Length > 0)
		{
			text10 += "minVersionForAndroid :";
			text10 += minVersionForAndroid;
			text10 += "\n";
		}
		if (currentVersionForAndroid != null && currentVersionForAndroid.Length > 0)
		{
			text10 += "currentVersionForAndroid :";
			text10 += currentVersionForAndroid;
			text10 += "\n";
		}
		if (notice != null && notice.Length > 0)
		{
			text10 += "notice :";
			text10 += notice;
			text10 += "\n";
		}
		this.Kakao.ShowAlertMessage(text10);
	}

	private void onGameInfoError(string status, string message)
	{
		this.DebugLog("onGameInfoError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	public void Kakao_Leaderboard_LoadGameUserInfo()
	{
		this.DebugLog("Kakao_Leaderboard_LoadGameUserInfo", string.Empty, LogType.Log);
		this.leaderboard.loadGameUserInfo(new KakaoResponseHandler.CompleteDelegate(this.onGameUserInfoComplete), new KakaoResponseHandler.ErrorDelegate(this.onGameUserInfoError));
	}

	/// <summary>
	/// Reads KakaoGameUserInfo, decoding publicData and privateData as UTF-8 text when present, and
	/// alerts the non-empty fields.
	/// </summary>
	private void onGameUserInfoComplete()
	{
		string text = string.Empty;
		string userId = KakaoGameUserInfo.Instance.user_id;
		string nickname = KakaoGameUserInfo.Instance.nickname;
		string profileImageUrl = KakaoGameUserInfo.Instance.profile_image_url;
		// message_blocked is turned into "true" or "false", so it is always included in the alert.
		string text2 = (!KakaoGameUserInfo.Instance.message_blocked) ? "false" : "true";
		string text3 = KakaoGameUserInfo.Instance.exp.ToString();
		string text4 = KakaoGameUserInfo.Instance.heart.ToString();
		string text5 = KakaoGameUserInfo.Instance.heart_regen_starts_at.ToString();
		string text6 = (KakaoGameUserInfo.Instance.publicData == null) ? null : Encoding.UTF8.GetString(KakaoGameUserInfo.Instance.publicData);
		string text7 = (KakaoGameUserInfo.Instance.privateData == null) ? null : Encoding.UTF8.GetString(KakaoGameUserInfo.Instance.privateData);
		string text8 = KakaoGameUserInfo.Instance.message_count.ToString();
		this.DebugLog("onGameUserInfoComplete", string.Concat(new string[]
		{
			"user_id_",
			userId,
			", nickname_",
			nickname,
			", profile_image_url_",
			profileImageUrl,
			", message_blocked_",
			text2,
			", exp_",
			text3,
			", heart_",
			text4,
			", heart_regen_starts_at_",
			text5,
			", publicData_",
			text6,
			", privateData_",
			text7,
			", message_count_",
			text8
		}), LogType.Log);
		if (userId != null && userId.Length > 0)
		{
			text += "user_id : ";
			text += userId;
			text += "\n";
		}
		if (nickname != null && nickname.Length > 0)
		{
			text += "nickname : ";
			text += nickname;
			text += "\n";
		}
		if (profileImageUrl != null && profileImageUrl.Length > 0)
		{
			text += "profile_image_url : ";
			text += profileImageUrl;
			text += "\n";
		}
		if (text3 != null && text3.Length > 0)
		{
			text += "exp : ";
			text += text3;
			text += "\n";
		}
		if (text4 != null && text4.Length > 0)
		{
			text += "heart : ";
			text += text4;
			text += "\n";
		}
		if (text2 != null && text2.Length > 0)
		{
			text += "message_blocked : ";
			text += text2;
			text += "\n";
		}
		if (text5 != null && text5.Length > 0)
		{
			text += "heart_regen_starts_at : ";
			text += text5;
			text += "\n";
		}
		if (text6 != null && text6.Length > 0)
		{
			text += "publicData : ";
			text += text6;
			text += "\n";
		}
		if (text7 != null && text7.Length > 0)
		{
			text += "privateData : ";
			text += text7;
			text += "\n";
		}
		if (text8 != null && text8.Length > 0)
		{
			text += "message_count : ";
			text += text8;
			text += "\n";
		}
		this.Kakao.ShowAlertMessage(text);
		// Every user-info refresh, including those after user updates, heart use and results, also
		// requests the friend lists, subject to that method's early return.
		this.Kakao_LoadGameFriends();
	}

	private void onGameUserInfoError(string status, string message)
	{
		this.DebugLog("onGameUserInfoError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	/// <summary>
	/// Reloads user info instead of reading the update result, so the alert and friend request of
	/// onGameUserInfoComplete follow.
	/// </summary>
	private void onUpdateUserComplete()
	{
		this.DebugLog("onUpdateUserComplete", string.Empty, LogType.Log);
		this.leaderboard.loadGameUserInfo(new KakaoResponseHandler.CompleteDelegate(this.onGameUserInfoComplete), new KakaoResponseHandler.ErrorDelegate(this.onGameUserInfoError));
	}

	private void onUpdateUserError(string status, string message)
	{
		this.DebugLog("onUpdateUserError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	/// <summary>
	/// Same reload as after an update, so the heart count shown comes from the server.
	/// </summary>
	private void onUseHeartComplete()
	{
		this.DebugLog("onUseHeartComplete", string.Empty, LogType.Log);
		this.leaderboard.loadGameUserInfo(new KakaoResponseHandler.CompleteDelegate(this.onGameUserInfoComplete), new KakaoResponseHandler.ErrorDelegate(this.onGameUserInfoError));
	}

	private void onUseHeartError(string status, string message)
	{
		this.DebugLog("onUseHeartError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	/// <summary>
	/// Result updates also finish by reloading user info.
	/// </summary>
	private void onUpdateResultComplete()
	{
		this.DebugLog("onUpdateResultComplete", string.Empty, LogType.Log);
		this.leaderboard.loadGameUserInfo(new KakaoResponseHandler.CompleteDelegate(this.onGameUserInfoComplete), new KakaoResponseHandler.ErrorDelegate(this.onGameUserInfoError));
	}

	private void onUpdateResultError(string status, string message)
	{
		this.DebugLog("onUpdateResultError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	/// <summary>
	/// Like the single-result case, it reloads user info.
	/// </summary>
	private void onUpdateMultipleResultComplete()
	{
		this.DebugLog("onUpdateMultipleResultComplete", string.Empty, LogType.Log);
		this.leaderboard.loadGameUserInfo(new KakaoResponseHandler.CompleteDelegate(this.onGameUserInfoComplete), new KakaoResponseHandler.ErrorDelegate(this.onGameUserInfoError));
	}

	private void onUpdateMultipleResultError(string status, string message)
	{
		this.DebugLog("onUpdateResultError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	private void onLoadLeaderboardComplete()
	{
		this.DebugLog("onLoadLeaderboardComplete", string.Empty, LogType.Log);
	}

	private void onLoadLeaderboardError(string status, string message)
	{
		this.DebugLog("onLoadLeaderboardError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	/// <summary>
	/// Clears both friend lists, then fills FriendInAppInfo from leaderboardFriends and
	/// FriendInviteInfo from kakaotalkFriends. The order follows the dictionaries' enumeration.
	/// Avatars and FriendInAppInfo_Dic are left to other calls.
	/// </summary>
	private void onLoadGameFriendsComplete()
	{
		this.DebugLog("onLoadGameFriendsComplete", string.Empty, LogType.Log);
		for (int i = 0; this.FriendInAppInfo != null && i < this.FriendInAppInfo.Length; i++)
		{
			if (this.FriendInAppInfo[i] != null)
			{
				this.FriendInAppInfo[i].Clear();
			}
			this.FriendInAppInfo[i] = null;
		}
		this.FriendInAppInfo = null;
		for (int i = 0; this.FriendInviteInfo != null && i < this.FriendInviteInfo.Length; i++)
		{
			if (this.FriendInviteInfo[i] != null)
			{
				this.FriendInviteInfo[i].Clear();
			}
			this.FriendInviteInfo[i] = null;
		}
		this.FriendInviteInfo = null;
		this.DebugLog("onLoadGameFriendsComplete", "leaderboardFriendNodeCount=" + KakaoGameFriends.Instance.leaderboardFriends.Count, LogType.Log);
		List<TFB_FriendInfo> list = new List<TFB_FriendInfo>();
		using (Dictionary<string, KakaoGameFriends.LeaderboardFriend>.Enumerator enumerator = KakaoGameFriends.Instance.leaderboardFriends.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, KakaoGameFriends.LeaderboardFriend> item = enumerator.Current;
				KakaoGameFriends.LeaderboardFriend value = item.Value;
				// Skips the player's own entry, matched against the user_id of KakaoGameUserInfo
				// rather than SelfInfo.
				if (value.userid != KakaoGameUserInfo.Instance.user_id)
				{
					TFB_FriendInfo tfb_FriendInfo = new TFB_FriendInfo();
					tfb_FriendInfo = new TFB_FriendInfo();
					tfb_FriendInfo.ID = value.userid;
					tfb_FriendInfo.Name = value.nickname;
					tfb_FriendInfo.AvatarURL = value.profileImageUrl;
					tfb_FriendInfo.BlockMsg = value.messageBlocked;
					list.Add(tfb_FriendInfo);
				}
			}
		}
		this.FriendInAppInfo = list.ToArray();
		list.Clear();
		this.DebugLog("onLoadGameFriendsComplete", "friendNodeCount=" + KakaoGameFriends.Instance.kakaotalkFriends.Count, LogType.Log);
		using (Dictionary<string, KakaoGameFriends.KakaotalkFriend>.Enumerator enumerator2 = KakaoGameFriends.Instance.kakaotalkFriends.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				KeyValuePair<string, KakaoGameFriends.KakaotalkFriend> item2 = enumerator2.Current;
				KakaoGameFriends.KakaotalkFriend value = item2.Value;
				if (value.userid != KakaoGameUserInfo.Instance.user_id)
				{
					TFB_FriendInfo tfb_FriendInfo = new TFB_FriendInfo();
					tfb_FriendInfo = new TFB_FriendInfo();
					tfb_FriendInfo.ID = value.userid;
					tfb_FriendInfo.Name = value.nickname;
					tfb_FriendInfo.AvatarURL = value.profileImageUrl;
					tfb_FriendInfo.BlockMsg = value.messageBlocked;
					list.Add(tfb_FriendInfo);
				}
			}
		}
		this.FriendInviteInfo = list.ToArray();
		list.Clear();
	}

	/// <summary>
	/// Sends the in-app friend IDs to the server for the rank view, but only when no visited city's
	/// data is set. With no friend list loaded it only warns; with an empty list it tells the scene
	/// manager there is no rank data instead of sending.
	/// </summary>
	public void SendIdCacheData()
	{
		if (this.FriendInAppInfo == null)
		{
			this.DebugLog("SendIdCacheData", "No Load Friend", LogType.Warning);
			return;
		}
		if (Main.MainSceneManager.VisitCityPlayerFacebookData == null)
		{
			// The count goes through Int_To_Ushort because SendMsg_010_005 takes a ushort; the
			// array is sized from that converted count.
			ushort num = GlobalFunction.Int_To_Ushort(this.FriendInAppInfo.Length);
			if (num != 0)
			{
				long[] array = new long[(int)num];
				for (int i = 0; i < this.FriendInAppInfo.Length; i++)
				{
					array[i] = this.FriendInAppInfo[i].ID.ToLong();
				}
				Main.NetManage.SendMsg_010_005(5, num, array);
			}
			else
			{
				Main.MainSceneManager.CatchRankDataFromServerNodata(UI_Rank.UnitTypes.Facebook);
			}
		}
	}

	private void onLoadGameFriendsError(string status, string message)
	{
		this.DebugLog("onLoadGameFriendsError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	/// <summary>
	/// Rebuilds GiftMessage_Dic from KakaoGameMessages. A message stays only while its send time
	/// plus one day is after the server time; older messages are accepted on the spot. The mailbox
	/// is refreshed afterwards if it exists.
	/// </summary>
	private void onLoadGameMessagesComplete()
	{
		this.DebugLog("onLoadGameMessagesComplete", string.Empty, LogType.Log);
		this.GiftMessage_Dic.Clear();
		using (Dictionary<string, KakaoGameMessages.GameMessage>.Enumerator enumerator = KakaoGameMessages.Instance.gameMessages.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, KakaoGameMessages.GameMessage> item = enumerator.Current;
				KakaoGameMessages.GameMessage value = item.Value;
				DateTime t = new DateTime(1970, 1, 1, 0, 0, 0);
				// sentAt is read as seconds from the Unix epoch, shifted by 8 hours. For example,
				// sentAt 86400 gives 1970-01-02 08:00, and that message is kept until the server
				// time reaches 1970-01-03 08:00.
				DateTime dt = t.AddHours(8.0).AddSeconds((double)value.sentAt);
				if (DateTime.Compare(dt.AddDays(1.0), GlobalFunction.ServerDateTime) > 0)
				{
					KKGiftMessage kkgiftMessage = new KKGiftMessage();
					kkgiftMessage.SetGiftMessage(value);
					// Dictionary.Add throws if two messages share a messageId.
					this.GiftMessage_Dic.Add(kkgiftMessage.messageId, kkgiftMessage);
				}
				else
				{
					// Each expired message starts its own accept, and each call overwrites
					// tmpMsgID, so the field ends up holding the last expired ID.
					this.Kakao_AcceptGameMessage(false, value.messageId);
				}
				this.DebugLog("LoadGameMessage", string.Format("messageID:{0} senderID:{1} senderName:{2}", value.messageId, value.senderId, value.senderNickName), LogType.Log);
			}
		}
		if (Main.UIManager.UIMailBox != null)
		{
			Main.UIManager.UIMailBox.UpdateContent();
		}
	}

	private void onLoadGameMessagesError(string status, string message)
	{
		this.DebugLog("onLoadGameMessagesError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	/// <summary>
	/// Removes the tracked message from GiftMessage_Dic and lets the mailbox react to the
	/// acceptance.
	/// </summary>
	private void onAcceptGameMessageComplete()
	{
		this.DebugLog("onAcceptGameMessageComplete", string.Empty, LogType.Log);
		this.Kakao.ShowAlertMessage("Completed accept message!");
		this.GiftMessage_Dic.Remove(this.tmpMsgID);
		this.tmpMsgID = null;
		if (Main.UIManager.UIMailBox != null)
		{
			Main.UIManager.UIMailBox.onKKAcceptGameMessageComplete();
		}
	}

	/// <summary>
	/// Clears tmpMsgID on failure too, leaving the message in GiftMessage_Dic.
	/// </summary>
	private void onAcceptGameMessageError(string status, string message)
	{
		this.tmpMsgID = null;
		this.DebugLog("onAcceptGameMessageError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	/// <summary>
	/// Only logs; GiftMessage_Dic and tmpMsgID are left as they were.
	/// </summary>
	private void onAcceptAllGameMessagesComplete()
	{
		this.DebugLog("onAcceptAllGameMessagesComplete", string.Empty, LogType.Log);
	}

	private void onAcceptAllGameMessagesError(string status, string message)
	{
		this.DebugLog("onAcceptAllGameMessagesError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	private void onBlockMessageComplete()
	{
		this.DebugLog("onBlockMessageComplete", string.Empty, LogType.Log);
		this.Kakao.ShowAlertMessage("onBlockMessageComplete- current state : " + KakaoGameUserInfo.Instance.message_blocked);
	}

	private void onBlockMessageError(string status, string message)
	{
		this.DebugLog("onBlockMessageError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	private void onDeleteUserInfoComplete()
	{
		this.DebugLog("onDeleteUserInfoComplete", string.Empty, LogType.Log);
	}

	private void onDeleteUserInfoError(string status, string message)
	{
		this.DebugLog("onDeleteUserInfoError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	private void onSendGameMessageComplete()
	{
		this.DebugLog("onSendGameMessageComplete", string.Empty, LogType.Log);
		this.Kakao.ShowAlertMessage("Succeed SendGameMessage");
	}

	private void onSendGameMessageError(string status, string message)
	{
		this.DebugLog("onSendGameMessageError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	private void onSendInviteGameMessageComplete()
	{
		this.DebugLog("onSendInviteGameMessageComplete", string.Empty, LogType.Log);
		this.Kakao.ShowAlertMessage("Succeed SendInviteGameMessage");
	}

	private void onSendInviteGameMessageError(string status, string message)
	{
		this.DebugLog("onSendInviteGameMessageError", "status_" + status + ", message_" + message, LogType.Log);
		this.showAlertErrorMessage(status, message);
	}

	/// <summary>
	/// Starts the self-avatar coroutine on Main.Instance only while a token is cached; otherwise it
	/// only logs.
	/// </summary>
	private void DownloadSelfIcon()
	{
		if (this.IsLoggedIn)
		{
			Main.Instance.StartCoroutine(this.DownKakaoSelfIcon());
		}
		else
		{
			this.DebugLog("DownloadSelfIcon", "No Login", LogType.Log);
		}
	}

	/// <summary>
	/// Downloads SelfInfo.AvatarURL with WWW, stores the texture and disposes the request. An empty
	/// URL gets the black placeholder; a null SelfInfo only warns.
	/// </summary>
	private IEnumerator DownKakaoSelfIcon()
	{
		this.DebugLog("DownloadSelfIcon", "Start", LogType.Log);
		if (this.SelfInfo == null)
		{
			this.DebugLog("DownloadSelfIcon", "SelfInfo is null", LogType.Warning);
		}
		else
		{
			if (!string.IsNullOrEmpty(this.SelfInfo.AvatarURL))
			{
				WWW url = new WWW(this.SelfInfo.AvatarURL);
				yield return url;
				this.SelfInfo.Avatar = url.texture;
				url.Dispose();
				this.DebugLog("DownloadSelfIcon", "Finish", LogType.Log);
				yield break;
			}
			this.DebugLog("DownloadSelfIcon", "SelfInfo AvatarURL is Empty or null", LogType.Warning);
			this.SelfInfo.Avatar = this.EmptyHeadIcon;
		}
		yield break;
	}

	/// <summary>
	/// Does nothing when there are no invite friends; otherwise it uses the same mode choice as
	/// onInviteInfoComlete.
	/// </summary>
	public void Kakao_GetAllInviteFriendsAvatar()
	{
		if (this.FriendInviteInfo == null || this.FriendInviteInfo.Length == 0)
		{
			return;
		}
		if (Main.UIManager.UIKakao != null && Main.UIManager.UIKakao.Opened)
		{
			this.Kakao_GetAllFriendsAvatar(KakaoManage.DownloadKind.Multiplex, KakaoManage.FriendKind.NonApp, new Action(Main.UIManager.UIKakao.UpdateContent));
		}
		else
		{
			this.Kakao_GetAllFriendsAvatar(KakaoManage.DownloadKind.Queue, KakaoManage.FriendKind.NonApp, null);
		}
	}

	/// <summary>
	/// The defaults request a multiplexed download of FriendInAppInfo, because All selects the
	/// in-app list just as InApp does; without a cached token it only logs.
	/// </summary>
	private void Kakao_GetAllFriendsAvatar(KakaoManage.DownloadKind kind = KakaoManage.DownloadKind.Multiplex, KakaoManage.FriendKind friendKind = KakaoManage.FriendKind.All, Action callBack = null)
	{
		if (this.IsLoggedIn)
		{
			Main.Instance.StartCoroutine(this.GetAllFriendsAvatar(kind, friendKind, callBack));
		}
		else
		{
			this.DebugLog("DownloadSelfIcon", "No Login", LogType.Log);
		}
	}

	/// <summary>
	/// Creates the shared 1x1 black texture on the first read and returns the same object
	/// afterwards.
	/// </summary>
	public Texture2D EmptyHeadIcon
	{
		get
		{
			if (blackTexture == null)
			{
				CreateBlackTexture();
			}
			return blackTexture;
		}
	}

    private void CreateBlackTexture()
    {
        // Apply uploads the set pixel so the texture can be drawn.
        this.blackTexture = new Texture2D(1, 1);
        this.blackTexture.SetPixel(0, 0, Color.black);
        this.blackTexture.Apply();
    }

	/// <summary>
	/// Downloads the avatars of one friend list into the entries' Avatar fields, then runs
	/// callBack. Queue waits for each download in turn and, for NonApp, refreshes the open Kakao UI
	/// after each entry. Multiplex starts GetPic coroutines and waits 0.1 s per round; its callback
	/// runs once every download has been started, not when they end.
	/// </summary>
	private IEnumerator GetAllFriendsAvatar(KakaoManage.DownloadKind kind, KakaoManage.FriendKind friendKind, Action callBack)
	{
		// NonApp selects FriendInviteInfo; InApp and All both select FriendInAppInfo.
		TFB_FriendInfo[] Kakao_FriendInfo = (friendKind != KakaoManage.FriendKind.NonApp) ? this.FriendInAppInfo : this.FriendInviteInfo;
		if (Kakao_FriendInfo != null)
		{
			KakaoManage.DownloadKind downloadKind = kind;
			if (downloadKind != KakaoManage.DownloadKind.Queue)
			{
				if (downloadKind == KakaoManage.DownloadKind.Multiplex)
				{
					// temp counts started downloads. A download starts while CoroutineCount is at
					// most 5, so with 10 friends and a count of 0 the first round starts six. The
					// loop then waits, and later rounds resume from index temp as GetPic calls
					// finish.
					int temp = 0;
					while (temp < Kakao_FriendInfo.Length)
					{
						for (int i = temp; i < Kakao_FriendInfo.Length; i++)
						{
							if (this.CoroutineCount > 5)
							{
								break;
							}
							Main.Instance.StartCoroutine(this.GetPic(i, Kakao_FriendInfo));
							this.CoroutineCount++;
							temp++;
						}
						yield return new WaitForSeconds(0.1f);
					}
				}
			}
			else
			{
				for (int i = 0; i < Kakao_FriendInfo.Length; i++)
				{
					// An empty URL gets the shared placeholder without a request, so the loop
					// moves on without yielding.
					if (string.IsNullOrEmpty(Kakao_FriendInfo[i].AvatarURL))
					{
						this.DebugLog("GetAllFriendsAvatar", string.Format("{0} 's AvatarURL is null or empty", Kakao_FriendInfo[i].Name), LogType.Warning);
						Kakao_FriendInfo[i].Avatar = this.EmptyHeadIcon;
					}
					else
					{
						string url = Kakao_FriendInfo[i].AvatarURL;
						WWW www = new WWW(url);
						yield return www;
						this.DebugLog("GetFriendAvatar", (!(www.texture != null)) ? (i + "無個人照") : (i + "有個人照"), LogType.Log);
						Kakao_FriendInfo[i].Avatar = www.texture;
					}
					if (friendKind == KakaoManage.FriendKind.NonApp && Main.UIManager.UIKakao != null && Main.UIManager.UIKakao.Opened)
					{
						Main.UIManager.UIKakao.UpdateContent();
					}
				}
			}
			this.DebugLog("GetFriendAvatar", "Download Complete", LogType.Log);
			if (callBack != null)
			{
				callBack();
			}
		}
		else
		{
			this.DebugLog("GetFriendAvatar", "No Friend List", LogType.Log);
		}
		yield return 0;
	}

	/// <summary>
	/// Downloads one avatar into the shared array by index, or assigns the placeholder when the URL
	/// is empty. It then frees its CoroutineCount slot and refreshes the open Kakao UI.
	/// </summary>
	private IEnumerator GetPic(int index, TFB_FriendInfo[] Kakao_FriendInfo)
	{
		if (string.IsNullOrEmpty(Kakao_FriendInfo[index].AvatarURL))
		{
			this.DebugLog("GetPic", string.Format("{0} 's AvatarURL is null or empty", Kakao_FriendInfo[index].Name), LogType.Warning);
			Kakao_FriendInfo[index].Avatar = this.EmptyHeadIcon;
		}
		else
		{
			string url = Kakao_FriendInfo[index].AvatarURL;
			WWW www = new WWW(url);
			this.DebugLog("FriendAvatarGetPic", string.Format("ID:{0}, Name:{1}-頭像下載成功", Kakao_FriendInfo[index].ID, Kakao_FriendInfo[index].Name), LogType.Log);
			yield return www;
			Kakao_FriendInfo[index].Avatar = www.texture;
		}
		this.CoroutineCount--;
		if (Main.UIManager.UIKakao != null && Main.UIManager.UIKakao.Opened)
		{
			Main.UIManager.UIKakao.UpdateContent();
		}
		yield break;
	}

	/// <summary>
	/// Prefixes each line as [Kakao][event]message, for example [Kakao][onTokens]Already login.
	/// Error and Warning go to the matching Unity log; every other type goes to Debug.Log.
	/// </summary>
	private void DebugLog(string eventString, string message = "", LogType type = LogType.Log)
	{
		switch (type)
		{
		case LogType.Error:
			Debug.LogError(string.Format("{0}[{1}]{2}", "[Kakao]", eventString, message));
			break;
		case LogType.Warning:
			Debug.LogWarning(string.Format("{0}[{1}]{2}", "[Kakao]", eventString, message));
			break;
		case LogType.Log:
			Debug.Log(string.Format("{0}[{1}]{2}", "[Kakao]", eventString, message));
			break;
		default:
			Debug.Log(string.Format("{0}[{1}]{2}", "[Kakao]", eventString, message));
			break;
		}
	}

	/// <summary>
	/// Mailbox entry built from a Kakao game message, holding the decoded game ID and the shifted
	/// send time.
	/// </summary>
	public class KKGiftMessage
	{
		public string messageId
		{
			get;
			private set;
		}

		public string senderId
		{
			get;
			private set;
		}

		public string senderNickName
		{
			get;
			private set;
		}

		public string senderProfileImageUrl
		{
			get;
			private set;
		}

		public int GameID
		{
			get;
			private set;
		}

		public DateTime sentAt
		{
			get;
			private set;
		}

		public int messageCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Resets the ID, nickname, game ID and count; senderId, the image URL and sentAt keep
		/// their values.
		/// </summary>
		public void Clear()
		{
			this.messageId = null;
			this.senderNickName = null;
			this.GameID = 0;
			this.messageCount = 0;
		}

		/// <summary>
		/// Reads the payload as UTF-8 decimal text and XORs it with the constant used by
		/// Kakao_SendGiftMsg, so a sent player ID reads back unchanged. Non-numeric data makes
		/// Convert.ToInt32 throw. sentAt uses the same epoch-plus-8-hours rule as
		/// onLoadGameMessagesComplete.
		/// </summary>
		public void SetGiftMessage(KakaoGameMessages.GameMessage Message)
		{
			this.messageId = Message.messageId;
			this.senderId = Message.senderId;
			this.senderNickName = Message.senderNickName;
			this.senderProfileImageUrl = Message.senderProfileImageUrl;
			this.GameID = Convert.ToInt32(Encoding.UTF8.GetString(Message.data)) ^ 584936;
			DateTime t = new DateTime(1970, 1, 1, 0, 0, 0);
			this.sentAt = t.AddHours(8.0).AddSeconds((double)Message.sentAt);
			this.messageCount = Message.messageCount;
		}

		/// <summary>
		/// Builds a sample entry from i: i = 3 gives KK_3, NickName_3, GameID 100003, a sentAt
		/// three hours before server time and messageCount 3.
		/// </summary>
		public void SetGiftMessageFake(int i)
		{
			this.messageId = "KK_" + Convert.ToString(i);
			this.senderNickName = "NickName_" + Convert.ToString(i);
			this.GameID = 100000 + i;
			this.sentAt = GlobalFunction.ServerDateTime.AddHours((double)(-(double)i));
			this.messageCount = i;
		}
	}

	/// <summary>
	/// Queue downloads avatars one by one inside a single coroutine; Multiplex runs several GetPic
	/// coroutines at once.
	/// </summary>
	private enum DownloadKind
	{
		Queue,
		Multiplex
	}

	/// <summary>
	/// In GetAllFriendsAvatar, NonApp selects the invite list, while InApp and All both select the
	/// in-app list.
	/// </summary>
	private enum FriendKind
	{
		InApp,
		NonApp,
		All
	}
}
