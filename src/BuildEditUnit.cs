using UnityEngine;

// A building of the city, covering BuildSize x BuildSize blocks from its block.
public class BuildEditUnit : BattleUnit
{
    public bool Viewable = true;
    public BuildTableData TableData;
    public BuildData Data;
    public int serial;
    public int ServerIndex;
    public double GetResTime;
    public bool Can_Collect;
    public bool Updatable;
    public TalkObject TalkObject;
    private bool _HightLight;

    // serverIndex: the building's index in the map's BuildS; its serial is that index + 1.
    public BuildEditUnit(int unitID, int serverIndex, RDBBuild build, RBlockPos block)
    {
        this.UnitID = unitID;
        this.ServerIndex = serverIndex;
        this.serial = serverIndex + 1;
        this.TableData = Main.TableManager.GetBuildTableData(build.ID);
        this.Data.ID = build.ID;
        this._UIUnit.gameObject.name = "Build_" + build.ID;
        float half = this.Size * GlobalFunction.BLOCK_SIZE / 2f;
        this.Position = new Vector3(block.X * GlobalFunction.BLOCK_SIZE + half, block.Y * GlobalFunction.BLOCK_SIZE + half, 0f);
        this.MoveTarget = this.Position;
        this.TalkObject = new TalkObject(this._UIUnit.transform);
        this.GetResTime = build._GetResTime;
        this.UpdateBattleData(build.LV, build.HP_Plus);
    }

    public int Size
    {
        get { return Mathf.Max(1, (int)this.TableData.BuildSize); }
    }

    public bool isHightLight
    {
        get { return this._HightLight; }
        set
        {
            this._HightLight = value;
            if (this._UIUnit != null)
            {
                this._UIUnit.color = value ? Color.yellow : Color.white;
            }
        }
    }

    public bool IsResourceBuild
    {
        get { return this.TableData.ArmyType == (ushort)ARMSTYPE.ResourceBuildFood || this.TableData.ArmyType == (ushort)ARMSTYPE.ResourceBuildStone; }
    }

    public void UpdateBattleData(byte lv, byte hpPlus)
    {
        ushort id = this.Data.ID;
        this.Data = Main.TableManager.GetBuildData(id, lv);
        this.Data.ID = id;
        this.Data.Lv = lv;
        this.UpdateOutWard();
    }

    // A resource building can be collected once it has stood 5 minutes since its last collection;
    // the sprite shows its level, a harvest mark and an upgrade mark.
    public void UpdateOutWard()
    {
        if (!this.IsResourceBuild || this.GetResTime == 0)
        {
            this.Can_Collect = false;
        }
        else if (!this.Can_Collect)
        {
            this.Can_Collect = GlobalFunction.DateTimeToTimeGapSecond(EngineTools.DelphiToCSharpTime(this.GetResTime), GlobalFunction.ServerDateTime) >= 5 * GlobalFunction.ONEMIN;
        }
        if (this._UIUnit != null)
        {
            this._UIUnit.spriteName = string.Format("Build_{0}_{1}{2}{3}", this.Data.ID, this.Data.Lv, this.Can_Collect ? "_Res" : "", this.Updatable ? "_Up" : "");
        }
    }
}
