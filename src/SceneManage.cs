/*
 * Shows one city at a time as a singleton, and a restart clears it. ShowCity first tears down the
 * old city, then creates a unit per building, marks each unit's blocks in the routing table, adds
 * a dragon for the first nest, derives the road grid from the free cells and marks which buildings
 * can be upgraded. Unit IDs run from 1 in the order units are added, so a zero in the routing
 * table means a free cell. Loaded is set only after all of this is done.
 */
using System.Collections.Generic;
using UnityEngine;

// The city on screen: a unit per building of the shown map, laid on the routing grid.
// Buildings stand in a row from block (1,1), each BuildSize blocks after the last, wrapping to a new
// row at the grid's edge; a unit's Position is the centre of its blocks.
public class SceneManage : IGameReStart
{
    /// <summary>
    /// The table ID of the building that gets a dragon.
    /// </summary>
    private const int DRAGON_NEST = 103;
    private static SceneManage s_Instance;

    /// <summary>
    /// Indexed as [x, y]. ClearCity replaces the whole table instead of clearing it.
    /// </summary>
    public RRoutingNode[,] RoutingTable = new RRoutingNode[BuildMode.GRIDCOUNT, BuildMode.GRIDCOUNT];
    public SceneMap Map = new SceneMap();
    /// <summary>
    /// Holds every unit on screen, buildings and the dragon, keyed by UnitID.
    /// </summary>
    public Dictionary<int, BattleUnit> DefancerList = new Dictionary<int, BattleUnit>();
    public bool Loaded;
    /// <summary>
    /// A visited city never has buildings marked as upgradable.
    /// </summary>
    public bool IsVisit;
    private DragonUnit _Dragon;

