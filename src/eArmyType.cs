// Troop kinds of units (Npc.csv ArmyType).
public enum eArmyType : byte
{
    BUILD = 2,
}
