using UnityEngine;
using System.Collections;
using Ixvovik;
using System;
using System.Collections.Generic;
/// <summary>
/// One cutscene entry. Entries that share an ID play together. IsExist keeps the object active
/// after the cutscene ends.
/// </summary>
[System.Serializable]
public class EventAnimator
{
	public int ID;
	
	public bool IsCamera = true;
	
	public bool IsExist;
	
	public bool ISplayer;
	
	public Animator _animator;
	
	public float delayTime;
	
	public BatchAnimators[] BatchAnimator;
	
	
}


[System.Serializable]
public class BatchAnimators
{
	public bool IsExist;
	
	public float delayTime;
	
	public Animator _animator;
	
}

public class GameRoutineAnimation : MonoBehaviour {
	
	private static GameRoutineAnimation _instance;
	
	private System.Action End; 
	
	public EventAnimator[] EventsAnimaoter;
	
	public GameObject UnAnimatorEffect;
	
	public float UnAnimatorEffectTimeStart;
	
	public float UnAnimatorEffectTimeEnd;
	
	private int AnimatorEventIDforEnd;
	
	private AIPlayerBase player;
	
	public static GameRoutineAnimation Instance
	{
		get{ return _instance;}
	}
	
	
	private Dictionary<int, Animator> _AnimatorDict = new Dictionary<int, Animator>();
	
	private bool isExcute = true;
	
	
	
	/// <summary>
	/// ID 0 plays nothing. If no entry matches, endAni is never called.
	/// </summary>
	public void Playecutscenes(int ID,  System.Action endAni = null)
	{
		AnimatorEventIDforEnd = ID;
		if(ID != 0)
		{
			float _time = 0f;
			for(int i = 0; i < EventsAnimaoter.Length; i++)
			{
				if(EventsAnimaoter[i].ID == ID && EventsAnimaoter[i]._animator != null)
				{
					// Each matching entry starts after its own delayTime. Each one also schedules
					// its own PlayAni, so endAni runs once per matching entry.
					StartCoroutine(DelayPlayAni(EventsAnimaoter[i].delayTime,i,(index)=>{
						
						
						if(PVECameraController.Instance != null && EventsAnimaoter[index].IsCamera)
						{
							if(PVECameraController.Instance.Core.enabled == true)
							{
								PVECameraController.Instance.Core.enabled = false;
							}
							
						
							
							if(PVEUIManager.Instance != null )
							{
								PVEUIManager.Instance.Hide();
							}
							
							
						}
						
						
						// The player model is hidden and the cutscene rig is placed at the
						// player's pose. Render is restored when the cutscene ends or is skipped.
						if(EventsAnimaoter[index].ISplayer)
						{
							
							player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
							
							player.UnRender();
							
							EventsAnimaoter[index]._animator.gameObject.transform.position = player.gameObject.transform.position;
							
							EventsAnimaoter[index]._animator.gameObject.transform.eulerAngles = player.gameObject.transform.eulerAngles;
						}
						
						EventsAnimaoter[index]._animator.gameObject.SetActive(true);
						
						if(!EventsAnimaoter[index]._animator.enabled)
						{
							EventsAnimaoter[index]._animator.enabled = true;
						}
						
						// A zero fade jumps straight to the event state.
						EventsAnimaoter[index]._animator.CrossFadeInFixedTime("Base.AnimaionEvent",0);
						
						for(int j = 0; j < EventsAnimaoter[index].BatchAnimator.Length; j++)
						{
							if(EventsAnimaoter[index].BatchAnimator[j] != null)
							{
								StartCoroutine(DelayPlayAni(EventsAnimaoter[index].BatchAnimator[j].delayTime,j,(k)=>{
										
										EventsAnimaoter[index].BatchAnimator[k]._animator.gameObject.SetActive(true);
										
								}));
							}
						}
						// The cutscene length comes from the first clip only. With a 4.5 s clip
						// and a delayTime of 1, the callback fires 5.5 s after the call.
						_time = EventsAnimaoter[index]._animator.runtimeAnimatorController.animationClips[0].length;
						
						if(endAni != null)
						{
							End = endAni;
							StartCoroutine(PlayAni(_time,End));
						}
						
					}));
					
				}
			}
		}
	}
	
	
	private IEnumerator DelayPlayAni(float _time,int index, System.Action<int> startAni)
	{
		
		yield return new WaitForSeconds(_time);
		
		int id = index;
		if(startAni != null)
		{
			startAni(id);
		}
		StopCoroutine("DelayPlayAni");

	}
	
