public class RDBItemS
{
    // Item counts by item ID (IDs below 1024), each capped at 255.
    public byte[] Quant = new byte[1024];

    public RDBItemS Clone()
    {
        RDBItemS copy = (RDBItemS)this.MemberwiseClone();
        copy.Quant = (byte[])this.Quant?.Clone();
        return copy;
    }
}
