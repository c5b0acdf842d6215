/*
 * Base for objects a skill spawns to deliver its hit. A caller sets caster and target through
 * Init, then Fire marks the item fired and applies damage. It plays the effect only when the
 * target is the local player. Subclasses fill in the empty hooks.
 */
using UnityEngine;

public class SkillItemBase : MonoBehaviour
{
    protected bool _isFired = false;

    protected Pawn _skillCaster;
    protected Pawn _skillTarget;

    public bool _isPlayEffectNotLocalPlayer = true;//非人物受击时是否受击特效表现

    //初始化技能物品
    public virtual void Init(params object[] options)
    {

    }

    //技能物品发射执行
    public virtual void Fire()
    {
        _isFired = true;

        TakeDamage();

        if(IsSkillTargetLocalPlayer())
        {
            PlaySkillItemEffect();
        }
    }

    //技能物品停止状态
	public virtual void Stop()
    {

    }

    protected virtual void Update()
    {

    }

    protected virtual void PlaySkillItemEffect()
    {

    }

    //技能受击 
    protected virtual void TakeDamage()
    {

    }

    //判断是否播放技能特效
    protected virtual bool IsPlaySkillItemEffect()
    {
        if(IsSkillTargetLocalPlayer() || _isPlayEffectNotLocalPlayer)
        {
            return true;
        }

        return false;
    }

    protected bool IsSkillTargetLocalPlayer()
    {
        bool isLocalPlayer = false;
        
        // A null target, or any group other than LocalPlayer, counts as not local.
        if(_skillTarget != null && _skillTarget.AIAgent._groupId == Ixvovik.GROUP_ID.LocalPlayer)
        {
            isLocalPlayer = true;
        }

        return isLocalPlayer;
    }
}
