/// <summary>
/// The mail record. Clone gives the copy its own warehouse object, holding the same food and stone.
/// </summary>
public class RDBMail
{
    public RDBAlliance Alliance = new RDBAlliance();

    public RDBMail Clone()
    {
        RDBMail copy = (RDBMail)this.MemberwiseClone();
        copy.Alliance = this.Alliance == null ? null : new RDBAlliance { WFood = this.Alliance.WFood, WStone = this.Alliance.WStone };
        return copy;
    }
}

// The alliance warehouse: food and stone stored there.
public class RDBAlliance
{
    public int WFood;
    public int WStone;
}
