// Kinds of a reward treasure (RNet_Reward_Treasure.Kind).
public enum eTreasure : byte
{
    Item = 1,
    Dia = 3,
    Point = 4,
    Medal = 7,
    Coin = 9,
    General = 17,
}
