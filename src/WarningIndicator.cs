/*
 * Drives timed warning panels on the UI. Each private Update helper checks its own flag, compares
 * elapsed Time.time against a stored start stamp and a duration, and then hides its panels. The
 * award countdown instead subtracts frame time from a remaining value and writes the whole seconds
 * left into a text label. A stored callback for props or award runs once when its timer ends and
 * is then cleared. CheckEnemy scans tagged enemies and picks a left or right warning from their
 * screen position.
 */
using UnityEngine;
using UnityEngine.UI;

//显示一个倒计时
public class WarningIndicator : MonoBehaviour
{
	public AudioClip bossEffect;
    /// <summary>
    /// Durations in seconds, each compared against the time passed since the matching start stamp.
    /// </summary>
    public float warningTime = 2f;
    public float bossWarningTime = 3;
    public float awardWarningTime = 3;
    public float propsWarningTime = 3;
    /// <summary>
    /// Duration for the BossDisable panel, measured from startWarningTime.
    /// </summary>
    public float disableTime = 2;

    //检测间隔，可能不需要每帧调用
    private float checkInterval = 2f;
    private float checkTime;

    //boss板块
    public AlphaTween warningLeft;
    public AlphaTween warningRight;
    public GameObject warningGrenade;
    public Image warningRPG;
    public Image warningBomb;
    public GameObject warningBoss;
    public GameObject warningGemBot;
    public GameObject DestoryGemBot;

    //奖励板块
    public GameObject warningAward;
    //道具板块
    public GameObject warningProps;
    //限制条件
    public GameObject warningBoom;
    public GameObject warningJet;
    public GameObject warningAOE;
    public GameObject BossDisable;
    public Label lb_Disable;
    public Text awardCountDown;

    /// <summary>
    /// Start stamps hold Time.time values from when a warning began; leftTime holds seconds still
    /// to run.
    /// </summary>
    private float startWarningTime;
    private float startBossWarningTime;
    private float startPropsWarningTime;
    private float leftTime;

    /// <summary>
    /// Each flag gates one Update helper, so a helper does nothing until its warning is marked
    /// active.
    /// </summary>
    private bool onWarning;
    private bool onBossWarning;
    private bool onDisableWarning;
    private bool onAwardWarning;
    private bool onPropsWarning;

    /// <summary>
    /// Each callback runs at most once per arming, because it is set to null right after it is
    /// invoked.
    /// </summary>
    private System.Action _awardWarningCallback;
    private System.Action _propsWarningCallback;
    private int bombWarningCount = 0;

    void Start()
    {
    }

    void Update()
    {
    }

    private void UpdateGrenadeAndRpg()
    {
        if (onWarning)
        {
            // For example, startWarningTime 10 and warningTime 2 hide the panels once Time.time
            // reaches 12.
            if (Time.time - startWarningTime >= warningTime)
            {
                onWarning = false;
                // All of these panels share one timer, so they are hidden together.
                warningGrenade.gameObject.SetActive(false);
                warningRPG.gameObject.SetActive(false);
                warningBoom.gameObject.SetActive(false);
                warningJet.gameObject.SetActive(false);
                warningAOE.gameObject.SetActive(false);
                warningGemBot.gameObject.SetActive(false); 
                DestoryGemBot.gameObject.SetActive(false); 
               
            }
        }
    }

    private void UpdateBossDisable()
    {
        if (onDisableWarning)
        {
            // Uses the same start stamp as the general warnings, but the separate disableTime
            // duration.
            if (Time.time - startWarningTime >= disableTime)
            {
                onDisableWarning = false;
                BossDisable.gameObject.SetActive(false);
            }
        }


    }

    private void UpdateBoss()
    {
        if (onBossWarning)
        {
            if (Time.time - startBossWarningTime >= bossWarningTime)
            {
                // The gem bot panel is hidden here as well, alongside the boss warning.
                HideBossWarning();
                warningGemBot.gameObject.SetActive(false);
                return;
            }
        }
    }

