// General grades (General.csv GeneralClass).
public enum GENERAL_GRADE : byte
{
    LEGEND = 4,
}
