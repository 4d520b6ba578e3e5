using System;
using System.Collections.Generic;

public class RDBItemS2
{
    // Counts of the time-limited items by item ID, capped at 255.
    public Dictionary<ushort, byte> Quant = new Dictionary<ushort, byte>();

    public void AddItem(ushort id, byte num)
    {
        byte had;
        this.Quant.TryGetValue(id, out had);
        this.Quant[id] = (byte)Math.Min(had + num, byte.MaxValue);
    }
}
