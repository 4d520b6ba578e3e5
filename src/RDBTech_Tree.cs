public class RDBTech_Tree
{
    // Opened techs: one bit per tech ID, as in RDBFlagS.
    public uint[] Open = new uint[8];

    public bool Opened(int id)
    {
        return RDBFlagS.GetBit(this.Open, id);
    }

    public RDBTech_Tree Clone()
    {
        RDBTech_Tree copy = (RDBTech_Tree)this.MemberwiseClone();
        copy.Open = (uint[])this.Open?.Clone();
        return copy;
    }
}
