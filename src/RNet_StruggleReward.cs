/// <summary>
/// A treasure list plus amounts of food, stone and money.
/// </summary>
public struct RNet_StruggleReward
{
    public RNet_Reward_Treasure[] TreasureS;
    public int Food, Stone, Money;
}
