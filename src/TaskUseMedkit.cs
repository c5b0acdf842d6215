/*
 * Counts Cure skill uses by the local player's character, and completes once the count reaches
 * data.param1.
 */
using UnityEngine;
public class TaskUseMedkit:Task
{
	public TaskUseMedkit()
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
		if(eventData.victim is ActionController &&  eventData is TaskEventSkillData)
		{
			// This filters on the IsLocalPlayer flag, not on the AIPlayer type check that the
			// grenade, plane and RPG tasks use.
			if((eventData.victim as ActionController)._aiAgent.IsLocalPlayer)
			{
				TaskEventSkillData evt = (eventData as TaskEventSkillData);
				if(evt.skillType == SkillType.Cure)
				{
					_count++;
				}
			}
		}
	}
}
