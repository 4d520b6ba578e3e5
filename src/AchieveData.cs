// An achievement: reached when the value of Kind (1 player level, 2 castle level, 3 dragon level,
// 4 points) is at least Value.
public struct AchieveData
{
    public int ID;
    public byte Kind;
    public int Value;
    public string Name;
}
