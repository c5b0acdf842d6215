/*
 * Attack action that, on entry, faces its target if there is one, plays the start effect for
 * _effectId and can run a close-up. The end and event hooks play the matching effects. The
 * close-up registers OnTimeOver as the SlowTime callback. That callback unregisters itself and
 * sends LookAtHero and ShowWorld. OnDestroy also unregisters it, so the callback cannot outlive
 * the component.
 */
using UnityEngine;

namespace Ixvovik
{
    public class AttackBase : ActionBase
    {
        public bool _needCloseUp;

        public string _bulletID;

        protected override void Awake()
        {
            base.Awake();
        }

        public override void OnActionEnter()
        {
            base.OnActionEnter();

            // With no target, the attack keeps its current facing.
            if (_aiOwner.Target != null)
            {
                _aiOwner.AcOwner._moveAgent.FaceTo(_aiOwner.Target.cachedTr);
            }

            _aiOwner.AcOwner.EffectAgent.PlayWhenStart(_effectId);

            if (_needCloseUp)
            {
                ShowCloseUp();
            }
        }

        public override void OnActionEnd()
        {
            base.OnActionEnd();

            _aiOwner.AcOwner.EffectAgent.PlayWhenEnd(_effectId);
        }

        public override void OnActionEvent(ActionEvent evt)
        {
            base.OnActionEvent(evt);

            _aiOwner.AcOwner.EffectAgent.PlayWhenEvent(_effectId);
        }

        protected virtual void ShowCloseUp()
        {          
            EventDispatcher.SendEventWithCallBack("SlowTime", OnTimeOver, true, 0.1f, 1.5f);

            _aiOwner.AcOwner.EffectAgent.Play("LookAt");


            EventDispatcher.SendEvent("ShowCloseUp");
        }

        public object[] OnTimeOver(object[] options)
        {
            // Unregistering first means each close-up triggers this handler at most once.
            EventDispatcher.UnRegCallBackEvent("SlowTime", OnTimeOver);
            EventDispatcher.SendEvent("LookAtHero");
            EventDispatcher.SendEvent("ShowWorld");

            return null;
        }

        void OnDestroy()
        {
            EventDispatcher.UnRegCallBackEvent("SlowTime", OnTimeOver);
        }
    }
}
