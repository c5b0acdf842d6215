/*
 * Counts Plane skill uses by AIPlayer-driven characters, using the skill-use event hooked up in
 * Register.
 */
using UnityEngine;
public class TaskUsePlane:Task
{
	public TaskUsePlane()
	{
	
	}
	public override bool IsComplete{
		// This is false until data is set; with a param1 of 2, the second matching use completes
		// the task.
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
			if((eventData.victim as ActionController)._aiAgent is AIPlayer)
			{
				if((eventData as TaskEventSkillData).skillType == SkillType.Plane)
				{
					_count++;
				}
			}
		}
	}
}
