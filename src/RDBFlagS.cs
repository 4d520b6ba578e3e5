/*
 * Keeps the save's permanent flags packed as bits, plus the event status records. The static bit
 * helpers are shared by other records that keep bit sets.
 */
using System;

public class RDBFlagS
{
    // Permanent flags: bit (id % 32) of word (id / 32); 2048 flags, grown when a higher one is set.
    public uint[] Infinity = new uint[64];
    // Event status records, looked up by ID.
    public RFlagT_Info[] FlagT = new RFlagT_Info[0];

    public bool GetFlag_Infinity(ushort id)
    {
        return RDBFlagS.GetBit(this.Infinity, id);
    }

    public bool GetFlag_Infinity(EventTree.Event_Flag flag)
    {
        // The enum value is cast to ushort and read as a bit number, just as the ushort overload
        // reads it.
        return RDBFlagS.GetBit(this.Infinity, (ushort)flag);
    }

    public void SetFlag_Infinity(ushort id, bool value)
    {
        RDBFlagS.SetBit(ref this.Infinity, id, value);
    }

    public void SetFlag_Infinity(EventTree.Event_Flag flag, bool value)
    {
        RDBFlagS.SetBit(ref this.Infinity, (ushort)flag, value);
    }

    public RFlagT_Info GetFlagT_Info(int id)
    {
        // Linear search, in which a null array counts as empty.
        for (int i = 0; this.FlagT != null && i < this.FlagT.Length; i++)
        {
            if (this.FlagT[i].ID == id)
            {
                return this.FlagT[i];
            }
        }
        // A missing ID gives a fresh record with status 0, and that record is not stored.
        return new RFlagT_Info { ID = id };
    }

    public RDBFlagS Clone()
    {
        RDBFlagS copy = (RDBFlagS)this.MemberwiseClone();
        // Both arrays hold plain values, so cloning them leaves the copy fully independent of this
        // object.
        copy.Infinity = (uint[])this.Infinity?.Clone();
        copy.FlagT = (RFlagT_Info[])this.FlagT?.Clone();
        return copy;
    }

    internal static bool GetBit(uint[] bits, int id)
    {
        // Word id >> 5, bit id & 31: id 70 reads bit 6 of word 2. Negative IDs and IDs past the
        // array's end read false.
        return id >= 0 && bits != null && (id >> 5) < bits.Length && (bits[id >> 5] & (1u << (id & 31))) != 0;
    }

    internal static void SetBit(ref uint[] bits, int id, bool value)
    {
        if (bits == null || (id >> 5) >= bits.Length)
        {
            // Clearing a bit beyond the array changes nothing, so the array only grows when a bit
            // is set.
            if (!value)
            {
                return;
            }
            // Grows to exactly the word that holds id, and ref lets the caller's field take the
            // new array.
            Array.Resize(ref bits, (id >> 5) + 1);
        }
        if (value)
        {
            bits[id >> 5] |= 1u << (id & 31);
        }
        else
        {
            bits[id >> 5] &= ~(1u << (id & 31));
        }
    }
}

public struct RFlagT_Info
{
    public int ID;
    public int EvntStatus;
}
