/*
 * Static helpers for parsing delimited strings, reading timestamps counted from 1970, making
 * weighted and ranged random picks from one shared Random, and fetching the day of the year from a
 * network time service.
 */
using System;
using System.Collections.Generic;


public class ToolUtil
{
    /// <summary>
    /// =,分割字符串
    /// </summary>
    /// <param name="para">参数字符串</param>
    /// <returns>分割后的字典</returns>
    public static Dictionary<string, string> SplitByEquals(string para)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        string[] eachtask = para.Split(',');

        for (int i = 0; i < eachtask.Length; i++)
        {
            // "a=1,b=2" gives {a:1, b:2}, and empty segments such as the one in "a=1,,b=2" are
            // skipped. A segment without '=' throws IndexOutOfRangeException, a repeated key
            // throws from Dictionary.Add, and anything after a second '=' is dropped.
            if (eachtask[i] != string.Empty)
            {
                string tmp = eachtask[i];

                string[] needCountID = tmp.Split('=');
                dict.Add(needCountID[0], needCountID[1]);
            }
        }
        return dict;
    }

    /// <summary>
    /// 用 | 分割
    /// </summary>
    /// <param name="para"></param>
    /// <returns></returns>
    public static List<int> splitByOr(string para)
    {
        List<int> list = new List<int>();
        string[] sArr = para.Split('|');
        for (int i = 0; i < sArr.Length; i++)
        {
            // "1|2|3" gives [1, 2, 3]; an empty string or an empty segment makes Convert.ToInt32
            // throw a FormatException.
            list.Add(Convert.ToInt32(sArr[i]));
        }
        return list;
    }


    /// <summary>
    /// 判断字符串是否为空
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public static bool isEmpty(string val)
    {
        return string.IsNullOrEmpty(val);
    }

    /// <summary>
    /// 获得当前UTC时间的秒数（强制转数据于1970年）
    /// </summary>
    /// <returns></returns>
    public static int getTimeNow()
    {
        return (int)((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds / 1000);
    }

    private static readonly System.Random s_random = new System.Random();

    /// <summary>
    /// 随机掉落触发
    /// </summary>
    /// <param name="rate"></param>
    /// <returns></returns>
    public static int hitRate(string[] rate)
    {
        int som = 1000;

        System.Random r = s_random;
        int rateSom = 0;

        int[] hitRate = new int[rate.Length];
        for(int i = 0;i<rate.Length;i++)
        {
            // Each weight is parsed with the invariant culture, so the decimal point is '.', then
            // scaled by 1000 and truncated: "0.2" becomes 200.
            int num = (int)(float.Parse(rate[i], System.Globalization.CultureInfo.InvariantCulture)*som);
            hitRate[i] = num;
            rateSom += num;
        }
        //计算出当前概率在总概率1000中的几率
        int curRate = 1 + r.Next(som);

        float cur__num = 0;
        float nowNum = 0;
        for(int i= 0;i<hitRate.Length;i++)
        {
            nowNum = cur__num;
            // Weights are rescaled so their bands fill 1 to 1000. Weights 200 and 300 (sum 500)
            // give bands ending at 400 and at 1000, so a roll of 350 returns 0 and a roll of 700
            // returns 1.
            cur__num += (float)hitRate[i] / ((float)rateSom) * som;
            if(nowNum < curRate && curRate <= cur__num)
            {
                return i;
            }
        }

        // Reached when no band matches, for example when every weight is 0 and the band edges
        // become NaN; index 0 is the fallback.
        return 0;
    }

    /// <summary>
    /// 范围内随机
    /// </summary>
    public static int getRateInRange(int min, int max)
    {
        int some = max - min;
        // Both bounds are inclusive: min 1 and max 3 can return 1, 2 or 3. Equal bounds return min
        // without drawing, and a max below min makes Next throw.
        if (some == 0)
        {
            return min;
        }
        System.Random r = s_random;
        r.Next(min, max+1);
        int hitRate = r.Next(min, max+1);
        return hitRate;
    }

    /// <summary>
    ///  获取本地当前日期是一年中的第几天
    /// </summary>
    /// <returns></returns>
    public static int getTodayNumOfYear()
    {
        // Uses the device's local clock, not the server offset kept by TimeUtil.
        return System.DateTime.Now.DayOfYear;
    }

    /// <summary>
    ///  获取指定时间是一年中的第几天
    /// </summary>
    /// <returns></returns>
    public static int getDayNumOfYear(int time)
    {
        DateTime cur2 = new DateTime(1970, 1, 1).AddSeconds(time);
        return cur2.DayOfYear;
    }

    /// <summary>
    ///  获取UTC当前日期是一年中的第几天
    /// </summary>
    /// <returns></returns>
    public static int getUTCDayNumOfYear()
    {
        return System.DateTime.UtcNow.DayOfYear;
    }


    /// <summary>
    /// 获得UCT秒数
    /// </summary>
    /// <returns></returns>
    public static int getNowUtcSeconds()
    {
        DateTime start = new DateTime(1970, 1, 1, 0, 0, 0);
        return (int)(System.DateTime.UtcNow - start).TotalSeconds;
    }

    /// <summary>
    /// 获得丁点时间（精度低）
    /// </summary>
    public static float getNowUtcSecondsFloat()
    {
        DateTime start = new DateTime(1970, 1, 1, 0, 0, 0);
        // A float carries 24 bits of precision, so timestamps between 2^30 and 2^31 seconds are
        // spaced 128 seconds apart.
        return (float)(System.DateTime.UtcNow - start).TotalSeconds;
    }

    public static void getTodayNumOfYearAtNet(Action<int> succed, Action<int> fail)
    {
        NetTimeService.Instance.GetNetTime((time) =>
        {
            int j = DateTime.Parse(time).DayOfYear;
            if (null != succed)
            {
                succed(j);
            }
        }, 
        (errorcode)=>
        {
            // The error code is not passed on; fail always receives 0.
            fail(0);
        });
    }
}
