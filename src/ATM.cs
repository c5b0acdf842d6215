/*
 * Tracks the gems an ATM tier has earned and looks up the store SKU used to recharge it.
 * CaculateAtmLevel must run first: it sets ATMType, the gem ceiling for the newest unlocked
 * chapter and the SKU. CaculateAtmGem then adds the stage's per-tier gem amount to the running
 * total on each call and clamps it to that ceiling.
 */
using Ixvovik;
using FrameWork;
public enum E_AtmType
{
    First,
    Second,
    Third,
    Fourth,
    Fifth,
}

public class ATM
{
    public int gem;

    public E_AtmType ATMType;

    /// <summary>
    /// Ceiling for gem, set by CaculateAtmLevel; it stays 0 until then, so CaculateAtmGem would
    /// clamp the total to 0.
    /// </summary>
    public int CurrentMax;

    public string SKU;//商品名

    public Recharge re;//物理ID通过这个Recharge读取配置表district,rework,charge

    public ATM(int _gem)
    {
        gem = _gem;
    }
    /// <summary>
    /// 这个地方目的是计算点击ATM的时候，前面过去赚了多少钱，,需要传入上一个章节，这个章节的sl
    /// 可以用dao找出来，
    /// 点击atm之后，这个方法运行完，显示器就会想atm的text中写入 gem ，但是这个方法，
    /// 只是计算出了gem 最后点击领取按钮的函数回去调用dao,然后难道已过去所有时间的奖励，gem清零
    /// 从新记录系统时间
    /// </summary>
    /// <param name="sl"></param>
    /// <returns></returns>
    public int CaculateAtmGem(StageLevel sl)
    {
        
        int addGem=0;
        switch (ATMType)
        {
            case E_AtmType.First:
                addGem = sl.atm_gem1;
                break;
            case E_AtmType.Second:
                addGem = sl.atm_gem2;
                break;
            case E_AtmType.Third:
                addGem = sl.atm_gem3;
                break;
            case E_AtmType.Fourth:
                addGem = sl.atm_gem4;
                break;
            case E_AtmType.Fifth:
                addGem = sl.atm_gem5;
                break;
        }
        // Accumulates across calls rather than replacing; gem stays at its value until a caller
        // resets it.
        this.gem += addGem;

        // Example: gem 80 plus addGem 30 gives 110, which is clamped to a CurrentMax of 100.
        if (this.gem >= CurrentMax)//大于系统产出的atm数值
        {
            this.gem = CurrentMax;
        }
        return gem;
    }
    /// <summary>
    /// 计算ATM 档次的个数 以及 他的 SKU,枚举值，
    /// 然后根据Recharge读取charge表格，拿到物理充值ID： google_play sku
    /// </summary>
    /// <param name="atmtye"></param>
    public void CaculateAtmLevel(E_AtmType atmtye)
    {
        ATMType = atmtye;
        var newPal = StageManager.Instance.GetNewestChapterUnLocked();
        var ch = DAO<Chapter>.GetById(newPal);
        // Falls back to the chapter with id 100 plus the chapter number when the plain id has no
        // row.
        if (ch == null)
            ch = DAO<Chapter>.GetById(100 + newPal);
        
        switch (ATMType)
        {
            case E_AtmType.First:
                this.CurrentMax = ch.atm_gem_max1;
                break;
            case E_AtmType.Second:
                this.CurrentMax = ch.atm_gem_max2;
                break;
            case E_AtmType.Third:
                this.CurrentMax = ch.atm_gem_max3;
                break;
            case E_AtmType.Fourth:
                this.CurrentMax = ch.atm_gem_max4;
                break;
            case E_AtmType.Fifth:
                this.CurrentMax = ch.atm_gem_max5;
                break;
            default:
                this.CurrentMax = ch.atm_gem_max1;
                break;

        }

        // Recharge id is 500 plus the enum ordinal, so First maps to 500 and Fifth to 504; SKU
        // keeps its old value when no row exists.
        re =DAO<Recharge>.GetById(500 + (int) ATMType);
        if (re != null)
        {
            this.SKU = re.google_play;
        }

    }
}
