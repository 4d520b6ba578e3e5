// Plain in-process stand-in for the game's server: keeps the players' records and answers each request from them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

// What the client needs of a server: requests in, answers out in the same order (null = refused).
public interface IGameServer
{
    int Pending { get; }
    void Send(string code, object[] args);
    bool Receive(out string code, out object[] answer);
}

public class GamePlayer
{
    public int UserID;
    public long KakaoID;
    public string Name, KakaoName;
    public int Invites;
    // Players who sent this one a gift.
    public List<int> GiftsFrom = new List<int>();
    public RGuildBase Guild;
    public RNet_MainInfo Info;
}

public class GameServer : IGameServer
{
    public class Records
    {
        // The server's clock when the file is read; without it, the server's zone (UTC+8) now.
        public DateTime? ServerTime;
        public string IP;
        public int Port;
        public List<GamePlayer> Players = new List<GamePlayer>();
        // The store's sale list by market number.
        public Dictionary<byte, SaleResourceData[]> Sales = new Dictionary<byte, SaleResourceData[]>();
        // Rewards by request code, credited each time that request comes.
        public Dictionary<string, RNet_SimpleReward> Rewards = new Dictionary<string, RNet_SimpleReward>();
        // The announcement the login answer carries (none without it).
        public AnnouncementInfo Announcement;
    }

