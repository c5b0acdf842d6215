/*
 * Timed action that clears its isfind flag on start and returns early on the third tutorial level.
 * OnUpdate fails on an event during the duration window and keeps running otherwise. After the
 * window it succeeds or fails according to isfind, which OnEnd clears again.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;

[TaskCategory("HFire")]
public class SwitchWeapon : HCanInterruptAction
{
    [Tooltip("该节点将会持续的时间")]
    public float duration = 1;
    public bool isfind;
    private float _startTime;
    public override void OnStart()
    {
        isfind = false;
        _startTime = Time.time;
        // Application.loadedLevelName is Unity's legacy name for the active scene, compared here
        // with the tutorial constant.
        if (Application.loadedLevelName == GameRoot.TUTORIAL_03)
        {
            isfind = false;
            return;
        }
    }

    public override TaskStatus OnUpdate()
    {
        // Events are checked only inside the window. After duration, the result depends solely on
        // isfind.
        if ((Time.time - _startTime) < duration)
        {
            if (CheckEventCondition())
            {
                return TaskStatus.Failure;
            }
            return TaskStatus.Running;
        }

        if (isfind)
        {
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }
    public override void OnEnd()
    {
        base.OnEnd();
        isfind = false;
    }
}
