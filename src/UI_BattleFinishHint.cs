// After a battle: what to do once the hint closes (build barracks, upgrade troops).
public class UI_BattleFinishHint : UIBase
{
    public enum CloseMode
    {
        None,
        BuildBarracks,
        UpgradeTroop
    }

    public CloseMode CurCloseMode;
}
