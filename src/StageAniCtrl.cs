/*
 * Drives a horizontal chapter carousel. On first use, Enter builds eight chapter pages and eight
 * indicator cells, reads the current chapter through an event, and lays the pages out side by
 * side. Pointer handlers measure how far the ScrollRect content was dragged. On release they call
 * ChangeStage, which shifts every page by MovePos, updates chaper and broadcasts the new chapter
 * and stage selection. changeStageGround and refashbtn then match the indicator colours, the
 * visible page and the arrow buttons to chaper, which is 1-based, so the lists are indexed with
 * chaper - 1.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Ixvovik;


public class StageAniCtrl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
{
  
    //所有的关卡
    public List<Transform> trans = new List<Transform>();
    //返回目标关卡的比较值
    private int IsXia = 2;
    //动画移动的距离
    public float MovePos = 1500;
    //自适应速度
    public float MoveSpeed = 0.25f;
    //当前关卡
    public int chaper = 1;
    //关卡格子数
    public List<Image> StageGround = new List<Image>();
    //scrollrect组件
    public ScrollRect sr;
    //是否滑动
    private bool IsChangStage = false;
    //是否按下中
    public bool IsDown = false;
    //当前关卡
    private Transform CurObj;
    //下一关卡
    private Transform XiaObj;
    //上一关卡
    private Transform ShangObj;
    //是否开始移动
    private bool IsStartStageChange = false;
    
    //当前关卡位置
    private Vector3 v3_CurObj;

    
    //灰色
    public Color hui;
    //黄色
    public Color yellow;
    public List<string> ChapterName = new List<string>();
    //当前关卡的名字
    public Text name = null;

	//鼠标是否抬起
	public bool IsMouseUp= false;
	public Transform GridPrent;
	public GameObject GridObj;
	public Transform ChapterParent;
	public GameObject ChapterObj;

	public bool IsDrag = true;

	public Image Leftbtn;
	public Image RightBtn;

	public Material BorW;

    public void Enter()
    {
      
        // Creation runs only while GridPrent has exactly two children; after the eight cells are
        // added it has ten, so later Enter calls reuse StageGround as it is.
        if (GridPrent.childCount == 2)
        {

			List<Chapter> count = DAO<Chapter>.GetAllInfos("Chapter");
	
		  for (int i = 0; i < 8; i++)
		  {
			  GameObject obj = Instantiate(GridObj);
			  obj.transform.SetParent(GridPrent);
			  obj.SetActive(true);
			  obj.transform.localScale = Vector3.one;
			  obj.transform.localPosition = Vector3.zero;
			  StageGround.Add(obj.GetComponent<Image>());
		  }
        }

        if (ChapterParent.childCount == 1)
        {
			List<Chapter> count = DAO<Chapter>.GetAllInfos("Chapter");
			// Sent before any page is created, so the clear event always precedes the eight
			// AddList events for the new pages.
			EventDispatcher.SendEvent("SurvivalModePage_ClierList");
				for (int i = 0; i < 8; i++)
                {
                    GameObject obj = Instantiate(ChapterObj);
                    obj.transform.SetParent(ChapterParent);
					obj.transform.localPosition =  Vector3.zero;
                    obj.transform.localScale = Vector3.one;
					obj.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0f, 0f);
                    // Pages get chapter numbers 1 to 8 in list order, so trans[k] shows chapter k
                    // + 1.
                    obj.GetComponent<StageMSChangeCtrl>().chaper = i + 1;
                    trans.Add(obj.transform);
                    EventDispatcher.SendEvent("SurvivalModePage_AddList", obj.GetComponent<StageMSChangeCtrl>());
                }
        }
        

        // The first value returned by the event is cast to int; it must lie between 1 and
        // trans.Count or the indexing below throws.
        chaper = (int)EventDispatcher.SendEvent("SurvivalModePage_GetChapter") [0];
        v3_CurObj = trans[chaper - 1].position;
        changeStageGround();
        for (int i = 0; i < trans.Count; i++)
        {
            // Places each page 1500 units per step from the current one; with chaper 3, index 0
            // sits at -3000, index 2 at 0 and index 3 at 1500. ChangeStage shifts by MovePos, so
            // pages land back on 0 only while MovePos is 1500.
            trans[i].localPosition = new Vector3((1500 * (i + 1 - chaper)), 0, 0);
        }
		if (name != null)
		{
            // Only chapters 1 to 3 get a localized name from ChapterName, so that list needs at
            // least three entries; later chapters show "???".
            if (chaper < 4)
            {
                name.text = Localization.Instance.GetText(ChapterName[chaper - 1]);
            }
            else
            {
                name.text = "???";
            }
		}
		refashbtn ();

    }

	void Update() 
	{
		// The ScrollRect's enabled state follows IsDrag every frame, so other code can block
		// dragging just by clearing IsDrag.
		if (IsDrag) 
		{
			sr.enabled = true;
		}
		else
		{
			sr.enabled = false;
		}
	}

    /// <summary>
    /// Sends the ChangeImageRT false event at most once until the next pointer down clears
    /// IsMouseUp again.
    /// </summary>
    public void ValueChange()
    {
        if (!IsMouseUp)
        {
            EventDispatcher.SendEvent("SurvivalModePage_ChangeImageRT", false);
            IsMouseUp = true;
        }
    }
    #region 事件响应方法

   //按下事件
    public void OnPointerDown(PointerEventData eventData)
    {
        IsDown = true;
        EventDispatcher.SendEvent("SurvivalModePage_ChangeImageRT", false);
		IsMouseUp = false;
    }

  //抬起事件
    public void OnPointerUp(PointerEventData eventData)
    {
      	if (IsDown)
        {
	        // The release offset decides the move: content dragged to x -200 gives IsXia 0 and the
	        // next chapter, x 200 gives 1 and the previous one, and anything strictly between -150
	        // and 150 leaves 2, so ChangeStage only refreshes the label and buttons.
	        if (sr.content.localPosition.x <= -150f)
	        {
	            IsXia = 0;
	        }
	
	        if (sr.content.localPosition.x >= 150f)
	        {
	            IsXia = 1;
	        }
            IsDown = false;
            ChangeStage(IsXia);
            EventDispatcher.SendEvent("SurvivalModePage_ChangeImageRT", true);
        }
		IsMouseUp = true;
        IsXia = 2;
    }
	public void OnPointerExit(PointerEventData eventData)
	{
		// Leaving the area while pressed counts as a release, and ending the ScrollRect drag stops
		// it from still following the pointer.
		if (IsDown) {
			OnPointerUp (eventData);
			 sr.OnEndDrag(eventData);
				IsDown = false;
		}
	}
    public void OnPointerEnter(PointerEventData eventData)
    {
        EventDispatcher.SendEvent("SurvivalModePage_ChangeImageRT", true);
    }

    #endregion

    #region 关卡移动
    /// <summary>
    /// 关卡移动
    /// </summary>
    public void ChangeStage(int a)
    {
        // a is the IsXia code from OnPointerUp; any value other than 0 or 1 skips both branches.
        if (a == 0)
        {
            // No move past the last page.
            if (chaper >= trans.Count)
            {
                return;
            }
			// Elasticity is zero while the pages jump; the 0.25 s scale tween to one serves only
			// as a timer that sets it back to 0.1.
			sr.elasticity = 0;

            for (int i = 0; i < trans.Count; i++) {
                Vector3 aimPos = new Vector3();
                aimPos = trans[i].localPosition;
                aimPos.x -= MovePos;
                // The loop still sees the old chaper, so index chaper is the zero-based slot of
                // the page becoming current; when its zero-length tween completes, the cells and
                // visible page are refreshed.
                if (i == chaper)
                {
                    trans[chaper].gameObject.SetActive(true);
                    trans[i].DOLocalMove(aimPos, 0).OnComplete(() =>
                    {
                        changeStageGround();
                    });
                }
                else
                {
                    trans[i].DOLocalMove(aimPos,0);
                }
            }
            this.transform.DOScale(Vector3.one, 0.25f).OnComplete(()=> {
				sr.elasticity = 0.1f;
            });
            // Incremented after the loop, so the loop above used the old value.
            chaper++;

            StageSelect _state = StageSelect.Default;
            _state.cIndex = chaper;
            // lIndex takes the last unlocked stage of the new chapter, or 1 when the manager
            // returns none.
            StageLevel _s = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(_state.cIndex, _state.cType);
            if (_s != null)
            {
                _state.lIndex = _s.stage_no;
            }
            else
            {
                _state.lIndex = 1;
            }
            EventDispatcher.SendEvent("SurvivalModePage_ZhuXianChanged", _state);
			EventDispatcher.SendEvent("RewardModel_ClickReward");
            EventDispatcher.SendEvent("WeaponEquipChangeStageInfo", _state);
            // The chapter used for the stored ID comes back from an event rather than from chaper.
            int tmpChapter = (int)EventDispatcher.SendEvent("SurvivalModePage_GetStagelevelChapter")[0];
            
            UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Slide, true, 1f, false);
            StageLevel result =StageManager.Instance.GetLastBlackListStage(tmpChapter);
            if (result != null)
            {
                PlayerPrefs.SetInt("BlackListLevelID", result.id);
            }
            else
            {
                if (tmpChapter > 0)
                {
                    // With no listed stage, an ID is built from the chapter: chapter 2 gives
                    // 200000 + 200 + 1 = 200201; a chapter of zero or less writes nothing.
                    PlayerPrefs.SetInt("BlackListLevelID", 200000 + tmpChapter * 100 + 1);
                }
            }
        }
        else if (a == 1)
        {
            if (chaper == 1)
            {
                return;
            }
            // Decremented before the loop here, so index chaper is the old current page and
            // trans[chaper - 1] is the new one being shown.
            chaper--;
			sr.elasticity = 0;
            for (int i = 0; i < trans.Count; i++)
            {
                Vector3 aimPos = new Vector3();
                aimPos = trans[i].localPosition;
                aimPos.x += MovePos;
				if (i == chaper)
				{
					trans[chaper-1].gameObject.SetActive(true);
					trans[i].DOLocalMove(aimPos, 0).OnComplete(() =>
					{
						changeStageGround();
					});
				}
				else
				{
					trans[i].DOLocalMove(aimPos,0);
				}
            }
			this.transform.DOScale(Vector3.one, 0.25f).OnComplete(()=> {
				sr.elasticity = 0.1f;
			});
            
            StageSelect _state = StageSelect.Default;
            _state.cIndex = chaper;
            StageLevel _s = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(_state.cIndex, _state.cType);
            if (_s != null)
            {
                _state.lIndex = _s.stage_no;
            }
            else
            {
                _state.lIndex = 1;
            }
            EventDispatcher.SendEvent("SurvivalModePage_ZhuXianChanged", _state);
			EventDispatcher.SendEvent("RewardModel_ClickReward");
            EventDispatcher.SendEvent("WeaponEquipChangeStageInfo", _state);
            int tmpChapter = (int)EventDispatcher.SendEvent("SurvivalModePage_GetStagelevelChapter")[0];
            
            UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Slide, true, 1f, false);
            StageLevel result = StageManager.Instance.GetLastBlackListStage(tmpChapter);
            if (result != null)
            {
                PlayerPrefs.SetInt("BlackListLevelID", result.id);
            }
            else
            {
                if (tmpChapter > 0)
                {
                    PlayerPrefs.SetInt("BlackListLevelID", 200000 + tmpChapter * 100 + 1);
                }
            }
        }

        // Runs for every a, including 2, so the label and arrows always match chaper.
        if (name != null)
        {
            if (chaper < 4)
            {
                name.text = Localization.Instance.GetText(ChapterName[chaper - 1]);
            }
            else
            {
                name.text = "???";
            }
        }
		refashbtn ();
        IsXia = 2;
    }

    /// <summary>
    /// 更改关卡信息
    /// </summary>
    public void changeStageGround()
    {


        // Only the cell of the current chapter turns yellow; every other cell is grey.
        for (int i = 0; i < StageGround.Count; i++)
        {
            if (i == chaper - 1)
            {
                StageGround[i].color = yellow;
            }
            else
            {
                StageGround[i].color = hui;
            }
        }

        // Hiding every page and then showing only the current one keeps off-screen pages inactive.
        for (int i = 0; i < trans.Count; i++)
        {
            trans[i].gameObject.SetActive(false);
        }
        trans[chaper - 1].gameObject.SetActive(true);
        IsXia = 2;
    }
    #endregion

	public void refashbtn()
	{
		if (chaper == 1)
		{
			Leftbtn.gameObject.SetActive(false);
			RightBtn.gameObject.SetActive(true);
		}
		else
		{
			Leftbtn.gameObject.SetActive(true);
		}
		// This check runs second, so with a single page the left button ends up shown and the
		// right one hidden.
		if (chaper == trans.Count)
		{
			Leftbtn.gameObject.SetActive(true);
			RightBtn.gameObject.SetActive(false);
		}
		else
		{
			RightBtn.gameObject.SetActive(true);
		}
	}

}
