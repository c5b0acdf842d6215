/*
 * Runs a breath-hold gauge drawn as an image fill. BattleControl press callbacks set isPressing.
 * Update, which is skipped while BtManager reports isInBt, drains the fill during a press and
 * refills it otherwise, using unscaled time and tinting by band. When the fill reaches zero, a
 * cooldown pulses the glow and forces a calm heartbeat. When the cooldown ends, the press is
 * dropped and the fill is nudged above zero.
 */
using UnityEngine;
using Ixvovik;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class HeartChanged : MonoBehaviour {

    /// <summary>
    /// Band last visited by Update. Only Increse is ever compared, to catch the frame on which a
    /// refill reaches full.
    /// </summary>
    private enum HeartState
    {

        Full, Reduce, Increse,CD
    }

    public Image ProcessImage;
    public static HeartChanged Instance;
    public bool isPressing;



    private HeartState currentState;
    public GameObject Heart;

    /// <summary>
    /// Assigned in Start. With FullPower 100, ReduceSpeed 20 empties a full gauge in 5 s of
    /// holding, and IncressSpeed 10 refills it in 10 s.
    /// </summary>
    private float FullPower;
    private float ReduceSpeed;
    private float IncressSpeed;
    private float CD;
    public bool isInCD;
    AIPlayerBase player;
    public Image HeartBG;
    public Image faguang;
    Tweener t;
    public Color Gray = Color.gray;
    public Color Yellow = Color.yellow;
    public Color Red = Color.red;
    public Color White = Color.white;

    /// <summary>
    /// Seconds left in the empty-gauge cooldown. It starts at 5, the same as CD, and is reset to CD
    /// whenever the cooldown ends.
    /// </summary>
    float CDRemain = 5f;

    /// <summary>
    /// Limits InterraptHoldBreath to one call per emptying. It is set again when the cooldown ends
    /// or the press is released.
    /// </summary>
    bool isfirstEndHoldBreath = true;

    Coroutine activeFalseRoutine;

    public event System.Action OnHoldComplete;

    bool fite = true;



    void Awake()
    {
        if (Instance == null)
        {
          Instance= this.GetComponent<HeartChanged>();
        }
    }
	void Start () {
        BattleControl.Instance.OnPressInit += OnPressDown;
        BattleControl.Instance.OnPressFIreUp += OnPressUp;
       
        // The glow fades to alpha 0.1 over 0.8 s, loops forever and ignores time scale. It is kept
        // alive and starts paused so the empty branch can replay it.
        t = faguang.DOFade(0.1f, 0.8f).SetLoops(-1).SetUpdate(true).SetAutoKill(false).SetEase(Ease.InOutBounce).Pause();
        WeaponData w = UserRoleManager.Instance.userRoleInfo.GetPrimaryWeapon();
        FullPower = 100;
        ReduceSpeed =20;
        IncressSpeed = 10;
        CD = 5;
	}

    /// <summary>
    /// Power is the fill times FullPower: a fill of 0.5 reads 50, and writing 30 sets the fill to
    /// 0.3.
    /// </summary>
    public float Power
    {
        get
        {
            return ProcessImage.fillAmount * FullPower;
        }
        set
        {
            ProcessImage.fillAmount = value / FullPower;
        }
    }

   

	void Update () {
        if (!BtManager.Instance.isInBt)
        {

            if (ProcessImage.fillAmount >= 1)
            {

                if (isPressing)
                {
                    Power = Power - Time.unscaledDeltaTime * ReduceSpeed;
                    // A press at full cancels the pending hide, so Heart stays visible.
                    if (activeFalseRoutine != null)
                    {
                        BtManager.Instance.StopCoroutine(activeFalseRoutine);
                        activeFalseRoutine = null;
                    }
                }
                // Only the first frame arriving from Increse schedules the hide, because
                // currentState becomes Full right after.
                if (currentState == HeartState.Increse)
                {
                    activeFalseRoutine = BtManager.Instance.StartCoroutine(ActiveFalse());
                }
             
                currentState = HeartState.Full;

            }
            else if (ProcessImage.fillAmount < 1 && ProcessImage.fillAmount > 0.1f)
            {



                if (isPressing)
                {
                    // The 0.3 s colour tweens use SetUpdate(true), so they still run when time
                    // scale is zero.
                    ProcessImage.DOColor(Yellow, 0.3f).SetUpdate(true);
                    Power = Power - Time.unscaledDeltaTime * ReduceSpeed;
                    currentState = HeartState.Reduce;
                }
                else
                {
                    ProcessImage.DOColor(White, 0.3f).SetUpdate(true);
                    Power = Power + Time.unscaledDeltaTime * IncressSpeed;
                    currentState = HeartState.Increse;
                }
                HeartBG.DOColor(Gray, 0.3f).SetUpdate(true);
            }
            else if (ProcessImage.fillAmount <= 0.1f && ProcessImage.fillAmount > 0)
            {
                // With a press, the gauge keeps draining unless isInCD is set, meaning OnPressUp
                // saw the release at or below 0.1; in that case it refills instead. Any frame in
                // this band without a press clears isInCD.
                if (isPressing)
                {
                    if (!isInCD)
                    {
                        Power = Power - Time.unscaledDeltaTime * ReduceSpeed;
                        ProcessImage.DOColor(Yellow, 0.3f).SetUpdate(true);
                        HeartBG.DOColor(Red, 0.3f).SetUpdate(true);
                    }
                    else
                    {
                        Power = Power + Time.unscaledDeltaTime * IncressSpeed;
                        ProcessImage.DOColor(White, 0.3f).SetUpdate(true);
                        HeartBG.DOColor(Gray, 0.3f).SetUpdate(true);
                    }

                }
                else
                {
                    isInCD = false;
                    Power = Power + Time.unscaledDeltaTime * IncressSpeed;
                    ProcessImage.DOColor(White, 0.3f).SetUpdate(true);
                    HeartBG.DOColor(Gray, 0.3f).SetUpdate(true);
                }
                currentState = HeartState.CD;
                faguang.gameObject.SetActive(false);

            }
            else if (ProcessImage.fillAmount <= 0)
            {
                faguang.gameObject.SetActive(true);
                t.PlayForward();

                CDRemain -= Time.unscaledDeltaTime;
                HeartCD heartcd = this.transform.Find("PlayerControl/Bottom").GetComponent<HeartCD>();
                if (isfirstEndHoldBreath)
                {
                    heartcd.InterraptHoldBreath();
                    isfirstEndHoldBreath = false;
                }
                HeartBeatingManager.Instance.RealHeartBeatValue = 60;
                HeartBeatingManager.Instance.SetHeartSta(HeartSta.Clam);
                // Ending the cooldown adds one frame of refill so the fill leaves zero. At 60 fps
                // that is about 0.17 power, a fill near 0.0017, which lands in the low band.
                if (CDRemain <= 0)
                {
                    CDRemain = CD;
                    ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.PlayBreath_02();
                    isPressing = false;
                    Power = Power + Time.unscaledDeltaTime * IncressSpeed;
                    isfirstEndHoldBreath = true;

                }
            }
        }
      
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the hide is delayed while time scale is zero.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1);
        Heart.SetActive(false);
    }
    void OnPressUp()
    {
        isPressing = false;
        isfirstEndHoldBreath = true;

        if (ProcessImage.fillAmount > 0.1f)
        {
            isInCD = false;
        }
        else
        {
            isInCD = true; ;
        }

        HeartBeatingManager.Instance.SetHeartSta(HeartSta.Clam);
    }

    /// <summary>
    /// lastIsInterRupt is cleared on every press, but the sound, isPressing, Heart and the
    /// hold-breath state change only apply outside isInBt.
    /// </summary>
    void OnPressDown()
    {
        BattleControl.Instance.lastIsInterRupt = false;
        if (!BtManager.Instance.isInBt)
        {
            ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.PlayBreath_01();
            isPressing = true;
            Heart.SetActive(true);


             HeartBeatingManager.Instance.SetHeartSta(HeartSta.HoldBreath);
        }
    }
   
}
