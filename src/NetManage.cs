using System;
using System.Collections;
using UnityEngine;

// The game's requests to its server, and where each answer goes.
public class NetManage : MobileNetBase
{
    // Rank lists of SendMsg_010_001.
    public const byte RANK_POINTS = 0, RANK_GLORY = 2;

    private static NetManage s_Instance;

    public static NetManage Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new NetManage();
            }
            return s_Instance;
        }
    }

    // Set when a troop recovery is to be paid with the next struggle reward.
    public bool isPayRecoverTroops { get; set; }

    // Login: the signed-in Kakao user (or, as a guest, the last player ID) gets its player's data.
    public void SendMsg_001_001(eLoginType type)
    {
        GlobalFunction.Send_001_Timestamp = DateTime.Now;
        this.SendLogin("001_001", type);
    }

    // Binds the game account to the signed-in Kakao user.
    public void SendMsg_001_031(eLoginType type)
    {
        this.SendLogin("001_031", type);
    }

    private void SendLogin(string code, eLoginType type)
    {
        TFB_SelfInfo self = type == eLoginType.LoginType_Kakao ? KakaoManage.Instance.ISelf_Info : null;
        bool kakao = self != null;
        this.Send(code, type, kakao ? self.ID64 : 0L, kakao ? self.Name : null, this.NetInfo.PlayerID);
    }

    // The player's guild.
    public void SendMsg_004_008()
    {
        this.Send("004_008");
    }

    // Upgrades whose end time has passed.
    public void SendMsg_005_002(RNet_BuildLvUp_Comp[] done)
    {
        this.Send("005_002", done);
    }

    // Food and stone collected (already credited here); isOverride 1 is the flush on leaving the city.
    public void SendMsg_005_006(byte isOverride, RNet_BuildGetRes[] res)
    {
        this.Send("005_006", isOverride, res);
    }

    // The rank of all players by points (RANK_POINTS) or by glory score (RANK_GLORY).
    public void SendMsg_010_001(byte kind)
    {
        this.Send("010_001", kind);
    }

    // The city of the player with this ID, for a visit.
    public void SendMsg_010_002(int playerID)
    {
        this.Send("010_002", playerID);
    }

    // The rank of the friends with these Kakao IDs.
    public void SendMsg_010_005(byte kind, ushort count, long[] kakaoIDs)
    {
        long[] ids = new long[Math.Min(count, kakaoIDs.Length)];
        Array.Copy(kakaoIDs, ids, ids.Length);
        this.Send("010_005", kind, ids);
    }

    // The first post.
    public void SendMsg_015_002()
    {
        this.Send("015_002");
    }

    // An invite went out.
    public void SendMsg_015_003()
    {
        this.Send("015_003");
    }

    // A gift went out to this player.
    public void SendMsg_015_006(int playerID)
    {
        this.Send("015_006", playerID);
    }

    // Awakening: the general with its new points; points beyond the refund points cost items.
    public void SendMsg_016_002_004(RDBGeneralSpace general)
    {
        RParm parm = Main.TableManager.GetParm(82);
        RDBGeneralSpace old = Main.SaveData.GetGeneral(general.ServerIndex);
        int paid = general.TotalPlus - old.TotalPlus - (old.ResetPlusVal - general.ResetPlusVal);
        this.Send("016_002_004", general, (ushort)parm.N2, Math.Max(paid, 0) * parm.N3);
    }

    // Shuffle: the general's points come back as refund points, for gold.
    public void SendMsg_016_002_005(ushort generalServerIndex)
    {
        this.Send("016_002_005", generalServerIndex, Main.TableManager.GetParm(82).N4);
    }

    // The store's sale list for this market.
    public void SendMsg_045_001(byte market)
    {
        this.Send("045_001", market);
    }

    // Uploads the save; the server keeps it as the player's record.
    public void SendMsg_255_001(ref RDBRoleSave save)
    {
        this.Send("255_001", save);
    }

    // The reward comes as amounts; the save takes it as new totals, and the resource bar shows them.
    private void Reward(RNet_SimpleReward r)
    {
        PlayerData pd = Main.SaveData;
        RNet_SimpleReward total = new RNet_SimpleReward { ItemID = r.ItemID, ItemNum = new byte[r.ItemID.Length], Food = pd.Food + r.Food, Stone = pd.Stone + r.Stone, Gold = pd.Gold + r.Gold };
        for (int i = 0; i < r.ItemID.Length; i++)
        {
            total.ItemNum[i] = r.ItemID[i] < pd.ItemS.Quant.Length ? (byte)Math.Min(pd.ItemS.Quant[r.ItemID[i]] + r.ItemNum[i], byte.MaxValue) : (byte)0;
        }
        pd.GetSimpleReward(total);
        GlobalFunction.ReFreshMainUI(false);
    }

    // The city after sign-in: entered, then the announcement is shown.
    private static IEnumerator EnterCity()
    {
        yield return Main.MainSceneManager.MainModeCoroutine();
        Main.MainSceneManager.ShowAnnoundementMsg();
    }

    protected override void OnAnswer(string code, object[] a)
    {
        PlayerData pd = Main.SaveData;
        switch (code)
        {
        case "001_001":
            pd.PlayerID = (int)a[2];
            pd.UserID = (int)a[2];
            pd.ServerTime = (DateTime)a[3];
            pd.IP = (string)a[5];
            pd.PORT = (int)a[6];
            pd.WriteAccountData((RNet_Account)a[0]);
            RNet_MainInfo info = (RNet_MainInfo)a[1];
            pd.WriteMainData(ref info);
            pd.GuildInfo = (RNet_GuildInfo)a[4];
            AnnouncementInfo news = (AnnouncementInfo)a[7];
            Main.Announcement_Info.Title = news == null ? null : news.Title;
            Main.Announcement_Info.Message = news == null ? null : news.Message;
            pd.GameStart = true;
            Main.MainCoroutine(EnterCity());
            break;
        case "001_031":
            pd.WriteAccountData((RNet_Account)a[0]);
            pd.RoleBindTime = (DateTime)a[1];
            break;
        case "004_008":
            pd.GuildInfo = (RNet_GuildInfo)a[0];
            break;
        case "005_002":
            RNet_BuildLvUp_Comp[] done = (RNet_BuildLvUp_Comp[])a[0];
            for (int i = 0; i < done.Length; i++)
            {
                pd.Map.BuildS[done[i].Index].LV = ((byte[])a[1])[i];
                int slot = pd.Find_BuildLvUpInfoS(done[i].Serial);
                if (slot >= 0)
                {
                    pd.Build_LvUpS.Slots[slot] = default(RDBBuild_LvUp);
                }
                Main.MainSceneManager.UpGradeBuildSuccess(done[i].Serial, done[i].Index);
            }
            break;
        case "005_006":
            // The collection timers start again at the server's time.
            int[] index = (int[])a[0];
            for (int i = 0; i < index.Length; i++)
            {
                pd.Map.BuildS[index[i]]._GetResTime = ((double[])a[1])[i];
            }
            break;
        case "010_001":
            RNet_Rank[] rankS = (RNet_Rank[])a[1];
            if ((byte)a[0] == RANK_GLORY)
            {
                if (rankS.Length > 0)
                {
                    Main.MainSceneManager.CatchEventRankDataFromServer((byte)UI_EventRank.EventUnitTypes.Glory, rankS, rankS.Length, (int)a[2]);
                }
                else if (Main.UIManager.UIEventRank != null)
                {
                    Main.MainSceneManager.CatchEventRankDataFromServerNodata();
                }
            }
            else if (rankS.Length == 0 && (byte)a[0] == RANK_POINTS)
            {
                Main.MainSceneManager.CatchRankDataFromServerNodata(UI_Rank.UnitTypes.Global);
            }
            else
            {
                Main.MainSceneManager.CatchRankDataFromServer((byte)a[0], rankS, rankS.Length, (int)a[2], new long[0]);
            }
            break;
        case "010_005":
            RNet_Rank[] friendS = (RNet_Rank[])a[0];
            if (friendS.Length == 0)
            {
                Main.MainSceneManager.CatchRankDataFromServerNodata(UI_Rank.UnitTypes.Facebook);
            }
            else
            {
                Main.MainSceneManager.CatchRankDataFromServer((byte)UI_Rank.UnitTypes.Facebook, friendS, friendS.Length, (int)a[2], (long[])a[1]);
                if (Main.UIManager.UIRank != null && UI_Rank.CurrentUnitList == UI_Rank.UnitTypes.Facebook)
                {
                    Main.UIManager.UIRank.TabUnitTable(UI_Rank.UnitTypes.Facebook);
                }
                if (Main.UIManager.UIKakao != null && Main.UIManager.UIKakao.Opened)
                {
                    Main.UIManager.UIKakao.UpdateContent();
                }
            }
            break;
        case "010_002":
            Main.MainSceneManager.CatchVisitDataFromServer_And_Go_to_VisitCity((RNet_Friend)a[0]);
            break;
        case "016_002_004":
            RDBGeneralSpace awoken = (RDBGeneralSpace)a[0];
            pd.GeneralBag.GeneralS[awoken.ServerIndex] = awoken;
            if ((int)a[2] > 0)
            {
                pd.ItemS.Quant[(ushort)a[1]] = (byte)Math.Max(pd.ItemS.Quant[(ushort)a[1]] - (int)a[2], 0);
            }
            break;
        case "016_002_005":
            RDBGeneralSpace shuffled = (RDBGeneralSpace)a[0];
            pd.GeneralBag.GeneralS[shuffled.ServerIndex] = shuffled;
            pd.Gold -= (int)a[1];
            if (Main.UIManager.UIMessageBox != null)
            {
                Main.UIManager.UIMessageBox.SetupKakuseiUI(shuffled, true);
            }
            break;
        case "015_002":
        case "015_003":
            if (a.Length > 0)
            {
                this.Reward((RNet_SimpleReward)a[0]);
            }
            break;
        case "045_001":
            OnlineStore.Inst.Sales.Clear();
            foreach (SaleResourceData sale in (SaleResourceData[])a[0])
            {
                OnlineStore.Inst.Sales[sale.ID] = sale;
            }
            if (Main.UIManager.UIMailShop != null)
            {
                Main.UIManager.UIMailShop.UpdateShopRedMark();
            }
            break;
        }
    }
}
