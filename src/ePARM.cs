// Rows of the parameter table named in code.
public enum ePARM
{
    EXPOWERUP = 38,
    ASKUPWORDITMECOUNT = 82,
    KAKUSE_PALSPER = 83,
}
