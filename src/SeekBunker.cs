/*
 * Search action that asks the AI agent for a position to move to, chosen by seekType, and tries to
 * reserve it. OnStart clears the agent's current move bunker, runs the search for the selected
 * type and marks success only if OnWillOccupyBunker accepts the found position. OnUpdate reports
 * that result on its first call. OnEnd clears the found flag so each run starts unmarked.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;

[TaskDescription("查找一个可攻击点，有攻击、撤退、躲雷三种类型，如果找到，将改点设为AI下一次移动的目标点")]
[TaskCategory("HFire")]
public class SeekBunker : HCanInterruptAction
{
    public enum SeekType
    {
        ATTACK,
        RETREAT,
        AVOID_GREANADE,
		SPECIAL
    }

    [Tooltip("查找什么类型的Bunker(攻击，撤退，躲雷？默认攻击)")]
    public SeekType seekType;

    [Tooltip("该节点将会持续的时间")]
    public float duration = 1;
    [Tooltip("是否忽略AI本身配置的查找时间间隔")]
    public bool isIgnoreSeekInterval;
    [Tooltip("如果到最后一层是否找离玩家最近的点")]
    public bool findNearestAPWhenLastLayer;
    private float _startTime;
    private bool _isFindBunker;

    public override void OnStart()
    {
        // A dead owner returns before base.OnStart. The found flag is then still false, from its
        // default or from OnEnd, so the update fails.
        if (!_aiAgent.AcOwner.IsAlived)
        {
            return;
        }
        base.OnStart();

        _isFindBunker = false;
        _startTime = Time.time;
        // Cleared before searching, so a search that finds nothing leaves the agent with no move
        // bunker.
        _aiAgent._curMovBunker = null;

        AIAttackPosition bunker = null;
        switch (seekType)
        {
            case SeekType.ATTACK:
                // Reduces to isIgnoreSeekInterval || CanSeekAttackBunker(): the interval check is
                // consulted only when it is not ignored.
                if (isIgnoreSeekInterval || (!isIgnoreSeekInterval && _aiAgent.CanSeekAttackBunker()))
                {
                    bunker = _aiAgent.ChooseSuitableAttackPos(findNearestAPWhenLastLayer);

                }
                break;
            case SeekType.RETREAT:
                bunker = _aiAgent.GetRetreatBunker();
                break;
            case SeekType.AVOID_GREANADE:
                bunker = _aiAgent.GetAvoidGrenadeBunker();
                break;
			case SeekType.SPECIAL:
				bunker = _aiAgent.ChooseSpecialPos();
				break;
            default:
                bunker = _aiAgent.ChooseSuitableAttackPos(findNearestAPWhenLastLayer);
                break;
        }
        // A found position counts only if the agent accepts occupying it. A null result or a
        // refusal leaves the task failing.
        if (bunker != null && _aiAgent.OnWillOccupyBunker(bunker))
        {
            _isFindBunker = true;
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
        _isFindBunker = false;
    }
    public override TaskStatus OnUpdate()
    {

        // The result is decided on the first update without waiting for duration.
        if (_isFindBunker)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;

    }
} 
