/*
 * Holds the city save: its buildings with levels and last collection times, the upgrade queue and
 * the buff slots. Times are kept as Delphi-style doubles and exposed as DateTime through
 * JSON-ignored properties, so only the double is serialized. Clone rebuilds each building and
 * copies both slot arrays, so edits to a copy leave the original alone.
 */
using System;
using System.Text.Json.Serialization;

public class RDBMap
{
    public RDBBuild[] BuildS = new RDBBuild[0];
    public RDBBuild_LvUpS LvUpInfoS = new RDBBuild_LvUpS();
    public RDBBuild_BuffS BuffInfoS = new RDBBuild_BuffS();

    public RDBMap Clone()
    {
        RDBMap copy = (RDBMap)this.MemberwiseClone();
        // Null entries stay null, and every other building is rebuilt field by field.
        copy.BuildS = Array.ConvertAll(this.BuildS, b => b == null ? null : new RDBBuild { ID = b.ID, LV = b.LV, HP_Plus = b.HP_Plus, _GetResTime = b._GetResTime });
        // The slots are structs, so cloning the array copies their values.
        copy.LvUpInfoS = new RDBBuild_LvUpS { Slots = (RDBBuild_LvUp[])this.LvUpInfoS.Slots.Clone() };
        copy.BuffInfoS = new RDBBuild_BuffS { Slots = (RDBBuild_Buff[])this.BuffInfoS.Slots.Clone() };
        return copy;
    }
}

public class RDBBuild
{
    public ushort ID;
    public byte LV;
    public byte HP_Plus;
    // Last collection time in Delphi form (days since 1899-12-30); 0 = nothing to collect.
    public double _GetResTime;

    /// <summary>
    /// Only the double field is written to JSON. Reads and writes convert through EngineTools.
    /// </summary>
    [JsonIgnore]
    public DateTime GetResTime
    {
        get { return EngineTools.DelphiToCSharpTime(this._GetResTime); }
        set { this._GetResTime = EngineTools.CSharpToDelphiTime(value); }
    }
}

// The upgrade queue; a slot with Serial 0 is free.
public class RDBBuild_LvUpS
{
    public RDBBuild_LvUp[] Slots = new RDBBuild_LvUp[5];

    public int Length
    {
        get { return this.Slots.Length; }
    }

    /// <summary>
    /// The getter returns a copy of the struct, so any change to a slot has to be made through
    /// Slots directly.
    /// </summary>
    public RDBBuild_LvUp this[int i]
    {
        get { return this.Slots[i]; }
    }
}

public struct RDBBuild_LvUp
{
    public int Serial;
    public int Index;
    public double _EndTime;

    [JsonIgnore]
    public DateTime EndTime
    {
        get { return EngineTools.DelphiToCSharpTime(this._EndTime); }
        set { this._EndTime = EngineTools.CSharpToDelphiTime(value); }
    }
}

// The building buff slots; a slot with Serial 0 is free.
public class RDBBuild_BuffS
{
    public RDBBuild_Buff[] Slots = new RDBBuild_Buff[5];

    public int Length
    {
        get { return this.Slots.Length; }
    }

    public RDBBuild_Buff this[int i]
    {
        get { return this.Slots[i]; }
    }
}

public struct RDBBuild_Buff
{
    public int Serial;
}
