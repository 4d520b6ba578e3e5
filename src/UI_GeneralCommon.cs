// A general's common screen. Skill transfer passes the material general's skills to the target
// general; the material general leaves the bag.
public class UI_GeneralCommon : UIBase
{
    public ushort TargetIndex;
    public ushort MaterialIndex;

    public void DoTransSkill()
    {
        RDBGeneralBag bag = Main.SaveData.GeneralBag;
        RDBGeneralSpace material = bag.GeneralS[this.MaterialIndex];
        if (this.MaterialIndex == 0 || this.MaterialIndex == this.TargetIndex || material == null || material.GeneralID == 0)
        {
            return;
        }
        bag.GeneralS[this.TargetIndex].SkillS = material.SkillS == null ? new RSkill[0] : (RSkill[])material.SkillS.Clone();
        bag.GeneralS[this.MaterialIndex] = new RDBGeneralSpace(this.MaterialIndex);
        this.MaterialIndex = 0;
        Main.UIManager.CloseGameUI(UIManager.InterfaceType.MESSAGEBOX.UIIndex);
    }
}
