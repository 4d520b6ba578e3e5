// Hero coin grades (Parm3 of a coin item).
public enum eCOIN_GRADE
{
    COPPER = 1,
    GOLD = 2,
}
