using UnityEngine;

// A unit standing in the city; each frame AI_Move walks it toward MoveTarget.
public class BattleUnit : RenderContral
{
    public int UnitID;
    public Vector3 MoveTarget;
    public float MoveSpeed;

    public BattleUnit()
    {
        GameObject root = GameObject.Find("Render RootAlpha");
        if (root != null)
        {
            this._UIUnit.transform.parent = root.transform;
            this._UIUnit.gameObject.layer = root.layer;
        }
    }

    public virtual void AI_Move()
    {
        if (this.MoveSpeed > 0f && this.Position != this.MoveTarget)
        {
            this.Position = Vector3.MoveTowards(this.Position, this.MoveTarget, this.MoveSpeed);
        }
    }
}
