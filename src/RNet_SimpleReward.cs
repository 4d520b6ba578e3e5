/// <summary>
/// Item IDs and counts in two arrays, plus food, stone and gold.
/// </summary>
public struct RNet_SimpleReward
{
    public ushort[] ItemID;
    public byte[] ItemNum;
    public int Food, Stone, Gold;
}
