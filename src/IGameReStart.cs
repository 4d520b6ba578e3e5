/// <summary>
/// Implemented by singletons that Main.GameReStart resets before signing in again.
/// </summary>
public interface IGameReStart
{
    void GameReStart();
}
