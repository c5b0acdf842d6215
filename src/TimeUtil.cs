/*
 * Keeps one process-wide offset between the device clock and server time, and derives server-based
 * times and countdowns from it. SetServerTS stores the server's seconds since 1970 and the
 * difference from the device's UTC clock. GetUtcTimeNow and GetLocalTimeNow subtract that
 * difference, and the other helpers build on GetUtcTimeNow. Until SetServerTS runs the offset is
 * 0, so every result follows the device clock.
 */
using System;
using UnityEngine;


/// <summary>
/// 获得当前时间（使用服务器时间）
/// </summary>
public class TimeUtil : MonoBehaviour
{
    private static int _serverTS = 0;
    private static int _serverOffset = 0;//系统时间与服务器时间差额

    /// <summary>
    /// 设置服务器当前时间
    /// </summary>
    /// <param name="sts">1970 UTC 至今的秒数</param>
    public static void SetServerTS(int sts)
    {
        _serverTS = sts;

        //计算系统时间 距 1970来的秒数
        DateTime start = new DateTime(1970, 1, 1, 0, 0, 0);
        // The offset is positive when the device clock is ahead: a device 100 seconds ahead gives
        // an offset of 100, which GetUtcTimeNow then subtracts.
        TimeSpan ts = DateTime.UtcNow - start;
        double sTS = ts.TotalSeconds;

        //计算系统时间与服务器时间差额
        _serverOffset = (int)sTS - _serverTS;
    }



    /// <summary>
    /// 获得当前UTC时间（服务器时间）
    /// </summary>
    public static DateTime GetUtcTimeNow()
    {
        DateTime now = DateTime.UtcNow;
        now = now.AddSeconds(-_serverOffset);
        return now;
    }

    /// <summary>
    /// 获得当前本地时间（这个就是使用客户端本地时间，处于R18保护考虑）
    /// </summary>
    public static DateTime GetLocalTimeNow()
    {
        DateTime curtime = DateTime.Now;
        curtime = curtime.AddSeconds(-_serverOffset);
        return curtime;
    }

    /// <summary>
    /// 获得角色的天数 
    /// </summary>
    /// <returns></returns>
    public static int GetCreateDays()
    {
        // Whole days since create_time, with the creation day counted as day 1: 90000 seconds
        // later gives 90000 / 86400 = 1, plus 1, so 2.
        int time = ((int)GetLocalTS() - UserRoleManager.Instance.userRoleInfo.srvData.create_time) / 86400 + 1;
        return time;
    }

    public static int GetCreateDaysHours()
    {
        // Hours into the current 24-hour period since creation: 90000 seconds gives 90000 % 86400
        // = 3600, which is 1 hour.
        return (((int)GetLocalTS() - UserRoleManager.Instance.userRoleInfo.srvData.create_time) % 86400) / 3600;

    }
    /// <summary>
    /// 比较服务器时间戳 本地时间截，看是否相同
    /// </summary>
    /// <param name="sts"></param>
    public static int CompareLocalTimeTs(int sts)
    {
        //系统时间与服务器时间查
        int diff = (int)GetLocalTS();
        // The server-adjusted now is truncated to whole seconds before the comparison, so a
        // timestamp in that same second returns 0.
        if(diff > sts)
        {
            return 1;
        }
        else if(diff < sts)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// 获得本地 UTC 至今的秒数
    /// </summary>
    /// <returns></returns>
    public static double GetLocalTS()
    {
        DateTime start = new DateTime(1970, 1, 1, 0, 0, 0);
        TimeSpan ts = GetUtcTimeNow() - start;
        double sTS = ts.TotalSeconds;

        return sTS;
    }

    /// <summary>
    /// 把 UTC 至今的秒数 转为 时间
    /// </summary>
    /// <param name="sts"></param>
    /// <returns></returns>
    public static DateTime GetServerTS(int sts)
    {
        DateTime serverStart = new DateTime(1970, 1, 1, 0, 0, 0);
        DateTime servertime = serverStart.AddSeconds(sts);
        return servertime;
    }

    public static int GetDayOfYear()
    {
        return GetUtcTimeNow().DayOfYear;
    }

    public static int GetDayOfMonth()
    {
        return GetUtcTimeNow().Day;
    }

    public static int GetMonth()
    {
        return GetUtcTimeNow().Month;
    }

    public static TimeSpan GetTimeSpanUtcNow(int since1970SecUtc)
    {
        DateTime sTime = GetServerTS(since1970SecUtc);
        TimeSpan diff = GetUtcTimeNow() - sTime;
        return diff;
    }

    public static double GetRemainTimeWithSince1970SecUtc(int since1970SecUtc, int expireSec)
    {
        DateTime sTime = GetServerTS(since1970SecUtc);
        TimeSpan diff = GetUtcTimeNow() - sTime;
        // A start time not yet reached returns the full expireSec; otherwise the remainder is
        // clamped at 0. Started 30 seconds ago with 60 to run gives 30, and with 20 to run gives
        // 0.
        if (diff.TotalSeconds <= 0)
        {
            return expireSec;
        }
        else
        {
            double remain = expireSec - diff.TotalSeconds;
            if (remain <= 0)
            {
                remain = 0;
            }

            return remain;
        }
    }

    public static DateTime GetDateTimeWithTimeZoneOffset(int offsetSec)
    {
        DateTime now = GetUtcTimeNow();
        // The shifted value keeps the UTC kind of the server time it came from.
        now = now.AddSeconds(offsetSec);
        return now;
    }

    // A countdown of seconds as hh:mm:ss.
    public static string GetRefreshTime(int seconds)
    {
        // TotalHours lets the hour field pass 24, and negative input is clamped to 0: 90061
        // seconds gives 25:01:01.
        TimeSpan t = TimeSpan.FromSeconds(Math.Max(0, seconds));
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalHours, t.Minutes, t.Seconds);
    }

    // A countdown of seconds as mm:ss.
    public static string ToDateTime(double seconds)
    {
        // Minutes likewise run past 59: 3725 seconds gives 62:05.
        TimeSpan t = TimeSpan.FromSeconds(Math.Max(0, seconds));
        return string.Format("{0:D2}:{1:D2}", (int)t.TotalMinutes, t.Seconds);
    }

    // Whether the (server) UTC day has changed since the moment ts (seconds since 1970).
    public static bool IsOverDayFromTime(int ts)
    {
        // Compares calendar dates, not elapsed time, so 23:59 and 00:01 on consecutive days count
        // as a new day although only two minutes apart.
        return GetServerTS(ts).Date != GetUtcTimeNow().Date;
    }
}
