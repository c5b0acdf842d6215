// The runtime form of a player_module_status row (T_PlayerMouduleStatus): a module type and six generic ints that subclasses name.
public class PlayerModuleStatus
{
    public int type;
    public int int1;
    public int int2;
    public int int3;
    public int int4;
    public int int5;
    public int int6;

    public PlayerModuleStatus() { }

    public PlayerModuleStatus(T_PlayerMouduleStatus row)
    {
        type = row.Type; int1 = row.Int1; int2 = row.Int2; int3 = row.Int3;
        int4 = row.Int4; int5 = row.Int5; int6 = row.Int6;
    }

    /// <summary>A copy as the subclass that names this module's ints (e.g. PMS_WeaponOff).</summary>
    public T To<T>() where T : PlayerModuleStatus, new()
    {
        T t = new T();
        t.type = type; t.int1 = int1; t.int2 = int2; t.int3 = int3;
        t.int4 = int4; t.int5 = int5; t.int6 = int6;
        return t;
    }

    public override string ToString()
    {
        return string.Format("Type={0} {1}|{2}|{3}|{4}|{5}|{6}", type, int1, int2, int3, int4, int5, int6);
    }
}
