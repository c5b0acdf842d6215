/*
 * Shows on-screen arrows pointing toward registered enemies, with one instantiated indicator per
 * Pawn kept in a dictionary that Add fills and Remove empties. ShowDirect and Hide handle only
 * pawns whose owner type is Sniper. For each, they measure the angle between the local player's
 * master-weapon direction and the line from the weapon origin to the pawn, and treat anything
 * within half the main camera's field of view as on screen. Otherwise, ShowDirect activates the
 * arrow and rotates it by the yaw difference between player and pawn. Update runs Hide each frame
 * while a local player exists, and the weapon reference cached in Awake is fetched again whenever
 * it is null.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixvovik;
using DG.Tweening;
using System;

/// <summary>
/// Pairs an image with a start time; froms has room for eight of these.
/// </summary>
public class DamageFrom
{
    public UnityEngine.UI.Image image;
    public float start;
}
public class DamageFromIndicator : MonoBehaviour
{
    #region 变量
    /// <summary>
    /// Parent for every indicator created by Add, taken in Awake from the UI manager's
    /// damageFromIndicator object.
    /// </summary>
    protected RectTransform _canvasTransform;
    public DamageFrom[] froms = new DamageFrom[8];
    public GameObject indicateDirection;
    private const float Constant_DisplayDuration = 1f;
    #endregion

    /// <summary>
    /// Maps each tracked enemy to its indicator object; a pawn can be registered only once, since
    /// Dictionary.Add throws on a duplicate key.
    /// </summary>
    Dictionary<Pawn, GameObject> _DamageFromIndicator = new Dictionary<Pawn, GameObject>();
    public void Add(Pawn enemy)
    {
        // Instantiated with worldPositionStays false so the copy keeps its prefab-local layout
        // under the canvas; it starts hidden until ShowDirect finds the pawn off screen.
        GameObject g = UnityEngine.Object.Instantiate(indicateDirection);
        g.transform.SetParent(_canvasTransform, false);
        _DamageFromIndicator.Add(enemy, g);
        g.gameObject.SetActive(false);
    }
    private void Awake()
    {
        // Awake depends on PVEUIManager and a local player already existing, since no null checks
        // are made here.
        _canvasTransform = PVEUIManager.Instance.indicator.damageFromIndicator.GetComponent<RectTransform>();
        playerWeapon = ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon;
    }
    private void Update()
    {
        // Nothing runs before a local player exists, since Hide reads that player's weapon.
        if (ActorManager.Instance.LocalPlayer != null)
        {
            Hide();
        }
    }

    void Hide()
    {
        foreach (KeyValuePair<Pawn, GameObject> pair in _DamageFromIndicator)
        {
            // Non-sniper pawns are skipped here and in ShowDirect.
            if (pair.Key.AIAgent.AcOwner.Type != SPawnType.Sniper)
            {
                continue;
            }
            if (playerWeapon == null)
            {
                playerWeapon = ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon;
            }
            Vector3 playerTurretDir = playerWeapon.Direction;
            Vector3 pawnDir = pair.Key.gameObject.transform.position - playerWeapon.Origin;
            float turretAngle = Vector3.Angle(playerTurretDir, pawnDir);
            // Camera.fieldOfView is the vertical angle, so with 60 degrees a pawn within 30
            // degrees of the aim direction counts as in view.
            if (turretAngle <= Camera.main.fieldOfView / 2)
            {
                HideAll(pair.Key);
            }
        }
    }

    /// <summary>
    /// Rotates every registered indicator, sniper or not, and uses the cached playerWeapon without
    /// fetching it again.
    /// </summary>
    public void RotateIconDirect()
    {
        foreach (KeyValuePair<Pawn, GameObject> pair in _DamageFromIndicator)
        {
            Vector3 pawnDir = Quaternion.LookRotation(pair.Key.gameObject.transform.position - ActorManager.Instance.LocalPlayer.transform.position).eulerAngles;
            Vector3 playerDir = ActorManager.Instance.LocalPlayer.transform.eulerAngles;
            // Brings both yaw values into the 0 to 360 range before they are subtracted.
            if (pawnDir.y > 360)
            {
                pawnDir.y -= 360;
            }
            else if (pawnDir.y < 0)
            {
                pawnDir.y += 360;
            }
            if (playerDir.y > 360)
            {
                playerDir.y -= 360;
            }
            else if (playerDir.y < 0)
            {
                playerDir.y += 360;
            }
            Vector3 playerTurretDir = playerWeapon.Direction;
            Vector3 pawnDir1 = pair.Key.gameObject.transform.position - playerWeapon.Origin;
            // When the aim points higher than the direction to the pawn, the rotation sign is
            // flipped. For example, player yaw 90 and pawn yaw 30 give -60 degrees if the pawn is
            // below the aim and 60 otherwise.
            if (playerTurretDir.normalized.y > pawnDir1.normalized.y)
            {
                pair.Value.gameObject.transform.eulerAngles = new Vector3(0, 0, -(playerDir.y - pawnDir.y));
            }
            else
            {
                pair.Value.gameObject.transform.eulerAngles = new Vector3(0, 0, (playerDir.y - pawnDir.y));
            }
        }
    }

    void Show(Pawn enemy)
    {
        // Unregistered pawns are ignored.
        if (_DamageFromIndicator.ContainsKey(enemy))
        {
            GameObject g;
            _DamageFromIndicator.TryGetValue(enemy, out g);
            g.gameObject.SetActive(true);
        }
    }

    void ShowColor()
    {
        foreach (KeyValuePair<Pawn, GameObject> pair in _DamageFromIndicator)
        {
        }
    }
    private HWeapon playerWeapon;
    public void ShowDirect()
    {
        foreach (KeyValuePair<Pawn, GameObject> pair in _DamageFromIndicator)
        {
            if (pair.Key.AIAgent.AcOwner.Type != SPawnType.Sniper)
            {
                continue;
            }
            if (playerWeapon == null)
            {
                playerWeapon = ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon;
            }
            // Yaw of the line from the player to the pawn, compared below with the player's own
            // yaw; here the two are subtracted without the range adjustment RotateIconDirect
            // applies.
            Vector3 pawnDir = Quaternion.LookRotation(pair.Key.gameObject.transform.position - ActorManager.Instance.LocalPlayer.transform.position).eulerAngles;
            Vector3 playerDir = ActorManager.Instance.LocalPlayer.transform.eulerAngles;

            Vector3 playerTurretDir = playerWeapon.Direction;
            Vector3 pawnDir1 = pair.Key.gameObject.transform.position - playerWeapon.Origin;
            float turretAngle = Vector3.Angle(playerTurretDir, pawnDir1);
            // In view: the pawn goes to HideAll and the rest is skipped, so its arrow's rotation
            // is not updated.
            if (turretAngle<= Camera.main.fieldOfView / 2)
            {
                HideAll(pair.Key);
                continue;
            }
            else
            {
                Show(pair.Key);
            }
            float distance = (pair.Key.gameObject.transform.position - ActorManager.Instance.LocalPlayer.transform.position).magnitude;
            // The indicator prefab must have a child named "from0Icon"; otherwise trans is null
            // and the assignments below fail.
            Transform trans = pair.Value.transform.FindChild("from0Icon");

            // A pawn below the aim gets its icon flipped and moved to the bottom of the arrow (y
            // -360); otherwise the icon stays upright at the top (y 360). The parent rotation sign
            // flips the same way as in RotateIconDirect.
            if (playerTurretDir.normalized.y > pawnDir1.normalized.y)
            {
                trans.localEulerAngles = new Vector3(0, 0, 180);
                trans.localPosition = new Vector3(0, -360, 0);
                pair.Value.gameObject.transform.eulerAngles = new Vector3(0, 0 , -(playerDir.y - pawnDir.y));
            }
            else
            {
                trans.localEulerAngles = new Vector3(0, 0, 0);
                trans.localPosition = new Vector3(0, 360, 0);
                pair.Value.gameObject.transform.eulerAngles = new Vector3(0, 0, (playerDir.y - pawnDir.y));
            }
        }
    }
    void ShowRotaBtn()
    {
        // Works only on the first alive pawn; an empty list does nothing.
        List<Pawn> enemys = Pawn.AlivedPawns;
        if (enemys.Count > 0)
        {
            Vector3 pawnDir = Quaternion.LookRotation(enemys[0].gameObject.transform.position - ActorManager.Instance.LocalPlayer.transform.position).eulerAngles;
            Vector3 playerDir = ActorManager.Instance.LocalPlayer.transform.eulerAngles;
            if (pawnDir.y > 360)
            {
                pawnDir.y -= 360;
            }
            else if (pawnDir.y < 0)
            {
                pawnDir.y += 360;
            }
            if (playerDir.y > 360)
            {
                playerDir.y -= 360;
            }
            else if (playerDir.y < 0)
            {
                playerDir.y += 360;
            }
            float deltaAngle = playerDir.y - pawnDir.y;
            // Folds a negative difference into a positive angle: -200 becomes 160 and -90 becomes
            // 90, while positive values such as 270 stay as they are.
            if (deltaAngle < 0)
            {
                if (deltaAngle < -180)
                {
                    deltaAngle += 360;
                }
                else
                {
                    deltaAngle = Mathf.Abs(deltaAngle);
                }
            }
        }
    }

    public void HideAll(Pawn enemy)
    {
    }

    public void Remove(Pawn enemy)
    {
        // Destroys the indicator object before dropping the entry; unknown pawns are ignored.
        if (_DamageFromIndicator.ContainsKey(enemy))
        {
            Destroy(_DamageFromIndicator[enemy]);
            _DamageFromIndicator.Remove(enemy);
        }
    }
}
