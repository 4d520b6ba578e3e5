/*
 * Patrols a sprite across its nest building at one unit per step. On each arrival it turns to the
 * nest's other side. Its sprite follows the nest's level.
 */
using UnityEngine;

// The dragon over its nest (building 103); it flies to and fro across the nest.
public class DragonUnit : BattleUnit
{
    public BuildEditUnit Nest;
    public byte Lv;

    public DragonUnit(int unitID, BuildEditUnit nest)
    {
        this.UnitID = unitID;
        this.Nest = nest;
        this.MoveSpeed = 1f;
        this._UIUnit.gameObject.name = "Dragon";
        this.Position = nest.Position + new Vector3(0f, GlobalFunction.BLOCK_SIZE, 0f);
        this.MoveTarget = this.Position;
        this.DragonBuildLvUp();
    }

    public void DragonBuildLvUp()
    {
        this.Lv = this.Nest.Data.Lv;
        this._UIUnit.spriteName = "Dragon_" + this.Lv;
    }

    public override void AI_Move()
    {
        if (this.Position == this.MoveTarget)
        {
            // For BuildSize 3: half = 3*32/2 = 48, giving nest x±48; size 0 counts as 1. It starts
            // at the nest's x, which is not less than it, so the first flight goes left.
            float half = Mathf.Max(1, (int)this.Nest.TableData.BuildSize) * GlobalFunction.BLOCK_SIZE / 2f;
            float x = this.Position.x < this.Nest.Position.x ? this.Nest.Position.x + half : this.Nest.Position.x - half;
            this.MoveTarget = new Vector3(x, this.Position.y, this.Position.z);
        }
        base.AI_Move();
    }
}
