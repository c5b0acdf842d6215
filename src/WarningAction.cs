/*
 * Plays an alert reaction in timed steps: after the config's fGuardDelay it enters a guard pose,
 * one second later it shows the pawn's warning UI and plays a shock sound, and once Delay has
 * elapsed it resumes movement and succeeds.
 */
using UnityEngine;
using Ixvovik;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class WarningAction : HAction {

    private float _startTime = 0.0f;
    private bool _hasShow = false;
    /// <summary>
    /// Replaced in EnterGuardState by fGuardTime plus a random extra of up to fRadomGuardTime.
    /// </summary>
    public float Delay = 2.5f;
    private bool _hasEnterWarning = false;
    private float _st = 0.0f;

    public override void OnStart() {
        _st = Time.time;
        _hasEnterWarning = false;
        _hasShow = false;
    }

    private void EnterGuardState() {
        // A config civilian type of 8 also calls BeThrowAeay on the Umbrella child.
        if(_aiAgent._botAIConfig.fCivilianType == 8) {
            transform.GetComponentInChildren<Umbrella>().BeThrowAeay();
        }
        
        Delay = _aiAgent._botAIConfig.fGuardTime + UnityEngine.Random.Range(0.0f, _aiAgent._botAIConfig.fRadomGuardTime);
        _aiAgent._botMoveAgent.PauseMove();

        // Squat and stand warning poses are chosen with about equal odds.
        float _rad = UnityEngine.Random.Range(0.0f, 1.0f);
        if(_rad > 0.5f) {
            _aiAgent.StateMech.SetNextState(AI_STATE.SquatWarning);
        } else {
            _aiAgent.StateMech.SetNextState(AI_STATE.StandWarning);
        }
        _aiAgent.WarningTriger = true;
        _startTime = Time.time;
    }

    private void ShowWarning() {
        if(_aiAgent.AcOwner.IsAlived) {
            _aiAgent.AcOwner.SelfUIAgent.ShowWarning();
            // Skipped for dead pawns; People pawns get the civilian shock sound, all others the
            // enemy one.
            SceneSoundEffect _type = (_aiAgent.AcOwner.Type == SPawnType.People) ? SceneSoundEffect.CivilianShockSE : SceneSoundEffect.EnemyShockSE;
            SceneSoundEffectManager.Instance.PlaySceneSEBySoundType(_type);
        }
    }

    public override TaskStatus OnUpdate() {
        // Until the guard delay passes the task only runs; _startTime is set on entry, so later
        // timing counts from there.
        if(!_hasEnterWarning && Time.time - _st > _aiAgent._botAIConfig.fGuardDelay) {
            _hasEnterWarning = true;
            EnterGuardState();
        } else if(!_hasEnterWarning) {
            return TaskStatus.Running;
        }

        if(Time.time - _startTime >= 1.0f && !_hasShow) {
            ShowWarning();
            _hasShow = true;
        }
    
        // With fGuardTime 3 and a random extra of 0.5, Delay is 3.5 and success comes 3.5 seconds
        // after entering guard.
        if(Time.time - _startTime < Delay) {
            return TaskStatus.Running;   
        } else {
            _aiAgent._botMoveAgent.ContinueMove(0);

            return TaskStatus.Success;
        }
    }
}
