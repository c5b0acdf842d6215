using UnityEngine;
using Ixvovik;

/// <summary>
/// Boss grenade throw. Unless in cooldown, PrepareCast starts the charge sound and pre-throw
/// animation and creates the grenade for _skillType if none is held. It parents the grenade to the
/// head or, for the super grenade, the back, configures its BallController, aims at the local
/// player's bunker or the player, and shows a warning chosen by damage range. DoCast plays the
/// throw animation, and 0.3 s later ThrowJet detaches the grenade and launches it on a computed
/// ballistic arc. Until the throw, the grenade in _ball is owned here, and cancelling or the
/// owner's death destroys it.
/// </summary>
public class ThrowSuperBomb : HSkillRoutine {
    private GameObject _ball;
    private GameObject _rangeDrawer;
    public float lob = 1.4f;
    protected BossAgent_Ball _ballball;
    /// <summary>
    /// This is true from OnPrepare until ThrowJet releases the grenade; OnOwnerDie only kills a
    /// grenade while it holds.
    /// </summary>
    protected bool _canHurt;

    private Vector3 _targetPosition;
    private bool _drawLine;

    /// <summary>
    /// Compared with _skillType; any value other than WormGrenade and WormSuperGrenade loads the
    /// SuperBall prefab.
    /// </summary>
    public enum bombType
    {
        NONE = 0,
        ZombieEyeGrenade = 1 ,
        WormGrenade = 2 ,
        WormSuperGrenade = 3,
    }

