// Per level: output per hour (foutput/soutput) and cap per collection (foodcap/stonecap) of the
// food farm and stone mine at that level, storage (foodmax/stonemax) of the castle at that level.
public struct LevelData
{
    public byte Lv;
    public int foutput, soutput, foodcap, stonecap, foodmax, stonemax;
}