    public static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, ReadCommentHandling = JsonCommentHandling.Skip, Converters = { new Bytes() } };
    public readonly Records Data;
    private readonly Queue<KeyValuePair<string, object[]>> _Requests = new Queue<KeyValuePair<string, object[]>>();
    private readonly DateTime _Started = DateTime.UtcNow;
    private GamePlayer _Self;

    public GameServer() : this(Environment.GetEnvironmentVariable("GAMESERVER_PLAYERS") ?? Path.Combine(AppContext.BaseDirectory, "stubs", "GameServer", "players.json"))
    {
    }

    public GameServer(string path)
    {
        this.Data = JsonSerializer.Deserialize<Records>(File.ReadAllText(path), Options);
        foreach (GamePlayer p in this.Data.Players)
        {
            object info = p.Info;
            Fill(info, Copy<RNet_MainInfo>(new RDBRoleSave()));
            p.Info = (RNet_MainInfo)info;
            if (p.Guild != null)
            {
                Fill(p.Guild, new RGuildBase());
            }
        }
    }

    public DateTime Now
    {
        get { return new DateTime(this.Data.ServerTime.HasValue ? (this.Data.ServerTime.Value + (DateTime.UtcNow - this._Started)).Ticks : DateTime.UtcNow.AddHours(8).Ticks); }
    }

    public int Pending
    {
        get { return this._Requests.Count; }
    }

    // Requests and answers are copied as if they went over the wire: neither side shares objects with the other.
    public void Send(string code, object[] args)
    {
        this._Requests.Enqueue(new KeyValuePair<string, object[]>(code, Array.ConvertAll(args, Copy)));
    }

    public bool Receive(out string code, out object[] answer)
    {
        code = null;
        answer = null;
        if (this._Requests.Count == 0)
        {
            return false;
        }
        KeyValuePair<string, object[]> r = this._Requests.Dequeue();
        code = r.Key;
        answer = this.Answer(r.Key, r.Value);
        answer = answer == null ? null : Array.ConvertAll(answer, Copy);
        return true;
    }

    private GamePlayer Find(Func<GamePlayer, bool> match)
    {
        return this.Data.Players.FirstOrDefault(match);
    }

    private object[] Answer(string code, object[] a)
    {
        if (code == "001_001")
        {
            // A Kakao user by Kakao ID, a guest by the player ID it had.
            long kakao = (long)a[1];
            int id = (int)a[3];
            this._Self = this.Find(p => kakao != 0 ? p.KakaoID == kakao : id != 0 && p.UserID == id);
            if (this._Self == null)
            {
                return null;
            }
            this._Self.KakaoName = (string)a[2] ?? this._Self.KakaoName;
            return new object[] { this.Account(this._Self), this._Self.Info, this._Self.UserID, this.Now, this.GuildOf(this._Self), this.Data.IP, this.Data.Port, this.Data.Announcement };
        }
        GamePlayer me = this._Self;
        if (me == null)
        {
            return null;
        }
        RNet_MainInfo info = me.Info;
        RDBGeneralSpace[] bag = info.GeneralBag.GeneralS;
        switch (code)
        {
        case "001_031":
            long bindTo = (long)a[1];
            if (bindTo == 0 || this.Find(p => p != me && p.KakaoID == bindTo) != null)
            {
                return null;
            }
            me.KakaoID = bindTo;
            me.KakaoName = (string)a[2];
            me.Info.RoleBindTime = this.Now;
            return new object[] { this.Account(me), me.Info.RoleBindTime };
        case "004_008":
            return new object[] { this.GuildOf(me) };
        case "005_002":
            return this.Upgrade(me, (RNet_BuildLvUp_Comp[])a[0]);
        case "005_006":
            List<int> index = new List<int>();
            double now = EngineTools.CSharpToDelphiTime(this.Now);
            foreach (RNet_BuildGetRes res in (RNet_BuildGetRes[])a[1])
            {
                if (res.Index >= 0 && res.Index < info.Map.BuildS.Length && info.Map.BuildS[res.Index] != null)
                {
                    me.Info.Food += res.addfood;
                    me.Info.Stone += res.addstone;
                    info.Map.BuildS[res.Index]._GetResTime = now;
                    index.Add(res.Index);
                }
            }
            return new object[] { index.ToArray(), index.Select(i => now).ToArray() };
        case "010_001":
            byte kind = (byte)a[0];
            bool glory = kind == NetManage.RANK_GLORY;
            Func<GamePlayer, int> score = p => glory ? (int)p.Info.GloryScore : p.Info.PointS;
            List<GamePlayer> all = this.Data.Players.Where(p => kind == NetManage.RANK_POINTS || glory && p.Info.GloryScore > 0).OrderByDescending(score).ToList();
            return new object[] { kind, all.Take(100).Select((p, i) => this.Rank(p, i + 1, score(p))).ToArray(), all.IndexOf(me) + 1 };
        case "010_002":
            GamePlayer host = this.Find(p => p.UserID == (int)a[0]);
            return host == null ? null : new object[] { new RNet_Friend { UserID = host.UserID, Map = host.Info.Map } };
        case "010_005":
            long[] ids = (long[])a[1];
            List<GamePlayer> friends = this.Data.Players.Where(p => p != me && ids.Contains(p.KakaoID)).OrderByDescending(p => p.Info.PointS).ToList();
            List<GamePlayer> withMe = friends.Concat(new[] { me }).OrderByDescending(p => p.Info.PointS).ToList();
            return new object[] { friends.Select(p => this.Rank(p, withMe.IndexOf(p) + 1, p.Info.PointS)).ToArray(), friends.Select(p => p.KakaoID).ToArray(), withMe.IndexOf(me) + 1 };
        case "015_002":
            info.FlagS.SetFlag_Infinity(0x217, true);
            return this.Reward(me, code);
        case "015_003":
            me.Invites++;
            return this.Reward(me, code);
        case "015_006":
            GamePlayer to = this.Find(p => p.UserID == (int)a[0]);
            if (to == null)
            {
                return null;
            }
            info.KKGiftBox.AddGift(to.UserID);
            to.GiftsFrom.Add(me.UserID);
            return new object[0];
        case "016_002_004":
            // Only the points change: given out, and refund points left.
            RDBGeneralSpace g = (RDBGeneralSpace)a[0], had = g.ServerIndex > 0 && g.ServerIndex < bag.Length ? bag[g.ServerIndex] : null;
            ushort item = (ushort)a[1];
            int cost = item < info.ItemS.Quant.Length ? (int)a[2] : 0;
            if (had == null || had.GeneralID == 0 || had.GeneralID != g.GeneralID)
            {
                return null;
            }
            had.HpPlus = g.HpPlus;
            had.HumanPlus = g.HumanPlus;
            had.BuildingPlus = g.BuildingPlus;
            had.ResetPlusVal = g.ResetPlusVal;
            if (cost > 0)
            {
                info.ItemS.Quant[item] = (byte)Math.Max(info.ItemS.Quant[item] - cost, 0);
            }
            return new object[] { had, item, cost };
        case "016_002_005":
            ushort at = (ushort)a[0];
            RDBGeneralSpace s = at > 0 && at < bag.Length ? bag[at] : null;
            if (s == null || s.GeneralID == 0 || s.TotalPlus == 0)
            {
                return null;
            }
            s.ResetPlusVal = (byte)Math.Min(s.ResetPlusVal + s.TotalPlus, byte.MaxValue);
            s.HpPlus = s.HumanPlus = s.BuildingPlus = 0;
            me.Info.Gold = Math.Max(me.Info.Gold - (int)a[1], 0);
            return new object[] { s, a[1] };
        case "045_001":
            SaleResourceData[] sales;
            return new object[] { this.Data.Sales.TryGetValue((byte)a[0], out sales) ? sales : new SaleResourceData[0] };
        case "255_001":
            RDBRoleSave save = (RDBRoleSave)a[0];
            me.Info = Copy<RNet_MainInfo>(save);
            me.Name = string.IsNullOrEmpty(save.AccInfo.GameName) ? me.Name : save.AccInfo.GameName;
            return new object[0];
        }
        return null;
    }

    // Upgrades in the record whose end time has passed: the building goes up a level, the slot is freed.
    private object[] Upgrade(GamePlayer me, RNet_BuildLvUp_Comp[] asked)
    {
        RDBBuild_LvUp[] slots = me.Info.Map.LvUpInfoS.Slots;
        RDBBuild[] builds = me.Info.Map.BuildS;
        List<RNet_BuildLvUp_Comp> done = new List<RNet_BuildLvUp_Comp>();
        List<byte> lv = new List<byte>();
        foreach (RNet_BuildLvUp_Comp c in asked)
        {
            int k = Array.FindIndex(slots, s => s.Serial != 0 && s.Serial == c.Serial);
            if (k < 0 || slots[k].EndTime > this.Now || slots[k].Index < 0 || slots[k].Index >= builds.Length)
            {
                continue;
            }
            RDBBuild b = builds[slots[k].Index];
            b.LV++;
            done.Add(new RNet_BuildLvUp_Comp { Serial = c.Serial, Index = slots[k].Index });
            lv.Add(b.LV);
            slots[k] = default(RDBBuild_LvUp);
        }
        return new object[] { done.ToArray(), lv.ToArray() };
    }

    private object[] Reward(GamePlayer me, string code)
    {
        RNet_SimpleReward r;
        if (!this.Data.Rewards.TryGetValue(code, out r))
        {
            return new object[0];
        }
        int n = Math.Min(r.ItemID == null ? 0 : r.ItemID.Length, r.ItemNum == null ? 0 : r.ItemNum.Length);
        r.ItemID = (r.ItemID ?? new ushort[0]).Take(n).ToArray();
        r.ItemNum = (r.ItemNum ?? new byte[0]).Take(n).ToArray();
        me.Info.Food += r.Food;
        me.Info.Stone += r.Stone;
        me.Info.Gold += r.Gold;
        byte[] quant = me.Info.ItemS.Quant;
        for (int i = 0; i < n; i++)
        {
            if (r.ItemID[i] < quant.Length)
            {
                quant[r.ItemID[i]] = (byte)Math.Min(quant[r.ItemID[i]] + r.ItemNum[i], byte.MaxValue);
            }
        }
        return new object[] { r };
    }

    private RNet_Rank Rank(GamePlayer p, int rank, int points)
    {
        RDBBuild nest = p.Info.Map.BuildS.FirstOrDefault(b => b != null && b.ID == 103);
        return new RNet_Rank { UserID = p.UserID, GameName = p.Name, PointS = points, Rank = rank, Lv = p.Info.Lv, DragonLv = nest == null ? (ushort)1 : nest.LV, NPC_ID = p.Info.Local_Npc_ICON_ID };
    }

    private RNet_Account Account(GamePlayer p)
    {
        return new RNet_Account { FBID = p.KakaoID, GameName = p.Name, FBName = p.KakaoName };
    }

    private RNet_GuildInfo GuildOf(GamePlayer p)
    {
        return new RNet_GuildInfo { Base = p.Guild };
    }

    // A deep copy through JSON; fields of the same name carry over (a save becomes a main info).
    private static T Copy<T>(object o)
    {
        return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(o, o.GetType(), Options), Options);
    }

    private static object Copy(object o)
    {
        return o == null ? null : JsonSerializer.Deserialize(JsonSerializer.Serialize(o, o.GetType(), Options), o.GetType(), Options);
    }

    // What a record's file leaves out comes from the defaults d: missing parts, and the rest of short arrays.
    private static void Fill(object o, object d)
    {
        foreach (FieldInfo f in o.GetType().GetFields())
        {
            object v = f.GetValue(o), dv = f.GetValue(d);
            Array a = v as Array, da = dv as Array;
            if (v == null)
            {
                f.SetValue(o, dv);
            }
            else if (a != null && da != null && a.Length < da.Length)
            {
                Array.Copy(a, da, a.Length);
                f.SetValue(o, da);
            }
            else if (a == null && dv != null && !f.FieldType.IsValueType && !(v is IEnumerable))
            {
                Fill(v, dv);
            }
        }
    }

    // Byte arrays as lists of numbers in the file (base64 is read too).
    private class Bytes : JsonConverter<byte[]>
    {
        public override byte[] Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o)
        {
            if (r.TokenType == JsonTokenType.String)
            {
                return r.GetBytesFromBase64();
            }
            List<byte> l = new List<byte>();
            while (r.Read() && r.TokenType != JsonTokenType.EndArray)
            {
                l.Add(r.GetByte());
            }
            return l.ToArray();
        }

        public override void Write(Utf8JsonWriter w, byte[] v, JsonSerializerOptions o)
        {
            w.WriteBase64StringValue(v);
        }
    }
}
