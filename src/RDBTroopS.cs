using System;

public class RDBTroopS
{
    // Troop counts by troop ID (troop item IDs minus 500).
    public byte[] Quant = new byte[100];
    public int Max_TroopAttack;

    public void AddTroopQuant(int troopID, byte num)
    {
        // The sum is taken as int before the cap, so 250 plus 10 gives 255 rather than wrapping.
        this.Quant[troopID] = (byte)Math.Min(this.Quant[troopID] + num, byte.MaxValue);
    }

    public RDBTroopS Clone()
    {
        RDBTroopS copy = (RDBTroopS)this.MemberwiseClone();
        copy.Quant = (byte[])this.Quant?.Clone();
        return copy;
    }
}
