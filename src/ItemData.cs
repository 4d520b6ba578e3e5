// An item. Parm1..3 by Species: troops (8) Parm1 = troop slot; equipment (12) Parm1 = stars,
// Parm2 = grade; debris (13) Parm1 = stars, Parm2 = grade, Parm3 = pieces needed; hero coins
// Parm2 = hero, Parm3 = coin grade; casting items Parm3 = grade; generals (17) Parm2 = general.
public struct ItemData
{
    public ushort ID;
    public string Name;
    public string IconName;
    public byte Species;
    public ushort Parm1, Parm2, Parm3;
}
