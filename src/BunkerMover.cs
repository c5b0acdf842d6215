/*
 * Moves an agent into cover at a Bunker through states advanced by Update. The agent turns toward
 * the bunker's _rightBunker point (PreMoving), walks straight to the cover position at the
 * bunker's PlayerSpeed (Moving), turns toward TargetBornPoint (PostMoving), waits slideWalkTime
 * (Crouch), and then reports the end in UnMoving. The camera follows the body while it turns. On
 * jump bunkers AutoPhysical does the travel, and on scene-change bunkers the agent is placed on
 * the cover point at once.
 */
using UnityEngine;

public class BunkerMover : Mover
{
    [HideInInspector]
    public Bunker moveDestBunker;

    [HideInInspector]
    public Vector3 moveStartPoint;

    [HideInInspector]
    public Vector3 moveDestination;
    [HideInInspector]
    public Vector3 TargetmoveDestination;
    private Vector3 moveDirection;

    public float moveSpeed = 2.0f;

    public float postMoveRotateSpeed = 180f;

    private float moveNowYaw;
    private float moveDesiredYaw;
    private float moveDesiredPitch;

    private float preMoveRotateSpeed;

    private Ixvovik.AIAgent _owner;

    private int slideDir = 2;
    /// <summary>
    /// A value of -1 means no slide, so IsSliding is false. OnBeginSlide sets 0 or 1, and Stop and
    /// OnMoveEnd return it to -1 with slideDir at 2.
    /// </summary>
    private int slideType = -1;
    public float slideDuration = 0.3f;

    public float slideWalkTime = 0.2f;

    private RotateType _rotateType;
    private RotateType _rotateTypeX;
    private Vector3 RateAngle;
    private float startSlideTime;
    private bool slideAnim;
    private bool IsStartRotate;
    private bool IsRotaion;
    private float Epsilon;
    private float moveEndYaw;
    public bool IsSliding
    {
        get
        {
            return slideType >= 0;
        }
    }

    public override void Init(PVEMoveAgent agent)
    {
        base.Init(agent);
        _owner = agent.Owner;
    }

    /// <summary>
    /// Copies the per-move tuning from info and enters PreMoving. Walking speed and both turn
    /// speeds are read from the bunker itself, so moveSpeed set here only feeds GetSliderDis.
    /// </summary>
    public override void Start(PVEMoveAgent.MoveInfo info)
    {
        preMoveRotateSpeed = info.PreMoveRotateSpeed;
        postMoveRotateSpeed = info.PostMoveRotateSpeed;
        moveSpeed = info.MoveSpeed;
        slideDuration = info.SlideDuration;
        slideWalkTime = info.SlideWalkDuration;
        moveDestBunker = info.curBunker;
        _rotateType = RotateType.middle;
        _rotateTypeX = RotateType.middle;
        OnPreMoveBegin();
        return;
    }

    public override void Update()
    {
        if (curMoveState == MoveState.MoveState_PreMoving)
        {
            // The camera is locked on every PreMoving frame while the body turns; PreLookAtTarget
            // switches to Moving once the rotation matches.
            PVECameraController.Instance.LockCamera();
            PreLookAtTarget(GetLookAtTargetEuler(_moveAgent.CacheTransform, moveDestBunker._rightBunker.transform.position), moveDestBunker.PreRotateSpeed);
        }
        else if (curMoveState == MoveState.MoveState_Moving)
        {
            UpdateMove();
        }
        else if (curMoveState == MoveState.MoveState_PostMoving)
        {
            // OnGoEnd runs on every PostMoving frame, not just once, until LookAtTarget completes
            // the turn and switches to Crouch.
            _moveAgent.OnGoEnd();
            this.LookAtTarget(GetLookAtTargetEuler(_moveAgent.CacheTransform, moveDestBunker.TargetBornPoint.transform.position), moveDestBunker.RotateSpeed);
        }
        else if (curMoveState == MoveState.MoveState_Crouch)
        {
            // slideAnim marks the first Crouch frame, so the wait is timed from entry. Example:
            // with slideWalkTime 0.2, the first frame more than 0.2 s after entry calls UnMoving.
            if (!slideAnim)
            {
                slideAnim = true;
                startSlideTime = Time.time;
            }

            if (Time.time - startSlideTime > slideWalkTime)
            {
                UnMoving();
            }
        }
    }

