/*
 * Plays a slowed-down bullet flight. SetFlyTrace freezes game time, moves the target pawn and all
 * its children to layer 20, hides the PVE UI, starts the start animation and hands the end
 * callback to BAE. Update measures unscaled real time, and once _totalTime seconds have passed it
 * places the effect at the end point, swaps to the end animator and triggers the target's ragdoll
 * death along the flight direction.
 */
using System;
using UnityEngine;
using System.Collections;

public class BulletFlyEffect_Animation : BulletFlyEffect {
    public float speed;
    public float forwardOffset;
    public BulletFlyEffect_AnimationEvent BAE;
    private Transform _cacheTransform;
    private Action ExcuteFunction;
    public Animator BulletFlyAnimationStart ;
    public Animator BulletFlyAnimationEnd;
    [Tooltip("这一枪头部的时间")]
    public float _totalTime=3f;
    private float _lastTime = 3f;
    private Pawn _TargetyPawn;

    private bool isMove = false;
    private void Awake()
    {
        _cacheTransform = transform;
    }
    public override void SetFlyTrace(Vector3 start, Vector3 end, Action endFuction,Pawn _pawn)
    {
        // With timeScale at 0 scaled time stops, which is why the timer uses
        // Time.realtimeSinceStartup.
        Time.timeScale = 0;

        if (_pawn != null)
        {
            _pawn.gameObject.layer = 20;
            Transform[] _ts = _pawn.GetComponentsInChildren<Transform>();
            foreach (var _t in _ts)
            {
                _t.gameObject.layer = 20;
            }
            this._TargetyPawn = _pawn;
        }
        base.SetFlyTrace(start, end);
        _lastTime = Time.realtimeSinceStartup;
        Vector3 dis = (end - start);
        float length = dis.magnitude;
        // Speed is set so the whole distance takes 5 seconds: a 50-unit trace gives 10 units per
        // second.
        this.speed = length / 5f;
        _cacheTransform.position = start + _cacheTransform.forward * forwardOffset;
        PVEUIManager.Instance.crosshairMng.gameObject.SetActive(false);
        PVEUIManager.Instance.indicator.gameObject.SetActive(false);
        PVEUIManager.Instance.Hide();
        BulletFlyAnimationEnd.gameObject.SetActive(false);
        if (BulletFlyAnimationStart != null)
        {
            BulletFlyAnimationStart.Play("Base Layer.bulletFlyEffect_Anim");
        }

        ExcuteFunction = endFuction;
        BAE.Add(this.ExcuteFunction);
        isMove = true;
	}
    private System.Collections.IEnumerator ExcuteAnimation(float time,Action endFuction)
    {
        // WaitForSeconds counts scaled time, so this wait cannot finish while timeScale is 0.
        yield return new WaitForSeconds(time);
        if (endFuction != null)
        {
            endFuction();
        }
        PVEUIManager.Instance.Show();
    }
    protected void OnTriggerEnter(Collider other)
    {
    }
    void Update ()
    {   
               
        if ((Time.realtimeSinceStartup - _lastTime) > _totalTime)
        {

                _cacheTransform.position = _end;
                BulletFlyAnimationStart.gameObject.SetActive(false);
                BulletFlyAnimationEnd.gameObject.SetActive(true);
            
            Vector3 forward = _end - _start;
            if (_TargetyPawn != null)
            {
                _TargetyPawn.AIAgent.AcOwner._ragdollAgent.ShowDead(null, forward, 25f,transform.position);
            }
        }
	}
}
