/*
 * Counts grenade uses by AIPlayer-driven characters from the skill-use event, and completes once
 * the count reaches data.param1.
 */
using UnityEngine;
public class TaskUseGrenade:Task
{
	public TaskUseGrenade()
	{
	
	}
	public override bool IsComplete{
		get{return data != null && _count >= data.param1;}
		
	}
	public override void Register()
	{
		TaskManager.Instance.onUseSkill += OnUseSkill;
	}
	public void OnUseSkill(TaskEventData eventData)
	{
		// Both type checks must pass before the casts below can be used.
		if(eventData.victim is ActionController &&  eventData is TaskEventSkillData)
		{
			if((eventData.victim as ActionController)._aiAgent is AIPlayer)
			{
				if((eventData as TaskEventSkillData).skillType == SkillType.Grenade)
				{
					_count++;
				}
			}
		}
	}
}
