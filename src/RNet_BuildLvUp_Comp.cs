// A finished upgrade reported to the server: queue slot index and building serial.
public struct RNet_BuildLvUp_Comp
{
    public int Index;
    public int Serial;
}