    public override void Stop()
    {
        curMoveState = MoveState.MoveState_UnMoving;
        slideType = -1;
        slideDir = 2;
    }

    void OnPreMoveBegin()
    {
        curMoveState = MoveState.MoveState_PreMoving;

        moveDestination = moveDestBunker.GetCoverPosition();

        moveStartPoint = _moveAgent.CacheTransform.position;
       
        // Both branches take yaw, pitch and RateAngle from the current rotation. Only a bunker
        // with a PreMoveTargetBornPoint also records that point's position.
        if (moveDestBunker.PreMoveTargetBornPoint != null)
        {
                moveDesiredYaw = _moveAgent.CacheTransform.eulerAngles.y;
                moveDesiredPitch = _moveAgent.CacheTransform.rotation.eulerAngles.x;
                RateAngle = _moveAgent.CacheTransform.rotation.eulerAngles;
            TargetmoveDestination = moveDestBunker.PreMoveTargetBornPoint.transform.position;

        }
        else
        {
            moveDesiredYaw = _moveAgent.CacheTransform.eulerAngles.y;
            moveDesiredPitch = _moveAgent.CacheTransform.rotation.eulerAngles.x;
            RateAngle = _moveAgent.CacheTransform.rotation.eulerAngles;
        }
        
        // isJumping is a one-shot flag on the bunker: UpdateMove starts AutoPhysical when it sees
        // the flag and then clears it.
        if(moveDestBunker.isJump)
        {
            moveDestBunker.isJumping = true;
        }
    }

    void OnPreMoveEnd()
    {
        PVECameraController.Instance.SetBaseCameraRotation(_moveAgent.gameObject.transform.eulerAngles.y,0);
        curMoveState = MoveState.MoveState_Moving;

        moveDirection = (moveDestination - _moveAgent.CacheTransform.position).normalized;

        _moveAgent.StartMoveAni();
    }

    void UpdateMove()
    {
        // The step is predicted before it is applied, so the arrival test can compare it with the
        // walk length. Example: PlayerSpeed 4 and deltaTime 0.02 give a 0.08-unit step.
        Vector3 curMoveFinalPosition = _moveAgent.CacheTransform.position + moveDirection * moveDestBunker.PlayerSpeed * Time.deltaTime;

        Vector3 remainedDir = curMoveFinalPosition - moveDestination;

        remainedDir.y = 0;
        // On jump bunkers AutoPhysical moves the agent, so arrival is tested on the agent's actual
        // position rather than the predicted step. The arrival branch calls autoJump.MoveEnd, so
        // the agent needs that component.
        if(moveDestBunker.isJump)
        {
            AutoPhysical autoJump = _moveAgent.GetComponent<AutoPhysical>();
            if(moveDestBunker.isJumping && autoJump != null)
            {
                autoJump.Init(_moveAgent.transform, moveDestBunker.transform);
                autoJump.Bign();
                moveDestBunker.isJumping = false;
            }
             
            float destSqrDis = (moveDestination - moveStartPoint).magnitude;
            float curSqrDis = (_moveAgent.CacheTransform.position - moveStartPoint).magnitude;
            if (curSqrDis >= destSqrDis )
            {
                autoJump.MoveEnd();
                _moveAgent.CacheTransform.position = moveDestination;
                OnMoveEnd();
            }
        }
        else if(moveDestBunker.IsChangeScene)
        {
            // No walking happens here: the effect plays and the agent lands on the cover point in
            // the same frame.
            GameRoutineAnimation.Instance.PlayUnAnimatorEffect();
            _moveAgent.CacheTransform.position = moveDestination;
            OnMoveEnd();
        }
        else
        {
            float destSqrDis = (moveDestination - moveStartPoint).magnitude;
            float curSqrDis = (curMoveFinalPosition - moveStartPoint).magnitude;
            // Arrival is when the length travelled from moveStartPoint reaches the start-to-cover
            // length. Example: with cover 5 units away, a predicted step 5.03 along snaps the
            // agent onto the cover point and ends the walk.
            if (curSqrDis >= destSqrDis)
            {
                _moveAgent.CacheTransform.position = moveDestination;
                OnMoveEnd();
            }
            else
            {
                DropToSurface(ref curMoveFinalPosition);

                _moveAgent.CacheTransform.position = curMoveFinalPosition;
            }
        }
    }
    /// <summary>
    /// Casts a 6-unit ray down from 3 units above the point against the building layer, so ground
    /// from 3 above to 3 below is found and the point moves onto it. On a miss the point keeps its
    /// original value.
    /// </summary>
    public void DropToSurface(ref Vector3 testPosition)
    {
        Vector3 orginPosition = testPosition;
        testPosition =  testPosition + Vector3.up * 3;
        Vector3 dir = Vector3.down;
        var color = new Color();
        Debug.DrawRay(testPosition, dir * 6, color, 0, true);
        Ray ray;
        ray = new Ray();
        ray.origin = testPosition;
        ray.direction = Vector3.down;
        LayerMask mask = 0;
        mask = 1 << LayerMask.NameToLayer("building");

        RaycastHit hitinfo;
        if (Physics.Raycast(ray, out hitinfo, 6, mask.value))
        {
            testPosition = hitinfo.point;

        }
        else
        {
            testPosition = orginPosition;
        }
    }

