// Permanent flags that unlock features.
public static class ReadPermitTable
{
    // Building upgrades are open to the player.
    public const ushort BUILDINGUPGRADER = 160;
}
