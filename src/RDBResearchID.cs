// Research results waiting in the mail: item entry and amount, slot by slot.
public class RDBResearchID
{
    public ushort[] ID = new ushort[0];
    public ushort[] Num = new ushort[0];
}
