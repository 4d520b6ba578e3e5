// A building at a level: Minute is the time to upgrade it from this level.
public struct BuildData
{
    public ushort ID;
    public byte Lv;
    public int Minute;
}
