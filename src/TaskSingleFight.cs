/*
 * Task subclass with only an empty constructor; all behaviour is inherited from Task.
 */
using UnityEngine;
public class TaskSingleFight:Task
{
	public TaskSingleFight()
	{
	
	}
}
