/*
 * Mission progress: a pass bit and a star rank byte for each mission ID. Each array grows on
 * demand when a higher ID is written.
 */
using System;

public class RDBMission
{
    // Passed missions: one bit per mission ID, as in RDBFlagS.
    public uint[] Passed = new uint[16];
    // Stars earned by mission ID.
    public byte[] Star = new byte[512];

    public bool Pass(int id)
    {
        return RDBFlagS.GetBit(this.Passed, id);
    }

    public byte Rank(int id)
    {
        // Negative IDs, IDs out of range and a null array all read 0 stars.
        return id >= 0 && this.Star != null && id < this.Star.Length ? this.Star[id] : (byte)0;
    }

    public void SetPass(int id, bool value = true)
    {
        RDBFlagS.SetBit(ref this.Passed, id, value);
    }

    public void SetStar(int id, byte rank)
    {
        if (this.Star == null || id >= this.Star.Length)
        {
            // Grows to id + 1 bytes: a star for mission 600 makes the array 601 long.
            Array.Resize(ref this.Star, id + 1);
        }
        this.Star[id] = rank;
    }

    public RDBMission Clone()
    {
        RDBMission copy = (RDBMission)this.MemberwiseClone();
        // Both arrays hold values, so the copy is independent.
        copy.Passed = (uint[])this.Passed?.Clone();
        copy.Star = (byte[])this.Star?.Clone();
        return copy;
    }
}
