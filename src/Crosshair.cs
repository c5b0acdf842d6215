/*
 * Base crosshair component: Enable and IsEnable set and read the GameObject's own active flag,
 * while every other virtual hook here is empty, so subclasses override only what they draw.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour
{
    /// <summary>
    /// Key under which CrosshairManager.Awake registers this crosshair; two children with the same
    /// type make that map.Add throw.
    /// </summary>
    public CrosshairType type;

    public virtual void Enable(bool isEnabled=true)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(isEnabled);
        }
    }

    public virtual bool IsEnable()
    {
        return this.gameObject.activeSelf;
    }

    public virtual void SetColor(Color color)
    {
    }

    public virtual void DrawCSCrosshair(float accuracy)
    {
    }

    public virtual void OnFireAmmo()
    { 
    }

    //开火冷却
    public virtual void ShowCoolDown(float cdTime)
    { 
    }

    public virtual void StopCoolDown()
    { 
    }


    public virtual void SetCrosshairDistance(float newDistance)
    {
    }

    //狙击枪后坐力
    public virtual void RecoilEffect()
    {
    }

    //屏闭
    public virtual void BxEffext()
    {
    }

    //退出屏闭
    public virtual void QuitBX()
    {
    }

    //狙击枪晃动
    public virtual void ShowMoveAni(float x, float y)
    {
    }
}
