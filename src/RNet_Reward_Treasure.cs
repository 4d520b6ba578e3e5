/// <summary>
/// One treasure in a reward: chest kind, kind, amount and ID.
/// </summary>
public struct RNet_Reward_Treasure
{
    public byte ChestKind;
    public byte Kind;
    public int Num;
    public ushort ID;
}
