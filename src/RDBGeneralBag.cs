public class RDBGeneralBag
{
    // Slots 1 to 110 hold generals (slot 0 stays empty); a slot with GeneralID 0 is free.
    public RDBGeneralSpace[] GeneralS = new RDBGeneralSpace[111];
    // Bag slots of the four attacking generals.
    public ushort[] AtkGeneral = new ushort[4];

    public RDBGeneralBag()
    {
        for (int i = 0; i < this.GeneralS.Length; i++)
        {
            this.GeneralS[i] = new RDBGeneralSpace(i);
        }
    }

    // itemID is the general's item; its row's Parm2 is the general.
    public void AddGeneral(ushort itemID, int classLevel, int lv, int exp)
    {
        for (int i = 1; i < this.GeneralS.Length; i++)
        {
            if (this.GeneralS[i] == null || this.GeneralS[i].GeneralID == 0)
            {
                ItemData item = Main.TableManager.GetItemData(itemID);
                RDBGeneralSpace general = new RDBGeneralSpace(i);
                general.GeneralID = item.Parm2 != 0 ? item.Parm2 : itemID;
                general.Name = item.Name;
                general.IconName = item.IconName;
                general.ClassLevel = (byte)classLevel;
                general.Lv = (byte)lv;
                general.Exp = exp;
                this.GeneralS[i] = general;
                return;
            }
        }
    }
}
