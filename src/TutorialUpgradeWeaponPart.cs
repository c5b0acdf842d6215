/*
 * Runs the weapon-part upgrade tutorial phase. Start registers itself with PageManager and
 * subscribes to the tutorial button event. It then places the overlay prefab last under
 * MainUIRoot, adds TutorialEvent to the current page's buttons, saves progress and shows the mask
 * for the current step. Each button event advances step and may act. Page changes re-tag buttons
 * and bring the overlay back to the front, while Close and OnDestroy unsubscribe.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialUpgradeWeaponPart : TutorialPhaseBase 
{
	private TutorialExcute  tutorialExcute;

	private GameObject _uiRoot = null;
	private TutorialEvent te;
	public override void Start(GameObject prefab, TutorialManager manager)
	{
		base.Start(prefab, manager);
		PageManager.Instance.tutorial = this;
		RegEvent();

		GameObject excut = GameObject.Instantiate (ResManager.GetInstance ().Load ("Prefabs/Tutorial/TutorialUpgradeWeaponPart")) as GameObject;
		_uiRoot = GameObject.Find("MainUIRoot");
		excut.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
		excut.transform.SetAsLastSibling ();
		if(_uiRoot == null)return;
		PageBase page = _uiRoot.GetComponentInChildren<PageBase>();
		Button[] buttons = page.GetComponentsInChildren<Button>();
		for(int i=0;i<buttons.Length;i++)
		{
			// A button gets TutorialEvent only if it lacks one, so no button ends up with two.
			TutorialEvent tel= buttons[i].gameObject.GetComponent<TutorialEvent>();
			if(tel==null)
			{
				buttons[i].gameObject.AddComponent<TutorialEvent>();
			}
		}
		tutorialExcute = excut.GetComponent<TutorialExcute>();
		// The step resumes from the manager's saved value, so a restarted tutorial continues where
		// it left off.
		step = manager.step;
		TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialUpgradeWeaponPart,step,false);

		tutorialExcute.ShowMask(step);
	}

	public override void OnDestroy()
	{
		UnRegEvent();
		base.OnDestroy();
	}
	public override void Close()
	{
		UnRegEvent();
		base.Close ();
	}
	public override void OnChangePage(PageBase page)
	{
		Button[] buttons = page.GetComponentsInChildren<Button>();
		for(int i=0;i<buttons.Length;i++)
		{
			TutorialEvent te= buttons[i].gameObject.GetComponent<TutorialEvent>();
			if(te==null)
			{
				buttons[i].gameObject.AddComponent<TutorialEvent>();
			}
		}
		tutorialExcute.ShowMask(step);
		// Being the last sibling draws the overlay above the newly opened page.
		tutorialExcute.transform.SetAsLastSibling ();
		base.OnChangePage (page);
	}

	private void RegEvent()
	{
		EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
	}

	private void UnRegEvent()
	{
		EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
	}

	private object[] TutorialFunc(bool hasCallBack, object[] options)
	{
		// The step is incremented before the switch, so an event arriving at step 3 runs case 4:
		// it saves step 4 and returns to SurvivalModePage.
		step++;
		switch (step) 
		{
		case 1:
			tutorialExcute.ShowMask(step);		
			break;
		// Steps 2 and 3 only count button presses.
		case 2:
			break;
		case 3:
			break;
		case 4:
			TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialUpgradeWeaponPart,4,false);
			PageManager.Instance.BackToPage("SurvivalModePage");
			break;
		case 5:
			// Closing unsubscribes before the global phase moves on to TutorialSkill.
			Close();
			GlobalMiscData.TutorialPhase = TutorialPhase.TutorialSkill;
			break;
			}
		return null;
	}
}
