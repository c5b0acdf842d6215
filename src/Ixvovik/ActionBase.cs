/*
 * Base component for one AI action. It hashes its animation name once and plays it on entry. When
 * _movebyManual is set, it moves the owner forward on enter and on each update, at a speed shaped
 * by a curve over the animation's play time. Init must run before the other hooks, because they
 * all reach the owner through _aiOwner.
 */
using UnityEngine;

namespace Ixvovik
{
    public class ActionBase : MonoBehaviour
    {
        public string _name;
        public string _aniName;
        protected int _aniCode;

        protected AIAgent _aiOwner;

        public bool _movebyManual;

        public float _maxSpeed;

        public int _hitCount;

        public AnimationCurve _moveSpeedCurve;

        [Header("Parameters for mmeffect---------------------------------")]
        public string _effectId;

        protected virtual void Awake()
        {
            // "Base." is prepended, so _aniName is given without the layer prefix; for example,
            // "Attack" hashes "Base.Attack".
            _aniCode = Animator.StringToHash("Base." + _aniName);
        }

        public virtual void Init(HObject owner)
        {
            // An owner that is not an AIAgent leaves _aiOwner null.
            _aiOwner = owner as AIAgent;
        }

        public virtual void OnActionEnter()
        {
            PlayAnimation();

            if (_movebyManual)
            {
                // The speed is _maxSpeed times the curve value at the current play time; for
                // example, a _maxSpeed of 6 with a curve value of 0.5 gives 3.
                _aiOwner.AcOwner._speed.Value = _maxSpeed * _moveSpeedCurve.Evaluate(_aiOwner.AcOwner._aniAgent.GetPlayTime());

                _aiOwner.AcOwner._moveAgent.Move(_aiOwner.cachedTr.forward, -2);
            }
        }

        public virtual void OnActionUpdate()
        {
            if (_movebyManual)
            {
                _aiOwner.AcOwner._speed.Value = _maxSpeed * _moveSpeedCurve.Evaluate(_aiOwner.AcOwner._aniAgent.GetPlayTime());

                _aiOwner.AcOwner._moveAgent.Move(_aiOwner.cachedTr.forward, -2);
            }
        }

        public virtual void PlayAnimation()
        {
            _aiOwner.AcOwner._aniAgent.Play(_aniCode, 0);
        }

        public virtual void OnActionEnd()
        {

        }

        public virtual void OnAniOver()
        {
            OnActionEnd();
        }

        public virtual void OnActionQuit()
        {
            _aiOwner.AcOwner._moveAgent.StopMove();
        }

        public virtual void OnActionEvent(ActionEvent evt)
        {
        }
    }
}