    void OnBeginSlide()
    {
        _owner.BeginSlide();

        // Random.Range(0, 10) yields 0 to 9, so 8 and 9, a 20% chance, pick slideType 1.
        if (Random.Range(0, 10) >= 8)
            slideType = 1;
        else
            slideType = 0;
    }

    int GetSlideDir()
    {
        return 0;
    }

    void OnMoveEnd()
    {
        curMoveState = MoveState.MoveState_PostMoving;
        PVECameraController.Instance.LockCamera();
        moveEndYaw = _moveAgent.CacheTransform.eulerAngles.y;
        slideType = -1;
        slideDir = 2;
        // For a non-rotating bunker, PlayerYaw is wrapped once into 0 to 360 and then shifted by
        // 360 so that it lies within 180 of the current yaw. Example: PlayerYaw 350 and current
        // yaw 10 differ by 340, so the target becomes -10.
        if (moveDestBunker.IsRotation==false)
        {
            moveDesiredYaw = moveDestBunker.PlayerYaw;
            moveNowYaw = _moveAgent.CacheTransform.eulerAngles.y;

            if (moveDesiredYaw > 360)
            {
                moveDesiredYaw -= 360;
            }
            else if (moveDesiredYaw < 0)
            {
                moveDesiredYaw += 360;
            }

            if (moveDesiredYaw > moveNowYaw)
            {
                if (moveDesiredYaw - moveNowYaw > 180)
                {
                    moveDesiredYaw -= 360;
                }
            }
            else
            {
                if (moveDesiredYaw - moveNowYaw < -180)
                {
                    moveDesiredYaw += 360;
                }
            }
        }
        else
        {
            moveDesiredYaw = _moveAgent.CacheTransform.eulerAngles.y;
            moveDesiredPitch = _moveAgent.CacheTransform.rotation.eulerAngles.x;
            RateAngle = _moveAgent.CacheTransform.rotation.eulerAngles;
        }
        
        if (PVEUIManager.Instance.control.P1.transform.childCount == 1)
            PVEUIManager.Instance.control.PropIcon1.color = Color.white;
        if (PVEUIManager.Instance.control.P2.transform.childCount == 1)
            PVEUIManager.Instance.control.PropIcon2.color = Color.white;
        if (PVEUIManager.Instance.control.P3.transform.childCount == 1)
            PVEUIManager.Instance.control.PropIcon3.color = Color.white;
        PVEUIManager.Instance.control.top.FireIcon.sprite = PVEUIManager.Instance.control.Normal;
        PVEUIManager.Instance.control.PiercingCount.gameObject.SetActive(false);
        PVEUIManager.Instance.control.PartText.gameObject.SetActive(true);
        PVEUIManager.Instance.control.reload.gameObject.SetActive(true);
        PVEUIManager.Instance.control.reloadTotal.gameObject.SetActive(true);
    }

