using UnityEngine;

// Shared constants.
public static class GLOBALCONST
{
    public const int CONST_ZERO = 0;
    public const int CONST_ONE = 1;
    public const int CONST_MINUS_ONE = -1;
    public const double CONST_ZERO_DOUBLE = 0.0;
    // The highest player level (the last row of PlayerLv.csv).
    public const int MAX_NUMBER_PLAYER_PLAYERLV = 20;
    public static readonly Color GENERAL_GARY_BACKGROUND_COLOR = new Color(0.5f, 0.5f, 0.5f, 1f);
    public const string EQUIPMENT_BG_CENTER = "EQBG_CENTER";
    // Scale of a debris item's background against the equipment's.
    public const float EQI_CENTER_DERIS = 0.8f;
}
