public class RDBHeroCoinBag
{
    // Coin of hero i at index i (heroes 1 to 10).
    public RDBHeroCoin[] CoinS = new RDBHeroCoin[11];

    public RDBHeroCoinBag()
    {
        for (int i = 0; i < this.CoinS.Length; i++)
        {
            this.CoinS[i] = new RDBHeroCoin { ID = (ushort)i };
        }
    }
}

public class RDBHeroCoin
{
    public ushort ID;
    public byte Lv;

    public HeroData GetHeroData()
    {
        return Main.TableManager.GetHeroData(this.ID);
    }

    // The attack skill's effect: the hero's base skill plus its level minus one.
    public ushort GetAtkSkillID()
    {
        return (ushort)(this.GetHeroData().AtkSkillID + (this.Lv > 0 ? this.Lv - 1 : 0));
    }
}
