/*
 * A money value that pairs a PriceType with an integer amount. The arithmetic operators each build
 * a new Currency and leave their operands unchanged. Adding, subtracting or ordering two values
 * throws when their types differ. Equality compares both type and amount and accepts nulls on
 * either side.
 */
using System;
using UnityEngine;

/// <summary>
/// 币种货币，可以相互加减计算，转换成字符串显示
/// </summary>
public class Currency
{
    // 货币类型
    public PriceType PriceType;
    // 货币数量
    public int Price;

    // 初始化
    public Currency()
    {
        // Since the type is None, adding, subtracting or ordering this default against any priced
        // currency throws the type-mismatch exception.
        PriceType = PriceType.None;
        Price = 999999999;
    }

    public Currency(PriceType priceType, int price)
    {
        PriceType = priceType;
        Price = price;
    }

    /// <summary>
    /// 两种相同币种的货币相加
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static Currency operator +(Currency a, Currency b)
    {
        if (null == a)
        {
            throw new Exception("Currency is NULL");
        }

        if (a.PriceType != b.PriceType)
        {
            throw new Exception("PriceType Is Not Same");
        }
        // In the default unchecked context, a sum past int.MaxValue wraps around to a negative
        // amount.
        return new Currency(a.PriceType, a.Price + b.Price);
    }

    /// <summary>
    /// 两种相同币种的货币相减
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static Currency operator -(Currency a, Currency b)
    {
        if (null == a)
        {
            throw new Exception("Currency is NULL");
        }

        if (a.PriceType != b.PriceType)
        {
            throw new Exception("PriceType Is Not Same");
        }
        // The result is not clamped, so (Gold, 5) - (Gold, 8) gives (Gold, -3).
        return new Currency(a.PriceType, a.Price - b.Price);
    }

    /// <summary>
    /// 货币数类型与乘号右边的数相乘(充当倍数)
    /// </summary>
    /// <param name="a"></param>
    /// <param name="f"></param>
    /// <returns></returns>
    public static Currency operator *(Currency a, int f)
    {
        if (null == a)
        {
            throw new Exception("Currency is NULL");
        }

        // With only one currency there is no type to check, so (Gem, 30) * 3 gives (Gem, 90) and
        // keeps the Gem type.
        return new Currency(a.PriceType, a.Price * f);
    }

    /// <summary>
    /// 货币数类型与除号右边的数相除(充当倍数)
    /// </summary>
    /// <param name="a"></param>
    /// <param name="f"></param>
    /// <returns></returns>
    public static Currency operator /(Currency a, int f)
    {
        if (null == a)
        {
            throw new Exception("Currency is NULL");
        }                

        // Integer division truncates toward zero, so (Gold, 7) / 2 gives (Gold, 3), and f == 0
        // throws DivideByZeroException.
        return new Currency(a.PriceType, a.Price / f);
    }

    /// <summary>
    /// 币种种类相同的两种货币比较大小
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static Boolean operator >(Currency a, Currency b)
    {
       if (null == a || null == b)
        {
            throw new Exception("Currency is NULL");
        }

       if (a.PriceType != b.PriceType)
        {
            throw new Exception("PriceType Is Not Same");
        }        

       // The comparison is strict, so equal amounts make both > and < return false.
       return a.Price > b.Price;
    }

    /// <summary>
    /// 币种种类相同的两种货币比较大小
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static Boolean operator <(Currency a, Currency b)
    {
        if (null == a || null == b)
        {
            throw new Exception("Currency is NULL");
        }

        if (a.PriceType != b.PriceType)
        {
            throw new Exception("PriceType Is Not Same");
        }

        return a.Price < b.Price;
    }

    /// <summary>
    /// The casts to object force reference null checks, so the check does not call back into this
    /// overloaded operator.
    /// </summary>
    public static bool operator ==(Currency a, Currency b)
    {
        // This is true only when both operands are null, and two nulls count as equal.
        if (!((object)a != null || (object)b != null))
            return true;

        if ((object)a == null && (object)b != null || (object)a != null && (object)b == null)
            return false;

        if (a.PriceType != b.PriceType)
            return false;

        if (a.Price == b.Price)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// This mirrors == branch by branch, so for every input it returns the opposite result.
    /// </summary>
    public static bool operator !=(Currency a, Currency b)
    {
        if ((object)a == null && (object)b == null)
            return false;

        if ((object)a == null && (object)b != null || (object)a != null && (object)b == null)
            return true;

        if (a.PriceType != b.PriceType)
            return true;

        if (a.Price != b.Price)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
