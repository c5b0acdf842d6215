/*
 * Static extension helpers used by UI code, mostly for turning numbers into display strings such
 * as clock times, discounts, localized prices and chapter rewards, plus parsing and particle
 * timing. They keep no state of their own. The price and reward helpers read the current language,
 * static values and chapter progress from singletons, so those must be ready before the helpers
 * are called.
 */
using UnityEngine;
using Ixvovik;
using System;
using System.Collections.Generic;
using DG.Tweening;

public static class StaticVoidCtrl
{
    /// <summary>
    /// 将int类型的时间（单位秒）转化为字符串类型的时间。
    /// </summary>
    /// <param name="value">int类型的时间</param>
    /// <returns>字符串类型的时间</returns>
    public static string ConvertTime(this int value)
    {
        // TimeSpan.Hours only runs from 0 to 23, so whole days are added back into hour below;
        // 90000 s is 1 day and 1 hour, which becomes hour 25 and prints "25: 00: 00".
        System.TimeSpan ts = new System.TimeSpan(0, 0, Convert.ToInt32(value));

        string str = string.Empty;
        int hour = ts.Hours;
        int minute = ts.Minutes;
        int second = ts.Seconds;

        if (value >= 24 * 3600)
        {
            hour += ts.Days * 24;
        }

        // The three branches are exclusive, and each pads single digits with a leading zero; the
        // hour form puts a space after each colon.
        if (hour > 0)
        {
            string Shour = (hour.ToString().Length == 1 ? ("0" + hour) : hour.ToString());
            string Sminute = (minute.ToString().Length == 1 ? ("0" + minute) : minute.ToString());
            string Second = (second.ToString().Length == 1 ? ("0" + second) : second.ToString());
            str = Shour + ": " + Sminute + ": " + Second;
        }

        // Under an hour: 307 s gives "00:05: 07".
        if (hour == 0 && minute > 0)
        {
            string Sminute = (minute.ToString().Length == 1 ? ("0" + minute) : ts.Minutes.ToString());
            string Second = (second.ToString().Length == 1 ? ("0" + second) : ts.Seconds.ToString());
            str = "00:" + Sminute + ": " + Second;
        }

        // Under a minute: 7 s gives "00:00:07".
        if (hour == 0 && minute == 0)
        {
            string Second = (ts.Seconds.ToString().Length == 1 ? ("0" + ts.Seconds) : ts.Seconds.ToString());
            str = "00:00:" + Second;
        }

        return str;
    }

    public static List<int> GetIntBuyStr(this string str)
    {
        List<int> temp = new List<int>();
        // "3_10_25" gives [3, 10, 25]; any piece that is not an integer, including an empty piece
        // from "3__4" or from "", makes Convert.ToInt32 throw.
        string[] strS = str.Split('_');
        for (int i = 0; i < strS.Length; i++)
        {
            int value1 = Convert.ToInt32(strS[i]);
            temp.Add(value1);
        }
        return temp;
    }

    public static string GetDiscountByFloat(this float value)
    {
        // 8.5 gives (10 - 8.5) * 10 = 15, returned as "15".
        return (10 - value) * 10 + string.Empty;
    }

    /// <summary>
    /// 返回货币类型所带符号和相对应货币
    /// </summary>
    /// <param name="value">商品</param>
    /// <returns>商品价格（对应货币类型）</returns>
    public static string GetMoneyFuhao(this promotion str)
    {
        ///取得货币符号
        string value1 = string.Empty;
        ///取得货币价格
        float value2 = 0f;
        // Simplified Chinese prices in CNY with ¥, and the listed languages price in USD with $.
        // Any other language returns the bare price, "0". The symbol comes first, e.g. "¥6".
        switch (Localization.Instance._curl)
        {
            case CurlanguageS.ch_s:
                value1 = "¥";
                value2 = str.CNY;
                break;
            case CurlanguageS.en:
            case CurlanguageS.ch_t:
            case CurlanguageS.fr:
            case CurlanguageS.de:
            case CurlanguageS.jp:
            case CurlanguageS.es:
            case CurlanguageS.pt:
            case CurlanguageS.be:
                value1 = "$";
                value2 = str.USD;
                break;
            default:
                break;
        }

        return value1 + value2;
    }

    /// <summary>
    /// 获取物体上所有ParticleSystem的播放时长，其中包含延迟播放时间，取最大值返回，注意循环参数
    /// </summary>
    /// <param name="transform">ParticleSystem的载体</param>
    /// <returns>特效系统的播放时长，无限返回-1</returns>
    public static float ParticleSystemLength(this Transform transform)
    {
        // Only the ParticleSystems on this transform itself are read, not those on its children.
        ParticleSystem[] particleSystems = transform.GetComponents<ParticleSystem>();
        // Systems with emission turned off are skipped, so if none are enabled the result is 0.
        float length = 0f;
        foreach (var itemParticleSystem in particleSystems)
        {
            //开启了发射新粒子
            if (itemParticleSystem.emission.enabled)
            {
                //开启了循环播放
                if (itemParticleSystem.main.loop)
                {
                    // One looping emitter makes the whole result -1 at once, even if other systems
                    // were already measured.
                    return -1f;
                }
                // A burst-only system (both rates ≤ 0) lasts delay plus lifetime. A continuous one
                // lasts delay plus the longer of duration and lifetime; e.g. delay 0.5, duration 2
                // and lifetime 1 give 2.5.
                float sumTime = 0;
                //更具生命周期来播放粒子特效
                if (itemParticleSystem.emission.rateOverTimeMultiplier <= 0 && itemParticleSystem.emission.rateOverDistanceMultiplier <= 0)
                {
                    sumTime = itemParticleSystem.main.startDelayMultiplier + itemParticleSystem.main.startLifetimeMultiplier;
                }
                //一直播放粒子特效
                else
                {
                    sumTime = itemParticleSystem.main.startDelayMultiplier + Mathf.Max(itemParticleSystem.main.duration, itemParticleSystem.main.startLifetimeMultiplier);
                }
                //得到粒子特效播放时长最大值
                if (sumTime > length)
                {
                    length = sumTime;
                }
            }
        }
        return length;
    }

    /// <summary>
    /// 章节理论最大金币奖励，取得到章节最大理论系数
    /// </summary>
    /// <param name="value">当前章节理论金币魔法值</param>
    /// <returns>理论最大值</returns>
    public static string MaxChapterAward(this int value)
    {
        int max = 0;
        float baseStaticValue = StaticValueManager.Instance.GetStaticValue(StaticType.BaseAmplitudePower);
        int chapterId = StageManager.Instance.GetNewestChapterUnLocked();
        // The reward grows geometrically with the chapter, value × base^(chapter − 1), rounded;
        // base 1.5, chapter 3 and value 100 give 225, and chapter 1 returns value unchanged.
        max = Mathf.RoundToInt(Mathf.Pow(baseStaticValue, chapterId - 1) * value);
        return max.ToString();
    }

    /// <summary>
    /// 章节理论最大金币奖励，取得到章节最大理论系数
    /// </summary>
    /// <param name="value">当前章节理论金币魔法值</param>
    /// <returns>理论最大值</returns>
    public static int MaxChapterAwardInt(this int value)
    {
        // Same calculation as MaxChapterAward, returned as an int instead of a string.
        int max = 0;
        float baseStaticValue = StaticValueManager.Instance.GetStaticValue(StaticType.BaseAmplitudePower);
        int chapterId = StageManager.Instance.GetNewestChapterUnLocked();
        max = Mathf.RoundToInt(Mathf.Pow(baseStaticValue, chapterId - 1) * value);
        return max;
    }
}
