// Gift-pack pushes (the promotion table) at login, win, loss, entering a stage short of power and the shop pages,
// the pack countdown, the free-VIP pop-up cooldown, the infinite-energy state and today's server date.
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;

public class PushgitManager : MonoBehaviour
{
    static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0);
    const string EpInfiniteKey = "Pushgit_EpInfiniteUntil";
    const string VipCdKey = "Pushgit_VipCdUntil";
    const string LoginKey = "Pushgit_LoginDay";
    const string TriggerKey = "Pushgit_Trigger_";

    /// <summary>Today's date by the server; 1970-01-01 until the server time has come.</summary>
    public DateTime _dateTime = Epoch;
    /// <summary>The pack on show (promotion id), -1 for none, and the seconds since it was shown.</summary>
    public int LibaoId = -1;
    public bool IsHaveLibao;
    public int cdtimer;
    /// <summary>Wins in a row since the last stage start.</summary>
    public int winTime;
    /// <summary>Raised with the new state when infinite energy starts or ends.</summary>
    public event Action<bool> EpInfinite;

    float _second;
    bool _lastMaxEp;

    public static PushgitManager Instance
    {
        get { return GameRoot.Instance != null ? GameRoot.Instance.pushgiftManager : null; }
    }

    static double Now() { return (DateTime.UtcNow - Epoch).TotalSeconds; }

    static double Stored(string key)
    {
        double v;
        return double.TryParse(PlayerPrefs.GetString(key, "0"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : 0;
    }

    static void Store(string key, double v)
    {
        PlayerPrefs.SetString(key, v.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
    }

    public bool Init()
    {
        _lastMaxEp = IsMaxEp;
        return true;
    }

    /// <summary>True while infinite energy lasts: stages then cost none.</summary>
    public bool IsMaxEp { get { return Stored(EpInfiniteKey) > Now(); } }

    /// <summary>Sets infinite energy: on (state != 0) for the given seconds, or off.</summary>
    public void Write(int state, float seconds)
    {
        Store(EpInfiniteKey, state != 0 ? Now() + seconds : 0);
        CheckEpInfinite();
    }

    void CheckEpInfinite()
    {
        bool now = IsMaxEp;
        if (now == _lastMaxEp) return;
        _lastMaxEp = now;
        if (EpInfinite != null) EpInfinite(now);
    }

    /// <summary>Whether the free-VIP pop-up may show (its cooldown is over).</summary>
    public bool IsPopVip { get { return Now() >= Stored(VipCdKey); } }

    public void SetVipTimeCD(float seconds)
    {
        Store(VipCdKey, Now() + seconds);
    }

    /// <summary>Reads today's date from the server (at login).</summary>
    public void Refash()
    {
        NetTimeService.Instance.GetNetTime(time =>
        {
            DateTime t;
            if (DateTime.TryParse(time, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out t)) _dateTime = t;
        });
    }

    public void NoHaveEp()
    {
        PageManager.Instance.PopPage("PopTiliPage");
    }

    // ---- pack countdown ----

    /// <summary>Starts the countdown of the pack just shown and its trigger cooldown.</summary>
    public void SetTime(int id)
    {
        LibaoId = id;
        cdtimer = 0;
        _second = 0;
        Store(TriggerKey + id, Now());
    }

    public void CleverCD()
    {
        cdtimer = 0;
        _second = 0;
    }

    void Update()
    {
        CheckEpInfinite();
        if (LibaoId == -1) return;
        _second += Time.unscaledDeltaTime;
        while (_second >= 1f)
        {
            _second -= 1f;
            cdtimer++;
        }
        promotion p = DAO<promotion>.GetById(LibaoId);
        if (p != null && p.countdown > 0 && cdtimer >= p.countdown)
        {
            IsHaveLibao = false;
            LibaoId = -1;
        }
    }

    /// <summary>Shows the pack whose countdown is running again.</summary>
    public void PopCalcLibao()
    {
        if (IsHaveLibao && LibaoId != -1) PageManager.Instance.PopPage("PackagePopPage", LibaoId);
    }

    // ---- push triggers ----

    /// <summary>Shows the first pack that fits the trigger, is past its trigger cooldown (triggercd seconds),
    /// asks no higher player level than the player's and does not offer a weapon the player owns. True when one was shown.</summary>
    bool Push(Predicate<promotion> fits)
    {
        if (IsHaveLibao) return false;
        List<promotion> all = DAO<promotion>.GetAllInfos("promotion");
        if (all == null) return false;
        T_Player player = DAO<T_Player>.GetInfoWithSql("select * from player");
        int level = player == null ? 0 : player.Level;
        foreach (promotion p in all)
        {
            if (!fits(p) || p.level > level) continue;
            if (p.triggercd > 0 && Now() - Stored(TriggerKey + p.id) < p.triggercd) continue;
            if (p.weapon != 0 && StorageManager.Instance.GetWeaponData(p.weapon) != null) continue;
            PageManager.Instance.PopPage("PackagePopPage", p.id);
            SetTime(p.id);
            return true;
        }
        return false;
    }

    /// <summary>The login pack, once a day.</summary>
    public void FirstLogin()
    {
        string today = (_dateTime == Epoch ? DateTime.Now : _dateTime).ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString(LoginKey, string.Empty) == today) return;
        if (Push(p => p.login != 0)) PlayerPrefs.SetString(LoginKey, today);
    }

    public void WinGame()
    {
        winTime++;
        if (Push(p => p.pass > 0 && winTime >= p.pass)) winTime = 0;
    }

    public void LoseGame()
    {
        Push(p => p.failure != 0);
    }

    /// <summary>Entering a stage gap power units short: a pack whose nomoney threshold the gap reaches is offered instead.</summary>
    public bool EnterBattle(float gap)
    {
        return Push(p => p.nomoney > 0 && gap >= p.nomoney);
    }

    public void EnterPropPage()
    {
        Push(p => p.prop != 0);
    }

    /// <summary>A weapon pack whose weapon is stronger than the player's best.</summary>
    public void OnEnterWeaponSystemPage(float power)
    {
        Push(p =>
        {
            if (p.weapon == 0) return false;
            WeaponInfo w = DAO<WeaponInfo>.GetById(p.weapon);
            return w != null && w.fire > power;
        });
    }

    /// <summary>Leaving a part upgrade short of need gold: a pack with at least that gold.</summary>
    public bool OnQuitpartUpGradeMoney(int need)
    {
        return Push(p => p.gold > 0 && p.gold >= need);
    }

    public bool OnQuitpartUpGradeDimond(int need)
    {
        return Push(p => p.diamond > 0 && p.diamond >= need);
    }
}
