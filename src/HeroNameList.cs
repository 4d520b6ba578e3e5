// Heroes of the hero coins by ID (Hero.csv).
public enum HeroNameList
{
    None = 0,
    FlameSwordsman = 1,
    GaleArcher = 2,
    FrostMage = 3,
    ThunderWarrior = 4,
    EarthGuard = 5,
    ShadowAssassin = 6,
    HolyPriest = 7,
    Berserker = 8,
    CavalryCaptain = 9,
    DragonKnight = 10,
}
