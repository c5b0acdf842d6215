/*
 * Names the first four int slots of PlayerModuleStatus: level, amount, state and countdown. The
 * setters write those slots directly and do not validate them.
 */
using UnityEngine;

public class PlayerModuleStatus_Atm : PlayerModuleStatus
{
    public PlayerModuleStatus_Atm() : base()
    {

    }

    public int Level
    {
        get
        {
            return int1;
        }
        set
        {
            this.int1 = value;
        }
    }
    public int Amount
    {
        get
        {
            return int2;
        }
        set
        {
            int2 = value;
        }
    }

    // 0 锁定
    // 1 升级
    // 2 达到最高
    public int State
    {
        get
        {
            return int3;
        }
        set
        {
            int3 = value;
        }
    }

    public int CountDown
    {
        get
        {
            return int4;
        }
        set
        {
            int4 = value;
        }
    }

    /// <summary>
    /// The base type code is printed alongside the four named slots, to show which module record
    /// this is.
    /// </summary>
    public override string ToString()
    {
        return string.Format("Type={0} Level={1} Amount={2} State={3} CountDown={4}", type, Level, Amount, State, CountDown);
    }
}