    public Quaternion GetLookAtTargetEuler(Transform self, Vector3 targetPoint)
    {
        var targetPoint2 = targetPoint - self.position;
        var r = Quaternion.LookRotation(targetPoint2);
        return r;

    }


    /// <summary>
    /// Each frame slerps by unscaledDeltaTime * speed of the remaining angle, so the turn eases out
    /// and keeps running when time is scaled down. Example: speed 5 over 0.02 s covers 10% of what
    /// remains. Within 0.1 the camera syncs and the state becomes Crouch.
    /// </summary>
    void LookAtTarget(Quaternion target, float speed)
    {
        var curRotate = target.eulerAngles;
        var curRotate2 =  _moveAgent.CacheTransform.rotation.eulerAngles;
        if ((curRotate - curRotate2).magnitude > 0.1f)
        {
            _moveAgent.CacheTransform.rotation = Quaternion.Slerp(_moveAgent.CacheTransform.rotation, target, Time.unscaledDeltaTime * speed);
            PVECameraController.Instance.Rotation = _moveAgent.CacheTransform.eulerAngles;
            PVECameraController.Instance.SetBaseCameraRotation(_moveAgent.CacheTransform.eulerAngles.y, -_moveAgent.CacheTransform.eulerAngles.x);
        }
        else
        {
            PVECameraController.Instance.Rotation = curRotate2;
            PVECameraController.Instance.SetBaseCameraRotation(curRotate2.y, -curRotate2.x);
            slideAnim = false;
            curMoveState = MoveState.MoveState_Crouch;
        }
    }

    /// <summary>
    /// Converges the same way as LookAtTarget but with Lerp, and on completion hands off to
    /// OnPreMoveEnd instead of Crouch.
    /// </summary>
    void PreLookAtTarget(Quaternion target, float speed)
    {
        var curRotate = target.eulerAngles;
        var curRotate2 = _moveAgent.CacheTransform.rotation.eulerAngles;
        if ((curRotate - curRotate2).magnitude > 0.1f)
        {
            _moveAgent.CacheTransform.rotation = Quaternion.Lerp(_moveAgent.CacheTransform.rotation, target, Time.unscaledDeltaTime * speed);
            PVECameraController.Instance.Rotation = _moveAgent.CacheTransform.eulerAngles;
            PVECameraController.Instance.SetBaseCameraRotation(_moveAgent.CacheTransform.eulerAngles.y, -_moveAgent.CacheTransform.eulerAngles.x);
        }
        else
        {
            PVECameraController.Instance.Rotation = _moveAgent.CacheTransform.eulerAngles;
            PVECameraController.Instance.SetBaseCameraRotation(_moveAgent.CacheTransform.eulerAngles.y, -_moveAgent.CacheTransform.eulerAngles.x);
            OnPreMoveEnd();
        }
    }

    void OnPostMoveEnd()
    {
        slideAnim = false;
        curMoveState = MoveState.MoveState_Crouch;
    }

    /// <summary>
    /// OnRateEnd runs first. When MoveAnimaitonID is nonzero the bunker's cutscene plays and
    /// OnMoveEnd waits for its callback; otherwise OnMoveEnd runs at once. The tutorial event is
    /// sent either way.
    /// </summary>
    void UnMoving()
    {
        curMoveState = MoveState.MoveState_UnMoving;

        _moveAgent.OnRateEnd();
        if(moveDestBunker.MoveAnimaitonID !=0)
        {
            GameRoutineAnimation.Instance.Playecutscenes(moveDestBunker.MoveAnimaitonID, () => { _moveAgent.OnMoveEnd();});
        }
        else
        {
            _moveAgent.OnMoveEnd();
        }
        EventDispatcher.SendEvent(TutorialEventType.Player_MoveEnd.ToString());
    }

    public bool IsPreMove()
    {
        return curMoveState == MoveState.MoveState_PreMoving;
    }

    public bool IsPostMove()
    {
        return curMoveState == MoveState.MoveState_PostMoving;
    }

    /// <summary>
    /// Slide length is speed times duration; with the defaults that is 2 * 0.3 = 0.6 units.
    /// </summary>
    public float GetSliderDis()
    {
        return moveSpeed * slideDuration;
    }
}
