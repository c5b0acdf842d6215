/*
 * A Flash-type page whose OnNextPage opens the WeaponReplace page with the current stage selection
 * from SectionManager.
 */
using UnityEngine;
using DG.Tweening;


public class StartPage : PageBase {

    // Use this for initialization

	public StartPage ():base(UIWinType.Flash)
	{
		
	}

	void Start () {

	}

    public void OnNextPage()
    {
        StageSelect mStageSelect = SectionManager.Instance.GetStageSelect();
        PageManager.Instance.GoPage("WeaponReplace", mStageSelect);
    }
	
}
