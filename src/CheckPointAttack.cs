/*
 * Condition task that succeeds when the agent's specialAP is nonzero, and otherwise fails if
 * returnFail is set or keeps running.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;
using FrameWork;

public class CheckPointAttack : HConditional
{
    //是否返回失败
    public bool returnFail;

    public override TaskStatus OnUpdate()
    {
        return (_aiAgent.specialAP) != Vector3.zero ? TaskStatus.Success : (returnFail ? TaskStatus.Failure : TaskStatus.Running);
    }
}
