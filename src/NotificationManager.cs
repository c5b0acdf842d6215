/*
 * Every 30 seconds of frame time, while a user role is loaded and a UI scene is showing, checks
 * the clock in the server's time zone. When the hour reaches 12 or 18, it logs a daily refresh
 * once. The flag bSendRefresh is cleared in any other hour, so the next window logs again.
 * Separate helpers build local push times for those hours over 30 days.
 */
using System;
using Ixvovik;
using UnityEngine;


public class NotificationManager : MonoBehaviour
{
    bool bSendRefresh = false;

    public void Init()
    {
    }

    // Use this for initialization
    void Awake()
    {
    }

    void Start()
    {
    }

    float duration = 0;
    // Update is called once per frame
    void Update()
    {
        duration += Time.deltaTime;
        if (duration < 30)
            return;

        duration = 0;

        if (UserRoleManager.Instance.userRoleInfo != null && PageManager.Instance.IsInUIScene)
        {          
            DateTime nowTime = TimeUtil.GetDateTimeWithTimeZoneOffset(UserRoleManager.Instance.userRoleInfo.srvData.tz);

                if (!bSendRefresh)
                {
                    if (nowTime.Hour == 12 || nowTime.Hour == 18)
                    {
                        Debug.Log("<<<<< TaskDailyRefresh");
                        bSendRefresh = true;
                    }
                }

                if (nowTime.Hour != 12 && nowTime.Hour != 18)
                {
                    bSendRefresh = false;
                }
        }
    }

    void NotificationLocalMessage()
    {
        DateTime nowDateAM = GetNowDTWithHour(12);
        DateTime nowDatePM = GetNowDTWithHour(18);

        int androidID = 1;
        // Queues 60 messages: for each of 30 days, one at 12:00 and one at 18:00, with ids 1 to 60
        // (odd ids for noon, even ids for evening).
        for (int i = 0; i < 30; i++)
        {
            NotificationMessage(Localization.Instance.GetText("push001"), nowDateAM, androidID, false);
            androidID++;
            NotificationMessage(Localization.Instance.GetText("push001"), nowDatePM, androidID, false);
            androidID++;

            nowDateAM = nowDateAM.AddDays(1);
            nowDatePM = nowDatePM.AddDays(1);
        }
    }


    /// <summary>
    /// Builds today's hour:minute in the player's time zone and returns it as device-local time.
    /// The date comes from UtcNow; the hour is read as UTC and the zone offset in seconds is
    /// subtracted. For example, offset 28800 and hour 12 give 04:00 UTC, which then goes through
    /// ToLocalTime. A stored zone is used when no role is loaded; a stored value of -1 means none,
    /// which falls back to the device clock.
    /// </summary>
    DateTime GetNowDTWithHour(int hour, int minute = 0)
    {
        DateTime nowDate = DateTime.UtcNow;
        if (UserRoleManager.Instance.userRoleInfo != null)
        {
            nowDate = new DateTime(nowDate.Year, nowDate.Month, nowDate.Day, hour, minute, 0, DateTimeKind.Utc);
            nowDate = nowDate.AddSeconds((double)-UserRoleManager.Instance.userRoleInfo.srvData.tz);
            nowDate = nowDate.ToLocalTime();
        }
        else if (LocalDataManager.Instance.GetUserTimeZone() != -1)
        {
            int utc = LocalDataManager.Instance.GetUserTimeZone();
            nowDate = new DateTime(nowDate.Year, nowDate.Month, nowDate.Day, hour, minute, 0, DateTimeKind.Utc);
            nowDate = nowDate.AddSeconds(-utc);
            nowDate = nowDate.ToLocalTime();
        }
        else
        {
            nowDate = DateTime.Now;
            nowDate = new DateTime(nowDate.Year, nowDate.Month, nowDate.Day, hour, minute, 0);
        }

        return nowDate;
    }

    public void NotificationMessage(string message, DateTime nowDate, int androidId = 0, bool isRepeatDay = false)
    {
    }

    void CleanNotification()
    {
    }

    private int _badgeNum;

}
