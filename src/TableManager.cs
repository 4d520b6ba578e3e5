/*
 * Loads fourteen CSV tables when an instance is made and answers lookups by key. Each Table turns
 * a file into rows through a Row that reads cells by header name, so absent or unparsable cells
 * become empty text or 0. A key with no row gets the table's empty row. The achievement part keeps
 * state across calls: RefreshAwardDataIndex checks the achievement table against values in the
 * current save, and GameReStart clears that state, so the next refresh again only notes what is
 * already reached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

// The game's data tables, read from data/tables/<Table>.csv (first line: column names). A row not
// found comes back empty: ID 0, texts empty.
public class TableManager : IGameReStart
{
    private static TableManager s_Instance;

    private readonly Table<RParm> _Parm;
    private readonly Table<MailData> _Mail;
    private readonly Table<EffectData> _Effect;
    private readonly Table<GuildSkillData> _GuildSkill;
    private readonly Table<HeroData> _Hero;
    private readonly Table<ItemData> _Item;
    private readonly Table<GeneralData> _General;
    private readonly Table<NpcData> _Npc;
    private readonly Table<LevelData> _Level;
    private readonly Table<LightData> _Light;
    private readonly Table<PlayerLvData> _PlayerLv;
    private readonly Table<AchieveData> _Achieve;
    private readonly Table<BuildTableData> _Build;
    private readonly Table<BuildData> _BuildLv;

    // Achievements reached so far, and those reached at the latest refresh that reached any.
    private readonly HashSet<int> _ReachedAchieve = new HashSet<int>();
    /// <summary>
    /// Each refresh that reaches something replaces this set instead of clearing it, and it stays
    /// as that last set until a later such refresh or GameReStart.
    /// </summary>
    private Dictionary<int, AchieveData> _NewAchieve = new Dictionary<int, AchieveData>();
    /// <summary>
    /// Stays false until the first refresh finishes, so that refresh fills _ReachedAchieve with
    /// what the save already meets and announces none of it.
    /// </summary>
    private bool _AwardIndexSet;

    public static TableManager Instance
    {
        get { return s_Instance ?? (s_Instance = new TableManager()); }
    }

    public TableManager()
    {
        // Parm keys on an int ID, while the other tables read their keys through U or B, which
        // keep only the low 16 or 8 bits, so a cell of 70000 in a ushort key column becomes 4464.
        this._Parm = new Table<RParm>("Parm", r => new RParm { ID = r.I("ID"), N1 = r.I("N1"), N2 = r.I("N2"), N3 = r.I("N3"), N4 = r.I("N4") }, d => d.ID);
        this._Mail = new Table<MailData>("Mail", r => new MailData { ID = r.U("ID"), message = r.S("message") }, d => d.ID);
        this._Effect = new Table<EffectData>("Effect", r => new EffectData { ID = r.U("ID"), explain = r.U("explain") }, d => d.ID);
        this._GuildSkill = new Table<GuildSkillData>("GuildSkill", r => new GuildSkillData { ID = r.U("ID"), PicName = r.S("PicName"), SkillName = r.S("SkillName"), SkillID = r.U("SkillID") }, d => d.ID);
        this._Hero = new Table<HeroData>("Hero", r => new HeroData { ID = r.U("ID"), HeroName = r.S("HeroName"), PicName = r.S("PicName"), AtkSkillID = r.U("AtkSkillID") }, d => d.ID);
        this._Item = new Table<ItemData>("Item", r => new ItemData { ID = r.U("ID"), Name = r.S("Name"), IconName = r.S("IconName"), Species = r.B("Species"), Parm1 = r.U("Parm1"), Parm2 = r.U("Parm2"), Parm3 = r.U("Parm3") }, d => d.ID);
        this._General = new Table<GeneralData>("General", r => new GeneralData
        {
            ID = r.U("ID"), Name = r.S("Name"), PicName = r.S("PicName"), NameIcon = r.S("NameIcon"), GeneralClass = r.B("GeneralClass"), NpcID = r.B("NpcID"),
            Hp = r.I("Hp"), Ud = r.I("Ud"), Bd = r.I("Bd"), HpUp = r.I("HpUp"), UdUp = r.I("UdUp"), BdUp = r.I("BdUp")
        }, d => d.ID);
        this._Npc = new Table<NpcData>("Npc", r => new NpcData { ID = r.B("ID"), ArmyType = r.B("ArmyType"), PicName = r.S("PicName") }, d => d.ID);
        this._Level = new Table<LevelData>("Level", r => new LevelData
        {
            Lv = r.B("Lv"), foutput = r.I("foutput"), soutput = r.I("soutput"), foodcap = r.I("foodcap"), stonecap = r.I("stonecap"), foodmax = r.I("foodmax"), stonemax = r.I("stonemax")
        }, d => d.Lv);
        this._Light = new Table<LightData>("Light", r => new LightData
        {
            ID = r.U("ID"), Kind = r.B("Kind"), PicName = r.S("PicName"), LightNumber = r.B("LightNumber"), FrameTime = r.B("FrameTime"), Locus = r.B("Locus")
        }, d => d.ID);
        this._PlayerLv = new Table<PlayerLvData>("PlayerLv", r => new PlayerLvData { Lv = r.U("Lv"), NeedExp = r.I("NeedExp") }, d => d.Lv);
        this._Achieve = new Table<AchieveData>("Achieve", r => new AchieveData { ID = r.I("ID"), Kind = r.B("Kind"), Value = r.I("Value"), Name = r.S("Name") }, d => d.ID);
        this._Build = new Table<BuildTableData>("Build", r => new BuildTableData { ID = r.U("ID"), SubObjKind = r.U("SubObjKind"), ArmyType = r.U("ArmyType"), BuildSize = r.B("BuildSize") }, d => d.ID);
        // BuildLv rows are keyed by ID and level together through BuildKey, so one building ID can
        // have a row for each level.
        this._BuildLv = new Table<BuildData>("BuildLv", r => new BuildData { ID = r.U("ID"), Lv = r.B("Lv"), Minute = r.I("Minute") }, d => BuildKey(d.ID, d.Lv));
    }

    public void GameReStart()
    {
        // Forgets every reached achievement and resets the flag, so the next refresh again just
        // records what the save meets, as on first start.
        this._ReachedAchieve.Clear();
        this._NewAchieve = new Dictionary<int, AchieveData>();
        this._AwardIndexSet = false;
    }

    /// <summary>
    /// Lookups never return null, because a missing key yields the table's one empty object, the
    /// same instance for every miss.
    /// </summary>
    public RParm GetParm(int id) { return this._Parm.Get(id); }
    public MailData GetMailData(ushort id) { return this._Mail.Get(id); }
    public EffectData GetEffectData(ushort id) { return this._Effect.Get(id); }
    public GuildSkillData GetGuildSkillData(ushort id) { return this._GuildSkill.Get(id); }
    public HeroData GetHeroData(ushort id) { return this._Hero.Get(id); }
    public ItemData GetItemData(ushort id) { return this._Item.Get(id); }
    public GeneralData GetGeneralData(ushort id) { return this._General.Get(id); }
    public NpcData GetDataInfo(byte npcID) { return this._Npc.Get(npcID); }
    public LevelData GetLevelData(byte lv) { return this._Level.Get(lv); }
    public LightData GetLightData(ushort id) { return this._Light.Get(id); }
    public PlayerLvData GetPlayerLvData(ushort lv) { return this._PlayerLv.Get(lv); }
    public BuildTableData GetBuildTableData(ushort id) { return this._Build.Get(id); }
    public BuildData GetBuildData(ushort id, byte lv) { return this._BuildLv.Get(BuildKey(id, lv)); }

    private static int BuildKey(ushort id, byte lv)
    {
        // The level fills the low 8 bits and the ID the 16 above, so no two pairs collide: ID 5 at
        // level 3 gives 5 × 256 + 3 = 1283.
        return id << 8 | lv;
    }

    // Marks the achievements the save now reaches. The first refresh only notes those already
    // reached; a later one that reaches any makes them the new achievements, for the city to show.
    public void RefreshAwardDataIndex()
    {
        Dictionary<int, AchieveData> reached = new Dictionary<int, AchieveData>();
        foreach (AchieveData data in this._Achieve.Rows.Values)
        {
            // An achievement already in _ReachedAchieve is skipped, so each one is reported at
            // most once per game start. Unknown kinds score 0, so they count as reached only when
            // Value is 0 or less.
            if (!this._ReachedAchieve.Contains(data.ID) && AchieveValue(data.Kind) >= data.Value)
            {
                this._ReachedAchieve.Add(data.ID);
                reached.Add(data.ID, data);
            }
        }
        // A later refresh that reaches nothing keeps the previous new set, and this method only
        // ever sets the city flag to true.
        if (this._AwardIndexSet && reached.Count > 0)
        {
            this._NewAchieve = reached;
            MainSceneManager.SetNewAchieveOpen(true);
        }
        this._AwardIndexSet = true;
    }

    public Dictionary<int, AchieveData> GetNewAchieveData()
    {
        // Hands out a copy, so a caller that edits or clears it leaves the stored set unchanged.
        return new Dictionary<int, AchieveData>(this._NewAchieve);
    }

    private static int AchieveValue(byte kind)
    {
        PlayerData save = Main.SaveData;
        switch (kind)
        {
        case 1:
            return save.Lv;
        case 2:
            return save.CastleLv;
        case 3:
            return save.DrogenLv;
        case 4:
            return save.Points;
        }
        return 0;
    }

    private class Table<T>
    {
        /// <summary>
        /// Keyed by the key function's result, so a later row with the same key overwrites an
        /// earlier one.
        /// </summary>
        public readonly Dictionary<int, T> Rows = new Dictionary<int, T>();
        private readonly T _Empty;

        public Table(string name, Func<Row, T> make, Func<T, int> key)
        {
            // Built from a row with no columns before the file is checked, so even a missing or
            // empty table has an empty result, with 0 for numbers and empty text.
            this._Empty = make(Row.Blank);
            string path = Path.Combine(AppContext.BaseDirectory, "data", "tables", name + ".csv");
            if (!File.Exists(path))
            {
                Debug.LogWarning("Table missing: " + path);
                return;
            }
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            if (lines.Length == 0)
            {
                return;
            }
            Dictionary<string, int> cols = new Dictionary<string, int>();
            List<string> head = Split(lines[0]);
            for (int i = 0; i < head.Count; i++)
            {
                // Header names are trimmed and mapped to their cell index, and if a name repeats,
                // the later column wins.
                cols[head[i].Trim()] = i;
            }
            for (int i = 1; i < lines.Length; i++)
            {
                // Lines that hold only whitespace are skipped, and any other line becomes a row,
                // even one with fewer cells than the header.
                if (lines[i].Trim().Length == 0)
                {
                    continue;
                }
                T row = make(new Row(cols, Split(lines[i])));
                this.Rows[key(row)] = row;
            }
        }

        public T Get(int id)
        {
            T row;
            return this.Rows.TryGetValue(id, out row) ? row : this._Empty;
        }

        // Comma-separated cells; a cell in double quotes may hold commas and "" for a quote.
        private static List<string> Split(string line)
        {
            List<string> cells = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            // Walks the line once with a quoted flag: inside quotes, commas are kept and a doubled
            // quote adds one quote, so a,"b,""c""",d gives the cells a, b,"c" and d.
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c != '"')
                    {
                        cell.Append(c);
                    }
                    else if (i + 1 < line.Length && line[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    // A quote outside quotes only switches the state and is not kept, so x"y"z
                    // reads as xyz.
                    quoted = true;
                }
                else if (c == ',')
                {
                    cells.Add(cell.ToString());
                    cell.Clear();
                }
                else
                {
                    cell.Append(c);
                }
            }
            // The last cell is always added, so n commas give n + 1 cells and a trailing comma
            // gives a final empty cell. An unclosed quote puts the rest of the line into one cell.
            cells.Add(cell.ToString());
            return cells;
        }
    }

    private class Row
    {
        public static readonly Row Blank = new Row(new Dictionary<string, int>(), new List<string>());
        private readonly Dictionary<string, int> _Cols;
        private readonly List<string> _Cells;

        public Row(Dictionary<string, int> cols, List<string> cells)
        {
            this._Cols = cols;
            this._Cells = cells;
        }

        public string S(string col)
        {
            int i;
            // A column missing from the header, or one beyond the row's last cell, reads as empty
            // text.
            return this._Cols.TryGetValue(col, out i) && i < this._Cells.Count ? this._Cells[i] : string.Empty;
        }

        public int I(string col)
        {
            int v;
            // Surrounding spaces are trimmed before parsing, and text that is not an int, such as
            // 1.5, gives 0.
            return int.TryParse(this.S(col).Trim(), out v) ? v : 0;
        }

        /// <summary>
        /// In the default unchecked context the casts keep only the low bits: -1 becomes 65535 as a
        /// ushort and 255 as a byte, and 300 becomes 44 as a byte.
        /// </summary>
        public ushort U(string col) { return (ushort)this.I(col); }
        public byte B(string col) { return (byte)this.I(col); }
    }
}
