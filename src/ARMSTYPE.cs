// ArmyType of the resource buildings (Build.csv).
public enum ARMSTYPE : ushort
{
    ResourceBuildFood = 1,
    ResourceBuildStone = 2,
}
