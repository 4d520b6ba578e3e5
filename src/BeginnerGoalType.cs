// Goals of the beginner guide checked by the game.
public enum BeginnerGoalType
{
    BTN1A = 1,
    BH2 = 2,
}