    public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType) {
        base.InitWithData(owner, skillBase, skillPower, sType);

        _ballball = owner as BossAgent_Ball;
    }

    protected override void OnPrepare() {
        _canHurt = true;

        base.OnPrepare();
    }

    public override void Awake() {
        base.Awake();
        EventDispatcher.RegEvent("SomeEnemyDead", OnOwnerDie);
    }

    public override void OnDestroy() {
        EventDispatcher.UnRegEvent("SomeEnemyDead", OnOwnerDie);
        base.OnDestroy();
    }

    protected override void OnCancel() {
        base.OnCancel();
        
        (_owner as AIBehaviorAgent).BSndEffect.StopPlayCharge();
        // Cancelling starts the cooldown from now, as if the skill had been cast.
        _lastCastTime = Time.time;
        _inCD = true;

        if (null != _ball) {
            _ball.SetActive(false);
            GameObject.Destroy(_ball);
            _ball = null;
        }
    }

    protected override void PrepareCast() {
        base.PrepareCast();

        if (_inCD) {
            SetNextState(State.NONE);
            return;
        }
        (_owner as AIBehaviorAgent).BSndEffect.PlayCharge();
        if(_skillType != (int)bombType.WormSuperGrenade)
            (_owner as AIBehaviorAgent).AniAgent.animator.Play("Base.Grenade.Pre");
        else
            (_owner as AIBehaviorAgent).AniAgent.animator.Play("Base.SuperGrenade.Pre");

        // A grenade still held from an earlier prepare is reused as it is.
        if (null == _ball) {
            _ball = GetGrenadePrefabByType();
            if (_skillType != (int)bombType.WormSuperGrenade)
                _ball.transform.parent = _owner.AcOwner._head;
            else
                _ball.transform.parent = _owner.AcOwner._back;
            _ball.transform.localPosition = Vector3.zero;

            BallController ballController = _ball.GetComponent<BallController>();
            ballController.Init(_id);
            ballController._damage = _damage;
            ballController._damageRadius = _damageRange;
            ballController._acOwner = _owner.AcOwner;
        }

         Bunker b = (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer).CurrentBunker; 
         if( b == null)
         {
             _targetPosition = ActorManager.Instance.LocalPlayer.transform.position;
         }
         else
         {
             _targetPosition = b.gameObject.transform.position;
         }

        // A range below 500 shows the jet warning and one above 500 shows the other warning;
        // exactly 500 shows neither.
        if(_damageRange < 500f)
        {
            PVEUIManager.Instance.indicator.warningIndicator.ShowJetWarning();
        }
        else if(_damageRange > 500f)
        {
            PVEUIManager.Instance.indicator.warningIndicator.ShowOtherWarning();
        }
    }
    public object[] OnOwnerDie(bool callBack, object[] options) {
        var role = options [0] as AIAgent;
        // The event fires for any dead enemy. Only the owner's own death, while a hurtful grenade
        // is held, kills the grenade and cancels the cast.
        if (null != role && role == _owner && null != _ball && _canHurt) {
            _ball.GetComponent<BallController>().KillSelf();
            Cancel();
        }
        // This runs for every such event, so any enemy death removes the current range circle at
        // once.
        DestoryRang(0f);
        return null;
    }

    protected override void OnFinish() {
        (_owner as AIBehaviorAgent).BSndEffect.StopPlayCharge();
        base.OnFinish();
    }

    protected override void OnPost() {
        base.OnPost();

        if (null != _rangeDrawer) {
            GameObject.Destroy(_rangeDrawer, 3f);
        }
    }

    protected override void DoCast() {
        base.DoCast();
        if(_skillType != (int)bombType.WormSuperGrenade)
            (_owner as AIBehaviorAgent).AniAgent.animator.Play("Base.Grenade.Throw");
        else
            (_owner as AIBehaviorAgent).AniAgent.animator.Play("Base.SuperGrenade.Throw");
        _drawLine = false;

        if(_owner is AIBoss_Worm)
        {
            AIBoss_Worm boss = _owner as AIBoss_Worm;
            if(boss.HasBroken&&_id==6037)
            {
                OnCancel();
                return;
            }
                
        }
        Invoke("ThrowJet", 0.3f);
    }

    /// <summary>
    /// 根据起点终点求速度向量
    /// </summary>
    Vector3 CalcVelocity(Vector3 posFrom, Vector3 posTo) {
        // waitPoint is the flight time in physics steps: with fixedDeltaTime 0.02, Ceil(1/0.02) is
        // 50, and lob 1.4 gives 70 steps, or 1.4 s.
        var waitPoint = lob * Mathf.Ceil(1f / Time.fixedDeltaTime);
        Vector3 G = (Time.fixedDeltaTime * Time.fixedDeltaTime) * Physics.gravity;

        Vector3 from = posFrom;
        Vector3 to = posTo;

        // Solves to - from = n·v·dt + g·dt²·n(n+1)/2, the sum over n steps that each add gravity
        // to velocity before moving, so the body reaches posTo after n steps if nothing else acts
        // on it.
        Vector3 velocity = (from - to +
            (((waitPoint * waitPoint) + waitPoint) * G) / 2f) * -1 / waitPoint / Time.fixedDeltaTime;
        return velocity;
    }


    void ThrowJet() {
        if (null == _ball)
        {
           // If the grenade is gone, for example after a cancel in the 0.3 s gap, prepare runs
           // again; in cooldown it creates nothing and the throw is skipped.
           PrepareCast();
           if (null == _ball)
           {
               return;
           }
        }
        if((_owner as AIBehaviorAgent).BSndEffect != null)
        {
            (_owner as AIBehaviorAgent).BSndEffect.PlayAttack(-1);
        }

        _ball.transform.SetParent(null);

         // The aim point is 1 unit above the target, pulled 2.5 units back toward the grenade: a
         // ball at (0,3,0) and a target at (0,0,10) give about (0,1.72,7.61).
         UnityEngine.Vector3 f = CalcVelocity(_ball.transform.position, (_targetPosition-Vector3.down - (_targetPosition-_ball.transform.position).normalized*2.5f));

        Rigidbody ballRigidbody = _ball.GetComponent<Rigidbody>();
        ballRigidbody.isKinematic = false;
        ballRigidbody.useGravity = true;
        ballRigidbody.velocity = f;

        DrawRang();
        // The range circle drawn at the target is removed 2 s after the throw.
        DestoryRang(2f);
        
        BallController ballController = _ball.GetComponent<BallController>();
        ballController.Init(_id);
        ballController._damageRadius = _damageRange;
        ballController.Fire(_targetPosition);
        // Clearing _ball hands the grenade to its BallController, so later cancels or deaths no
        // longer destroy it.
        _ball = null;
        _canHurt = false;
    }

    GameObject GetGrenadePrefabByType()
    {
        GameObject grenadePrefab = null;
        if(_skillType==(int)bombType.WormGrenade)
            grenadePrefab = GameObject.Instantiate(ResManager.GetInstance().Load("Item/Boss_Worm_attack02")) as GameObject;
        else if(_skillType==(int)bombType.WormSuperGrenade)
            grenadePrefab = GameObject.Instantiate(ResManager.GetInstance().Load("Item/Boss_Worm_zadi")) as GameObject;
        else
            grenadePrefab = GameObject.Instantiate(ResManager.GetInstance().Load("Item/SuperBall")) as GameObject;
        return grenadePrefab;
    }

    void DrawRang()
    {
        if ( _owner.IsLocalPlayer || _owner.IsOfflinePlayer || _owner.IsClientPlayer)
            _rangeDrawer = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/ranger")) as GameObject;
        else
            _rangeDrawer = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/ranger_enemy")) as GameObject;

        _rangeDrawer.GetComponent<Projector>().orthographicSize = _damageRange;
        _rangeDrawer.transform.position += _targetPosition;
    }

    void DestoryRang(float delaytime)
    {
        if (null != _rangeDrawer) {
            GameObject.Destroy(_rangeDrawer, delaytime);
        }
    }
}