    private void UpdateProps()
    {
        if (onPropsWarning)
        {
            if (Time.time - startPropsWarningTime >= propsWarningTime)
            {
                HidePropsWarning();
                // The callback runs after the panel is hidden, then it is cleared so it cannot
                // fire again.
                if (_propsWarningCallback != null)
                {
                    _propsWarningCallback();
                    _propsWarningCallback = null;
                }
                return;
            }
        }
    }

    /// <summary>
    /// Last whole second shown by the award countdown, starting at 4.
    /// </summary>
    private int oldSecond = 4;


    private void UpdateAward()
    {
        if (onAwardWarning)
        {
            // Counts down using frame delta time, so the timer pauses while updates stop.
            leftTime -= Time.deltaTime;
            if (leftTime <= 0)
            {
                HideAwardWarning();
                if (_awardWarningCallback != null)
                {
                    _awardWarningCallback();
                    _awardWarningCallback = null;
                }
            }
            else
            {
                // Rounding up shows 3 for 2.3 and 1 for 0.4; 0 is never shown, because the branch
                // above catches it first.
                int second = (int)Mathf.Ceil(leftTime);
                awardCountDown.text = second + "";

                if (oldSecond != second)
                {
                    oldSecond = second;
                }
            }
        }
    }

    private void Play(AudioClip ac)
    {
        AudioSource aus = GetComponent<AudioSource>();
        // Without an AudioSource on this object, nothing plays.
        if (aus == null) return;
        // Stopping first cuts off any clip already playing before the new one is assigned.
        aus.Stop();
        aus.clip = ac;
        aus.loop = false;
        aus.Play();
    }

    //检测远处怪物
    private void CheckEnemy()
    {
        // Searches the whole scene on every call, which is why the check interval exists.
        GameObject[] zombies = GameObject.FindGameObjectsWithTag(Tags.mat_zombie);
        if (zombies != null)
        {
            for (int i = 0; i < zombies.Length; i++)
            {
                ActionController ac = zombies[i].GetComponent<ActionController>();
                if (ac != null)
                {
                    Vector3 cp = ac.transform.position;
                    // Only x is tested. For example, with Screen.width 1920, an x of 2000 gives a
                    // right-side warning, while enemies inside the screen trigger nothing.
                    Vector3 screenPoint = PVECameraController.Instance.Core.WorldToScreenPoint(cp);
                    if (screenPoint.x >= Screen.width)
                    {
                        ShowEnemyWarning(false);
                    }
                    else if (screenPoint.x <= 0)
                    {
                        ShowEnemyWarning(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// isLeft is true for enemies past the left edge and false for those past the right edge.
    /// </summary>
    private void ShowEnemyWarning(bool isLeft)
    {
 
    }

    //内存块破
    public void ShowPartBroken()
    { }

    //内存快要满了(过一定时间后就会破，这个时候警示)
    public void ShowBreaking()
    { }

    public void ShowBombWarning()
    {
    }
    public void CloseBombWarning(bool forceClose = false)
    {
    }
    public void ShowBoomWarning()
    {
    }
    public void ShowJetWarning()
    {
    }
    public void ShowGrenadeWarning()
    {
    }

    public void ShowOtherWarning()
    {

    }

    public void ShowBossWarning()
    {

    }

    public void ShowGemBotWarning()
    {
    }

    public void ShowDestory()
    {
    }

    public void ShowPropsWarning(System.Action callback)
    {
    }

    public void ShowAwardWarning(System.Action callback)
    {
    }

    public void HideAwardWarning()
    {
    }

    public void HideBossWarning()
    {
    }

    public void HidePropsWarning()
    {
    }

    public void ShowRPGWarning()
    {
    }

    public void HideAll()
    {
    }

    void OnDestroy()
    {
    }
}
