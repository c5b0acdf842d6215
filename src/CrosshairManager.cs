/*
 * Keeps every Crosshair found under this object in a map keyed by type and switches which one is
 * current. Awake registers and hides them all, then shows the Default one; weapon and item changes
 * hide the old current crosshair and pick another, and the effect calls at the end go straight to
 * currCrosshair. Roughly every 0.2 s, Update finds the local player if still unknown, tints the
 * default and current crosshairs red while that player aims at a target, and moves CanKaoDian onto
 * dian.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;

public class CrosshairManager : MonoBehaviour
{
    [Multiline]
    public string description;   

    /// <summary>
    /// Seconds gathered since the last aim check; Update returns until it exceeds aimCheckInterval,
    /// so at 60 fps the check runs about once every 12 to 13 frames.
    /// </summary>
    private float checkTime = 0.0f;
    private float aimCheckInterval = 0.2f;

    Dictionary<CrosshairType, Crosshair> map;
    [HideInInspector]
    public Crosshair currCrosshair;
    [HideInInspector]
    public Crosshair defaultCrosshair;

    public Crosshair_Snipe CS;

    public Animator _animator;

    ReloadIndicator reloadIndicator;
    AIPlayerBase player;
    private bool isDestroy = false;

    public Transform CanKaoDian;
    public Transform dian;

    void Awake()
    {
        map = new Dictionary<CrosshairType, Crosshair>();
        // Passing true also collects crosshairs on inactive children; each one is hidden right
        // after it is registered.
        Crosshair[] list = GetComponentsInChildren<Crosshair>(true);
        for (int i = 0; i < list.Length; ++i)
        {
            map.Add(list[i].type, list[i]);
            list[i].Enable(false);
        }
        reloadIndicator = GetComponentInChildren<ReloadIndicator>();
        defaultCrosshair = map[CrosshairType.Default];        
        defaultCrosshair.Enable(true);
    }

    // Update is called once per frame
    void Update()
    {
        //检测准星是否瞄准到人，是的话将准星变成红色
        checkTime += Time.deltaTime;

        if (checkTime <= aimCheckInterval)
        {
            return;
        }
        // Reset to zero rather than reduced by the interval, so time past 0.2 s is dropped each
        // check.
        checkTime = 0.0f;

        Color color = Color.white;
        PVEUIManager.Instance.crosshairMng.CS.ChangeColor(false);
        if (player)
        {
            if (player.GetCurrentAimed() != null)
            {
                PVEUIManager.Instance.crosshairMng.CS.ChangeColor(true);
                color = Color.red;
            }
        }
        else
        {//登录界面返回战场player冲洗获取
            // While player is unknown the colour stays white this time; the agent found here is
            // used from the next check, and a cast that yields null keeps the lookup repeating.
            ActionController playerac = ActorManager.Instance.LocalPlayer;
            if (playerac)
            {
                player = playerac._aiAgent as AIPlayerBase;
            }
        }

        defaultCrosshair.SetColor(color);
        if (currCrosshair)
        {
            currCrosshair.SetColor(color);
        }
        // Runs only on checks that pass the interval, so CanKaoDian follows dian at that rate
        // rather than every frame.
        CanKaoDian.transform.position = dian.transform.position;
    }

    #region 准星显示相关

    void Destroy()
    {
        isDestroy = true;
    }

    /// <summary>
    /// Shows either the default crosshair or the current one, not both; nothing changes while the
    /// reload indicator's showReloadIndicator flag is set.
    /// </summary>
    public void SetDefaultCrossfireEnable(bool isDefaultEnable)
    {
        if (reloadIndicator.showReloadIndicator)
        {
            return;
        }
        if (currCrosshair)
        {
            currCrosshair.Enable(!isDefaultEnable);
        }
        if (defaultCrosshair != null)
        {
            defaultCrosshair.Enable(isDefaultEnable);
        }
    }

    public void HideAllCrosshairs()
    {
        if (currCrosshair)
        {
            currCrosshair.Enable(false);
        }
        defaultCrosshair.Enable(false);
    }

    /// <summary>
    /// The reload indicator is hidden even when type has no registered crosshair; in that case the
    /// current crosshair is left as is.
    /// </summary>
    public void ShowUseItemCrosshair(CrosshairType type)
    {
        HideReloadIndicator();
        if (map.ContainsKey(type))
        {
            if (currCrosshair != null)
            {
                currCrosshair.Enable(false);
            }
            currCrosshair = map[type];
            currCrosshair.Enable(true);
        }
    }

    public void HideSniperCrosshair()
    {
        if (isDestroy)
        {
            return;
        }
        Crosshair ch = null;
        if (map.TryGetValue(CrosshairType.SnipeAim, out ch))
        {
            if (ch == currCrosshair)
            {
                if (ch.gameObject != null)
                {
                    ch.Enable(false);
                }
            }
        }
    }

    /// <summary>
    /// The new crosshair only becomes currCrosshair here and is not enabled; the old one is hidden
    /// and OtherAim gets its distance reset to 0. The reload indicator then follows
    /// weapon.IsReloading, so switching to a weapon mid-reload shows it.
    /// </summary>
    public void ChangeWeaponCrosshair(HWeapon weapon, bool isDefaultEnable = true)
    {
        WeaponType type = weapon._type;
        switch (type)
        {
            case WeaponType.Snipe:
                if (map.ContainsKey(CrosshairType.SnipeAim))
                {
                    if (currCrosshair)
                    {
                        currCrosshair.Enable(false);
                    }
                    currCrosshair = map[CrosshairType.SnipeAim];
                }
                break;
            default:
                if (map.ContainsKey(CrosshairType.OtherAim))
                {
                    if (currCrosshair)
                    {
                        currCrosshair.Enable(false);
                    }
                    currCrosshair = map[CrosshairType.OtherAim];
                    currCrosshair.SetCrosshairDistance(0);
                }
                break;
        }

        if (weapon.IsReloading)
        {
            ShowReloadIndicator(weapon);
        }
        else
        {
            HideReloadIndicator();
        }
    }

    /// <summary>
    /// Visibility is settled by SetDefaultCrossfireEnable: with the default true, the default
    /// crosshair shows and the newly picked one stays hidden.
    /// </summary>
    public void ChangeWeaponSubCrosshair(WeaponType _type, bool isDefaultEnable = true)
    {
        switch (_type)
        {
            case WeaponType.Rocket:
                if (map.ContainsKey(CrosshairType.RocketAim))
                {
                    if (currCrosshair)
                    {
                        currCrosshair.Enable(false);
                    }
                    currCrosshair = map[CrosshairType.RocketAim];
                }
                break;

            case WeaponType.LightingGun:
                if (map.ContainsKey(CrosshairType.LightAim))
                {
                    if (currCrosshair)
                    {
                        currCrosshair.Enable(false);
                    }
                    currCrosshair = map[CrosshairType.LightAim];
                    Crosshair_Lighting LGchair = currCrosshair.GetComponent<Crosshair_Lighting>();
                }
                break;

            default:
                if (map.ContainsKey(CrosshairType.OtherAim))
                {
                    if (currCrosshair)
                    {
                        currCrosshair.Enable(false);
                    }
                    currCrosshair = map[CrosshairType.OtherAim];
                }
                break;
        }

        SetDefaultCrossfireEnable(isDefaultEnable);
    }

    public void ShowReloadIndicator(HWeapon weapon)
    {
        reloadIndicator.gameObject.SetActive(true);
        // Passes the full reload time and _reloadTime minus CurrReloadTime, e.g. 2.0 and 0.5 give
        // 2.0 and 1.5.
        reloadIndicator.SetReloadTime(weapon._reloadTime, weapon._reloadTime - weapon.CurrReloadTime);
    }

    public void HideReloadIndicator()
    {
        if (isDestroy)
        {
            return;
        }
        if (reloadIndicator != null && reloadIndicator.gameObject != null)
        {
            reloadIndicator.showReloadIndicator = false;
            reloadIndicator.gameObject.SetActive(false);            
        }
    }
    /// <summary>
    /// 画出当前准星，显示准星使用CrosshairManager.Instance.currCrosshair.Enable()方法
    /// </summary>
    /// <param name="accuracy"></param>
    public void DrawCrosshair(float accuracy)
    {
        // enabled is the component's own flag, not the GameObject active state that
        // Crosshair.Enable sets.
        if (currCrosshair && currCrosshair.enabled)
        {
            currCrosshair.DrawCSCrosshair(accuracy);
        }
    }
    #endregion

    public bool isSnipeScopeVisible()
    {
        return map.ContainsKey(CrosshairType.SnipeAim) && map[CrosshairType.SnipeAim].IsEnable();
    }

    #region cool down

    public void ShowCoolDown(float cdTime)
    {
        currCrosshair.ShowCoolDown(cdTime);
    }

    public void StopCoolDown()
    {
        currCrosshair.StopCoolDown();
    }
    #endregion

    public void OnHitTarget()
    {
        // Replays hitBlood from its start on layer 0, so quick repeated hits restart it; skipped
        // while the animator's GameObject is inactive.
        if (_animator.gameObject.activeSelf)
        {
            _animator.Play("hitBlood", 0, 00f);
        }
    }

    #region player status
    public void OnPlayerStateChange()
    {

    }
    #endregion

    public void OnFireAmmo()
    {
        currCrosshair.OnFireAmmo();
    }

    /// <summary>
    /// 狙击枪射击抖动准星
    /// </summary>
    public void ShowSinperRecoil()
    {
        currCrosshair.RecoilEffect();
    }

    public void ShowBx()
    {
        currCrosshair.BxEffext();
    }

    public void QuitBx()
    {
        currCrosshair.QuitBX();
    }

    public void ShowMoveAni(float x, float y)
    {
        currCrosshair.ShowMoveAni(x, y);
    }
}
