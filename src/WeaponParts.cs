// Weapon-side pieces: the thin HWeaponBase layer, the sniper's laser, crosshairs, reload ring and the weapon-slot phase name.
using System;
using UnityEngine;
using UnityEngine.UI;

public class HWeaponBase : HWeapon
{
    /// <summary>A bolt-action weapon (WeaponInfo.isbolt) is bolting for _BoltTime after each shot.</summary>
    public bool IsBolting
    {
        // The window is timed on realtimeSinceStartup, which ignores Time.timeScale, so slow
        // motion does not lengthen bolting.
        get { return _weaponInfo != null && _weaponInfo.isbolt == 1 && Time.realtimeSinceStartup - _lastShootTime < _BoltTime; }
    }
}

public class Laser : MonoBehaviour
{
    public LineRenderer line;
    /// <summary>
    /// Both ends and the enabled flag are kept here as well, so they read back even with no
    /// LineRenderer assigned. Only indices 0 and 1 are valid.
    /// </summary>
    readonly Vector3[] _points = new Vector3[2];
    bool _enabled;

    public Vector3 GetPosition(int index) { return _points[index]; }

    public void SetPosition(int index, Vector3 pos)
    {
        _points[index] = pos;
        if (line != null) line.SetPosition(index, pos);
    }

    public void SetLineRenderEnable(bool on)
    {
        _enabled = on;
        if (line != null) line.enabled = on;
    }

    public bool IsLineRenderEnable() { return _enabled; }
}

public class ReloadIndicator : MonoBehaviour
{
    public bool showReloadIndicator;
    public float Progress { get; private set; }

    public void SetReloadTime(float total, float elapsed)
    {
        showReloadIndicator = true;
        // Progress is elapsed/total clamped to 0..1, and a total of 0 or less counts as done. For
        // example, total 2 and elapsed 0.5 give 0.25.
        Progress = total > 0 ? Mathf.Clamp01(elapsed / total) : 1f;
    }
}

public class Crosshair_Snipe : Crosshair
{
    public WindCtrl duCtrl;
    public Animator _sinpeAnim;
    public GameObject Reticle;
    public GameObject redImage;
    public bool Red { get; private set; }

    /// <summary>
    /// This only records the flag and changes nothing on screen here.
    /// </summary>
    public void ChangeColor(bool onTarget) { Red = onTarget; }

    public void OpenOrCloseRedImage(bool open)
    {
        if (redImage != null) redImage.SetActive(open);
    }
}

public class Crosshair_Lighting : Crosshair
{
}

public class BulletFlyEffect_AnimationEvent : MonoBehaviour
{
    Action _onEvent;

    /// <summary>
    /// This replaces rather than chains, so only the last action added is kept.
    /// </summary>
    public void Add(Action action) { _onEvent = action; }

    /// <summary>Animation event at the end of the bullet's flight.</summary>
    public void OnAnimationEvent()
    {
        Action a = _onEvent;
        // The action is cleared before the call, so each one runs at most once and one added from
        // inside it survives.
        _onEvent = null;
        if (a != null) a();
    }
}

public static class WeaponSlotPhase
{
    public const PVEWeaponManager.SwitchPhase NORMAL = PVEWeaponManager.SwitchPhase.None;
}
