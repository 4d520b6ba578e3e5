/// <summary>
/// Which treasure source a message box is for: none, gacha or explore.
/// </summary>
public enum MsgBox_TreasureTypes
{
    None,
    Gacha,
    Explore
}