    public static SceneManage Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new SceneManage();
            }
            return s_Instance;
        }
    }

    public void GameReStart()
    {
        this.ClearCity();
    }

    public void LoadMainCity()
    {
        this.ShowCity(Main.SaveData.Map, true, false);
    }

    public void ShowVisitCity(RDBMap map, bool viewable)
    {
        this.ShowCity(map, viewable, true);
    }

    public BattleUnit GetBattleUnit(int unitID)
    {
        BattleUnit unit;
        return this.DefancerList.TryGetValue(unitID, out unit) ? unit : null;
    }

    public BattleUnit GetBuildingObject(RBlockPos pos)
    {
        // A position off the grid returns null instead of indexing outside the array.
        if (pos.X < 0 || pos.Y < 0 || pos.X >= BuildMode.GRIDCOUNT || pos.Y >= BuildMode.GRIDCOUNT)
        {
            return null;
        }
        int id = this.RoutingTable[pos.X, pos.Y].BlockBuildID;
        return id == 0 ? null : this.GetBattleUnit(id);
    }

    // A building is found by its table ID.
    public BuildEditUnit GetBuildEditUnitByNpcID(int npcID)
    {
        foreach (BuildEditUnit unit in this.Buildings())
        {
            if (unit.Data.ID == npcID)
            {
                return unit;
            }
        }
        return null;
    }

    public BuildEditUnit GetBuildUnitBySerial(int serial)
    {
        foreach (BuildEditUnit unit in this.Buildings())
        {
            // Serial 0 never matches, so a unit without a serial can't be found this way.
            if (serial != 0 && unit.serial == serial)
            {
                return unit;
            }
        }
        return null;
    }

    public DragonUnit GetDragonUnit()
    {
        return this._Dragon;
    }

    // Marks the home buildings whose next level the player's stone pays for (one per upgrade minute)
    // and that are not upgrading now.
    public void UpdatableBuildCheck()
    {
        foreach (BuildEditUnit unit in this.Buildings())
        {
            // A row with ID 0 means there is no next level, which leaves the building unmarked.
            BuildData next = Main.TableManager.GetBuildData(unit.Data.ID, unit.Data.Lv);
            // Every unit's flag is recomputed on each call, so a building that stops qualifying
            // loses its mark.
            unit.Updatable = !this.IsVisit && next.ID != 0 && Main.SaveData.Stone >= next.Minute && Main.SaveData.Find_BuildLvUpInfoS(unit.serial) < 0;
            unit.UpdateOutWard();
        }
    }

    /// <summary>
    /// A new list is built on each call, keeping only units that are BuildEditUnit.
    /// </summary>
    private List<BuildEditUnit> Buildings()
    {
        List<BuildEditUnit> list = new List<BuildEditUnit>();
        foreach (BattleUnit unit in this.DefancerList.Values)
        {
            if (unit is BuildEditUnit)
            {
                list.Add((BuildEditUnit)unit);
            }
        }
        return list;
    }

    private void ShowCity(RDBMap map, bool viewable, bool isVisit)
    {
        // Clearing first destroys the old units and empties the grid and road map before the new
        // city is laid.
        this.ClearCity();
        this.IsVisit = isVisit;
        // Placement starts at block 1, so row 0 and column 0 stay empty.
        int x = 1;
        int y = 1;
        int rowHeight = 0;
        BuildEditUnit nest = null;
        for (int i = 0; map != null && map.BuildS != null && i < map.BuildS.Length; i++)
        {
            RDBBuild build = map.BuildS[i];
            if (build == null || build.ID == 0)
            {
                continue;
            }
            // The size is at least 1, so a table size of 0 still takes one block and moves x on.
            int size = Mathf.Max(1, (int)Main.TableManager.GetBuildTableData(build.ID).BuildSize);
            // A building fits only while x + size stays below GRIDCOUNT, so the last column stays
            // empty too. With sizes 2 and 3 from (1,1), the first takes x 1–2 and the second x
            // 3–5, leaving x at 6 and rowHeight at 3.
            if (x + size >= BuildMode.GRIDCOUNT)
            {
                x = 1;
                // The next row starts below the tallest building of the row just ended.
                y += rowHeight;
                rowHeight = 0;
            }
            if (y + size >= BuildMode.GRIDCOUNT)
            {
                Debug.LogWarning("[Scene] no room for building " + build.ID);
                // Once even a fresh row has no room, every remaining building is left unshown.
                break;
            }
            // The new unit's ID is the count plus one, and it is also given its index i in the
            // map's building list.
            BuildEditUnit unit = new BuildEditUnit(this.DefancerList.Count + 1, i, build, new RBlockPos(x, y));
            unit.Viewable = viewable;
            this.DefancerList.Add(unit.UnitID, unit);
            // Every block of the size × size square points to this unit.
            for (int bx = x; bx < x + size; bx++)
            {
                for (int by = y; by < y + size; by++)
                {
                    this.RoutingTable[bx, by].BlockBuildID = (ushort)unit.UnitID;
                }
            }
            // Only the first nest gets a dragon.
            if (build.ID == DRAGON_NEST && nest == null)
            {
                nest = unit;
            }
            x += size;
            rowHeight = Mathf.Max(rowHeight, size);
        }
        if (nest != null)
        {
            // The dragon is added after all buildings, so its ID comes after theirs and it takes
            // no grid blocks.
            this._Dragon = new DragonUnit(this.DefancerList.Count + 1, nest);
            this.DefancerList.Add(this._Dragon.UnitID, this._Dragon);
        }
        for (int i = 0; i < BuildMode.GRIDCOUNT; i++)
        {
            for (int j = 0; j < BuildMode.GRIDCOUNT; j++)
            {
                // A cell is road (1) only where no building stands.
                this.Map.RoadS[i, j] = (byte)(this.RoutingTable[i, j].BlockBuildID == 0 ? 1 : 0);
            }
        }
        // This has to run after IsVisit is set and the units exist, because both feed the check.
        this.UpdatableBuildCheck();
        this.Loaded = true;
    }

    private void ClearCity()
    {
        foreach (BattleUnit unit in this.DefancerList.Values)
        {
            // Each unit is destroyed before the dictionary drops it.
            unit.Destroy();
        }
        this.DefancerList.Clear();
        this.RoutingTable = new RRoutingNode[BuildMode.GRIDCOUNT, BuildMode.GRIDCOUNT];
        this.Map = new SceneMap();
        this._Dragon = null;
        this.Loaded = false;
        this.IsVisit = false;
    }
}
