// Building costs from the tables: a level costs one gold per minute of its upgrade (as UI_LvupDetail prices it).
public class BuildingManager
{
    private static BuildingManager s_Instance;

    public static BuildingManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new BuildingManager();
            }
            return s_Instance;
        }
    }

    // The cheapest next-level cost among the player's buildings; 0 when none can go up a level.
    public int Get_LowCostForBuild()
    {
        int low = 0;
        RDBMap map = Main.SaveData.Map;
        for (int i = 0; map != null && map.BuildS != null && i < map.BuildS.Length; i++)
        {
            RDBBuild build = map.BuildS[i];
            BuildData next = build == null ? default(BuildData) : Main.TableManager.GetBuildData(build.ID, build.LV);
            if (next.ID != 0 && (low == 0 || next.Minute < low))
            {
                low = next.Minute;
            }
        }
        return low;
    }
}
