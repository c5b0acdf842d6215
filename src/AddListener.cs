/*
 * Routes a UI element's drag, pointer-up and click input into the game. In Awake it replaces the
 * EventTrigger's entries with Drag, PointerUp and PointerDown handlers. Each drag forwards the
 * pointer delta through EventDispatcher under the event name in _contend. Releasing the pointer
 * re-enables the sniper crosshair animation if there is one and hides the touch indicator. OnClick
 * sends the same event name with no payload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

public class AddListener : MonoBehaviour
{
	public string _contend;
	public Canvas canvas;

	private Vector2 _center;


	/// <summary>
	/// Set true by each drag and false on pointer release.
	/// </summary>
	private bool Ismove;
	private Vector2 deltapos;
	void Awake()
	{

		EventTrigger trigger = GetComponent<EventTrigger>();

		// With no EventTrigger on this object, no handlers are registered and only OnClick can
		// fire events.
		if (trigger == null) return;

		// A fresh list drops any trigger entries set up in the inspector, so these three become
		// the only ones.
		trigger.triggers = new List<EventTrigger.Entry>();
		EventTrigger.Entry dragEntry = new EventTrigger.Entry();
		dragEntry.eventID = EventTriggerType.Drag;
		dragEntry.callback = new EventTrigger.TriggerEvent();
		UnityEngine.Events.UnityAction<BaseEventData> dragCall = new UnityEngine.Events.UnityAction<BaseEventData>(OnDrag);
		dragEntry.callback.AddListener(dragCall);
		trigger.triggers.Add(dragEntry);

		EventTrigger.Entry dragPupEntry = new EventTrigger.Entry();
		dragPupEntry.eventID = EventTriggerType.PointerUp;
		dragPupEntry.callback = new EventTrigger.TriggerEvent();
		UnityEngine.Events.UnityAction<BaseEventData> dragPupCall = new UnityEngine.Events.UnityAction<BaseEventData>(OnPUP);
		dragPupEntry.callback.AddListener(dragPupCall);
		trigger.triggers.Add(dragPupEntry);

		EventTrigger.Entry clickdown = new EventTrigger.Entry();
		clickdown.eventID = EventTriggerType.PointerDown;
		clickdown.callback = new EventTrigger.TriggerEvent();
		UnityEngine.Events.UnityAction<BaseEventData> clickCall = new UnityEngine.Events.UnityAction<BaseEventData>(OnClickDown);
		clickdown.callback.AddListener(clickCall);
		trigger.triggers.Add(clickdown);
	}		

	protected void OnDrag(BaseEventData arg0)
	{

		PointerEventData data = (PointerEventData)arg0;
		Vector2 deltapos = data.delta;

		Vector2 end = data.delta;
		// The tween animates the closure-captured local with SetUpdate(true), so it runs on
		// unscaled time even when the game is paused.
		DOTween.To(()=> deltapos, value => deltapos = value, end, 0.05f).SetUpdate(true);

		Ismove = true;
		// The payload is this frame's delta, e.g. a 4-pixel rightward drag sends (4, 0).
		EventDispatcher.SendEvent(_contend,deltapos);
	}
	protected void  OnPUP(BaseEventData arg0)
	{
		// Only acts when the active crosshair is a Crosshair_Snipe whose _sinpeAnim is assigned.
		if(PVEUIManager.Instance.crosshairMng.currCrosshair is Crosshair_Snipe && (PVEUIManager.Instance.crosshairMng.currCrosshair as Crosshair_Snipe )._sinpeAnim != null)
		{
			(PVEUIManager.Instance.crosshairMng.currCrosshair as Crosshair_Snipe )._sinpeAnim.enabled = true;
		}
		PVEUIManager.Instance.control.TouchIndicator.SetActive(false);
		Ismove = false;
	}
	protected void OnClickDown(BaseEventData arg0)
	{
	}

	public void OnClick(){

		EventDispatcher.SendEvent(_contend);
	}
}
