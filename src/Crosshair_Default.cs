/*
 * Default crosshair with an optional cool-down fill Image: enabling it or stopping the cool-down
 * sets the timer and fill to zero, while ShowCoolDown just stores cd as both cdTime and timer and
 * leaves the fill unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class Crosshair_Default : Crosshair
{
    private Image sprite;
    public Image coolDown;

    private float cdTime;
    private float timer = 0.0f;

    void Awake()
    {
        sprite = this.GetComponent<Image>();
    }

    public override void Enable(bool isEnabled)
    {
        base.Enable(isEnabled);
        if (isEnabled)
        {
            timer = 0;
            if (coolDown != null)
            {
                coolDown.fillAmount = 0.0f;
            }
        }
    }

    void FixedUpdate()
    {
        
    }

    //准星CD
    public override void ShowCoolDown(float cd)
    {
        cdTime = cd;
        timer = cd;
    }

    public override void StopCoolDown()
    {
        timer = 0;
        if (coolDown != null)
        {
            coolDown.fillAmount = 0.0f;
        }
    }
}
