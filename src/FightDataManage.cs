// The state of the battle being fought or watched, and leaving it.
public class FightDataManage : IGameReStart
{
    public enum Kind
    {
        View,
        Replay,
        PVP,
        Alliance,
        Challenge,
        GuildStroyBattle,
        Education,
    }

    private static FightDataManage s_Instance;

    public Kind BattleKind;
    public int MissionID;
    public byte DefIsboss;
    public int[] SendTotalTroopS = new int[0];
    public int MagicBottleUseNum;
    public int UseGeneralNum;
    public int SendTroopNumber;
    public int AliveTroopNumber;
    public int ShowingTreasure;
    public int ColdDown;
    public int ViewTime;
    public int BattleTime;
    public bool Colding;
    public bool IsDontContSeries;
    public bool showMailBox;
    public bool showChallenge;
    public bool showExplore;
    public bool showRank;
    public bool showEducation;
    public byte ChallengeFrom;
    public bool InBattle;
    public bool Finished;

    public static FightDataManage Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new FightDataManage();
            }
            return s_Instance;
        }
    }

    public int GetMissionID()
    {
        return this.MissionID;
    }

    public void GameReStart()
    {
        s_Instance = new FightDataManage();
    }

    // Leaves a battle without scoring it.
    public void ExitPvpBattle()
    {
        this.LeaveBattle(false);
    }

    // Ends a watched battle or a replay; there is nothing to score.
    public void EndBattle()
    {
        this.LeaveBattle(false);
    }

    // Ends the battle with its result; a win counts toward the player's wins.
    public void FinishBattle(bool isWin)
    {
        if (isWin)
        {
            Main.SaveData.BattleWinCount++;
        }
        this.LeaveBattle(true);
    }

    // Closes the battle HUD and goes back to the city.
    private void LeaveBattle(bool finished)
    {
        this.Finished = finished;
        this.InBattle = false;
        this.Colding = false;
        this.BattleTime = 0;
        this.ViewTime = 0;
        this.ShowingTreasure = 0;
        Main.UIManager.CloseGameUI(UIManager.InterfaceType.BATTLETIME.UIIndex);
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            return;
        }
        Main.GameStatus = EGameStatus.Main;
        Main.MainSceneManager.MainMode();
    }
}
