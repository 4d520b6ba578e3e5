// The beginner flow: a step is pending until its flag is set in the save; once the flow is finished
// (flag FINISH_FLAG) no step is pending.
public class BeginerManager : IGameReStart
{
    public static class TITLE
    {
        public const ushort BATTLE_DETAIL = 30;
        public const ushort NOVICENEWBIE = 31;
    }

    public const ushort FINISH_FLAG = 153;
    private static BeginerManager s_Instance;

    // The step being guided now; 0 when none.
    public ushort CurrentStep;

    public static BeginerManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new BeginerManager();
            }
            return s_Instance;
        }
    }

    public void GameReStart()
    {
        this.CurrentStep = 0;
    }

    public bool IsFinishBeginer()
    {
        return Main.SaveData.FlagS.GetFlag_Infinity(FINISH_FLAG);
    }

    public bool BeginerCheck(ushort id, params object[] args)
    {
        return !this.IsFinishBeginer() && !Main.SaveData.FlagS.GetFlag_Infinity(id);
    }

    public bool BeginerCheck(BeginnerGoalType goal, params object[] args)
    {
        return this.BeginerCheck((ushort)goal, args);
    }

    // Guides step id; with done the step is completed and its flag set.
    public void BeginerDo(ushort id, bool done = false)
    {
        if (!this.BeginerCheck(id))
        {
            return;
        }
        if (done)
        {
            Main.SaveData.FlagS.SetFlag_Infinity(id, true);
            if (this.CurrentStep == id)
            {
                this.CurrentStep = 0;
            }
            return;
        }
        this.CurrentStep = id;
    }

    // On entering the city the guide light stays only on a step still pending.
    public void MainSceneCheck()
    {
        if (this.CurrentStep != 0 && !this.BeginerCheck(this.CurrentStep))
        {
            this.CurrentStep = 0;
        }
    }

    public bool CheckBeginnerLightExist()
    {
        return this.CurrentStep != 0 && !this.IsFinishBeginer();
    }
}
