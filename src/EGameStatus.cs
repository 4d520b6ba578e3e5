/// <summary>
/// Battle exits return to Main unless in ReStartGame; the beginner lock passes touches only in
/// Main.
/// </summary>
public enum EGameStatus
{
    Main,
    VisitCity,
    ReStartGame,
}
