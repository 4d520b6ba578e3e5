// The beginner lock: while IsLock is set, city touches pass only on the building the guide points at.
public class BeginerManage
{
    private static BeginerManage s_Instance;

    public bool IsLock;
    // The building ID the guide lets through; 0 lets any building through.
    public ushort LockBuildID;

    public static BeginerManage Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new BeginerManage();
            }
            return s_Instance;
        }
    }

    public bool BeginerTouchCheck(EGameStatus status, object[] args)
    {
        if (!this.IsLock)
        {
            return true;
        }
        BuildEditUnit unit = args != null && args.Length > 0 ? args[0] as BuildEditUnit : null;
        return status == EGameStatus.Main && unit != null && (this.LockBuildID == 0 || unit.TableData.ID == this.LockBuildID);
    }
}
