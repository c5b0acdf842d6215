/*
 * Counts RPG skill uses by AIPlayer-driven characters and reports completion after data.param1
 * uses.
 */
using UnityEngine;
public class TaskUseRPG:Task
{
	public TaskUseRPG()
	{
	
	}
	public override bool IsComplete{
		get{return data != null && _count >= data.param1;}
		
	}
	public override void Register()
	{
		// Counting starts only after Register; each extra call adds another handler, so every use
		// is counted again.
		TaskManager.Instance.onUseSkill += OnUseSkill;
	}
	public void OnUseSkill(TaskEventData eventData)
	{
		if(eventData.victim is ActionController &&  eventData is TaskEventSkillData)
		{
			if((eventData.victim as ActionController)._aiAgent is AIPlayer)
			{
				if((eventData as TaskEventSkillData).skillType == SkillType.RPG)
				{
					_count++;
				}
			}
		}
	}
}
