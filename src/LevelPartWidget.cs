/*
 * Shows one stage as a selectable level card. Init takes the StageLevel and the starting
 * selection, announces the level, and loads the matching Stage row and the lock data. It then
 * draws the card and the chapter progress bar. RefreshUI lights star icons from the stage's
 * history results and sets the surface and the selection material. It also fills the number, name
 * and icon once a Stage row is found. LevelBtnClicked turns selection on and CancleSelected turns
 * it off, and both redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixvovik;
using System.Linq;
using System;
using UnityEngine.UI;

public class LevelPartWidget : WidgetBase
{
	public Material SelectedMaterial;
	public Material NoSelectMaterial;
	
	public LevelType WidgetType;
	
	public Text levelNum;
	public Text levelName;
	public GameObject selectedLightFrame;
	public GameObject selectedSign;
	public Image levelIcon;
	public Image lockIcon;
	public Image[] starIcons;
	public Image BossFlag;
	public Sprite starNormal;
	public Sprite starLight;
	public Label condLabel1;
	public Label condLabel2;

	public GameObject _Surface;
	public ProgressBar _TaskProgress;
	
	private bool _isSelected;
	private bool _isLocked;
	private Stage _stage;
	private StageLevel _stageLevel;
	private int _lv;
	private int _star;
	private List<Props> _awardInfos = new List<Props> ();

	/// <summary>
	/// Stays true until a refresh runs with a non-null _stage, so the text and icon are filled
	/// once, and a card whose first lookup failed fills them on a later refresh.
	/// </summary>
	bool _isFirstInitUI = true;

	public bool Selected { get { return _isSelected; } }
	
	public override void Init (params object[] options)
	{
		_stageLevel = (StageLevel)options [0];
		_isSelected = (bool)options [1];

		EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_LevelSelected,new object[]{_stageLevel});

		RefreshData ();
		RefreshUI ();
		
		// The 1.0f factor forces float division: 3 won out of 10 gives 0.3 instead of integer 0. A
		// chapter maximum of zero yields a non-finite float, not an exception.
		float percent = 1.0f * StageManager.Instance.GetWinnedStageCountInCurChpter(_stageLevel.chapter_id) / StageManager.Instance.GetMaxStageNumOfChapter(_stageLevel.chapter_id);
		_TaskProgress.SetInitProgress(percent);
	}

	public void EnterLevelInfo()
	{
		EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_LevelSelected,new object[]{_stageLevel});
	}
	
	private void RefreshData ()
	{
        //确保对应关卡信息的数据完整性
        _stage = DAO<Stage>.GetInfoWithSql(string.Format("select * from Stage where chapter_id={0} and no={1} and is_elite={2}", _stageLevel.chapter_id, _stageLevel.stage_no, _stageLevel.is_elite));

        if (_stage == null)
        {
            Debug.Log(string.Format("ChapterId={0} Type={1} stageNo={2} stageElite={3}", _stageLevel.chapter_id, _stageLevel.level, _stageLevel.stage_no, _stageLevel.is_elite));
        }

		// Besides the lock flag, this call fills _lv and _star through out parameters.
		_isLocked = StageManager.Instance.IsStageLevelLocked (_stageLevel.id, out _lv, out _star);
		_awardInfos.Clear ();
		
	}
	
	public void LevelBtnClicked ()
	{
		// Selection only turns on here; it turns off only through CancleSelected.
		if (!_isSelected) {
			_isSelected = true;
			RefreshUI ();
			levelIcon.material = SelectedMaterial;
		}
	}

	/// <summary>
	/// 剧情界面 取消当前选择关卡
	/// </summary>
	public void CancleSelected ()
	{
		_isSelected = false;
		RefreshUI ();	
	}
	
	
	public void RankList(List<int> arr) {
		
		int T = 0;
		// A single pass of adjacent swaps, so only the largest value is sure to reach the end:
		// [2,3,1] becomes [2,1,3].
		for (int i=0; i<arr.Count-1; i++)
		{
			if (arr[i] > arr[i + 1])
			{
				T = arr[i + 1];
				arr[i+1] =arr[i];
				arr[i] =T;
				
				
			}
		}
	}
	
	private void RefreshUI ()
	{
		BossFlag.gameObject.SetActive(false);
		_Surface.SetActive (!_isSelected);

		List<int> Arr = StageManager.Instance.GetHistoryResultByStageLevelId (_stageLevel.id);
		
		// Counts history entries equal to 1. For [1,0,1] the count is 2, so the first two star
		// icons are lit and the rest stay normal. A null list lights none.
		int I = 0;
		if (Arr != null)
		for (int i=0; i<Arr.Count; i++) {
				if (Arr[i]==1)
				{				
					I++;
				}
			}
		
		for (int i=0; i<starIcons.Length; i++) {
			if (i<I) {
				starIcons [i].overrideSprite = starLight;
			} else {
				starIcons [i].overrideSprite = starNormal;
			}
		}

		lockIcon.gameObject.SetActive(false);

		if (_isFirstInitUI && _stage != null) {
			_isFirstInitUI = false;
			levelNum.text = _stage.no.ToString();
			levelName.text = Localization.Instance.GetText (_stage.name);
			levelIcon.overrideSprite = StageManager.Instance.GetStageMapWithIconNameAtIxvoVik (_stage.icon);
		}
		if (!_isSelected)
			levelIcon.material = NoSelectMaterial;
		else
			levelIcon.material = SelectedMaterial;

     
        BossFlag.gameObject.SetActive(false);
	}
}