	private IEnumerator PlayAni(float _time,System.Action endAni)
	{
		yield return new WaitForSeconds(_time);
		// When isExcute is false, a skip has already run the callback. This pending wait then only
		// resets the flag.
		if(endAni != null && isExcute)
		{
			if(PVEUIManager.Instance != null )
			{
				PVEUIManager.Instance.Show();
			}
			
			for(int i = 0; i < EventsAnimaoter.Length; i++)
			{
				if(AnimatorEventIDforEnd == EventsAnimaoter[i].ID && EventsAnimaoter[i]._animator != null && !EventsAnimaoter[i].IsExist)
				{
				    
					EventsAnimaoter[i]._animator.gameObject.SetActive(false);
					
					for(int j = 0;j < EventsAnimaoter[i].BatchAnimator.Length;j++)
					{
						if(EventsAnimaoter[i].BatchAnimator[j] != null && !EventsAnimaoter[i].BatchAnimator[j].IsExist)
							EventsAnimaoter[i].BatchAnimator[j]._animator.gameObject.SetActive(false);
					}
				}
			}
			
			if(PVECameraController.Instance != null && PVECameraController.Instance.Core.enabled == false)
			{
				PVECameraController.Instance.Core.enabled = true;
			}
		
			AnimatorEventIDforEnd = 0;

			if(endAni != null)
				endAni();
		
		
			if(player != null)
			{
				player.Render();
			}
		}
		else if(endAni != null && !isExcute)
		{
			endAni = null;
			isExcute = true;
		}
		
		StopCoroutine("PlayAni");
	}
	
	/// <summary>
	/// This performs the same teardown as PlayAni right away. Clearing isExcute stops a pending
	/// PlayAni from running End a second time. It does nothing unless an end callback was given.
	/// </summary>
	public void SkipAniamtion()
	{
		if(End != null)
		{
			if(PVEUIManager.Instance != null )
			{
				PVEUIManager.Instance.Show();
			}
			
			for(int i = 0; i < EventsAnimaoter.Length; i++)
			{
				if(AnimatorEventIDforEnd == EventsAnimaoter[i].ID && EventsAnimaoter[i]._animator != null && !EventsAnimaoter[i].IsExist)
				{
					EventsAnimaoter[i]._animator.gameObject.SetActive(false);
					
					for(int j = 0;j < EventsAnimaoter[i].BatchAnimator.Length;j++)
					{
						if(EventsAnimaoter[i].BatchAnimator[j] != null && !EventsAnimaoter[i].BatchAnimator[j].IsExist)
							EventsAnimaoter[i].BatchAnimator[j]._animator.gameObject.SetActive(false);
					}
				}
			}
			
			AnimatorEventIDforEnd = 0;
			
			if(PVECameraController.Instance != null && PVECameraController.Instance.Core.enabled == false)
			{
				PVECameraController.Instance.Core.enabled = true;
			}
			
			End();
			End = null;
			isExcute = false;
			if(player != null)
			{
				player.Render();
			}
			StopCoroutine("PlayAni");
		}
	}
	
	
	/// <summary>
	/// True while any cutscene animator object is still active, including ones left on by IsExist.
	/// </summary>
	public bool ISPlayerAniamtor()
	{
		if(EventsAnimaoter.Length > 0)
		{
			for(int i = 0 ;i < EventsAnimaoter.Length; i++)
			{
				if(EventsAnimaoter[i] != null && EventsAnimaoter[i]._animator != null)
				{
					if(EventsAnimaoter[i]._animator.gameObject.activeSelf)
					{
						return true;
					}
				}
			}
		}
		
		
		return false;
	}
	
	private void Awake()
	{
		if(null == _instance)
		{
			_instance = this;
		}
		else
		{
			// Only this component is destroyed, not its GameObject. The first instance stays the
			// singleton.
			Destroy(this);
		}
	}
	
	
	public void PlayUnAnimatorEffect()
	{
		
		// The effect appears after UnAnimatorEffectTimeStart and hides UnAnimatorEffectTimeEnd
		// later. With 1 and 2, it is visible from 1 s to 3 s.
		Invoke("ShowUnAnimatorEffect", UnAnimatorEffectTimeStart);
		
	}
	
	private void ShowUnAnimatorEffect()
	{
		if(UnAnimatorEffect != null)
		{
			UnAnimatorEffect.transform.position = PVECameraController.Instance.transform.position;
			UnAnimatorEffect.transform.eulerAngles = PVECameraController.Instance.transform.eulerAngles;
			
			UnAnimatorEffect.SetActive(true);
			
			Invoke("HideUnAnimatorEffect", UnAnimatorEffectTimeEnd);
		}
	}
	
	private void HideUnAnimatorEffect()
	{
		UnAnimatorEffect.SetActive(false);
	}
}
