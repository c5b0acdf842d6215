/*
 * Plays the chapter-switch slide for the survival mode page. Init reads a StageSelect from
 * options[0] to set the current chapter and type and to set up the level scroll rect. While
 * enabled, each UI_Chapter_Change event naming a different chapter starts a coroutine. The
 * coroutine slides the panel out, switches the index, announces the new chapter and slides the
 * panel back to midPosition. _isChanging rejects further requests until the slide back ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class SurvivalModePageWidget : WidgetBase
{
    #region member
    [SerializeField]
    private Label _chapterNumLabel;
    [SerializeField]
    private Label _chapterNameLabel;
    [SerializeField]
    private Label _curChapterStarGotLabel;
    [SerializeField]
    private Label _totalStarGotLabel;

    [SerializeField]
    private Button _leftBtn;
    [SerializeField]
    private Button _rightBtn;

    [SerializeField]
    private LevelInfoWidget _levelInfoWidget;

    [SerializeField]
    public LevelSrollRect _levelSrollRect;

    public System.Action<int> ChangeCompleteCb;

    public Vector2 leftPosition;
    public Vector2 midPosition;
    public Vector2 rightPosition;
    public float enterDuration = 0.3f;
    public float exitDuration = 0.2f;

    private int _curChapterIndex = 1;
    private ChapterType _curChapterType = ChapterType.Normal;
    private RectTransform _rectTrans;


    private int _toChapterIndex;
    private bool _isChanging;//是否处于动画中
    /// <summary>
    /// Seconds spent in the current phase of the slide. It is reset to 0 before the exit phase and
    /// again before the enter phase.
    /// </summary>
    private float _elapse;
    #endregion

    #region life cycle
    private void Awake()
    {
        _rectTrans = this.gameObject.GetComponent<RectTransform>();
    }

    public override void Init(params object[] options)
    {

        StageSelect stage = (StageSelect)options[0];
        _curChapterIndex = stage.cIndex;
        _curChapterType = stage.cType;
        _levelSrollRect.Init(stage);
        RefreshUI();
    }

    private void OnEnable()
    {
        AttachEvent();
    }

    private void OnDisable()
    {
        DetachEvent();
        if (_isChanging)
        {
            // Unity stops the slide coroutine on disable; settle the panel and accept new requests.
            _isChanging = false;
            _rectTrans.anchoredPosition = midPosition;
        }
    }



    /// <summary>
    /// 注册事件
    /// </summary>
    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Chapter_Change, OnChangeLevel);
    }
    /// <summary>
    /// 注销事件
    /// </summary>
    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Chapter_Change, OnChangeLevel);
    }
    #endregion

    #region event handler
    /// <summary>
    /// 左右按钮关卡切换事件响应
    /// </summary>
    /// <param name="hasCall"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    private object[] OnChangeLevel(bool hasCall, params object[] options)
    {
        int toChapter = (int)options[0];
        Debug.Log("FromChapter:" + _curChapterIndex + " ToChapter:" + toChapter);

        // Requests that arrive during a slide, or for the chapter already shown, are dropped
        // rather than queued.
        if (_isChanging || _curChapterIndex == toChapter)
        {
            return null;
        }
        _toChapterIndex = toChapter;
        _isChanging = true;
        _elapse = 0;
        StartCoroutine(PlayAnimation());

        return null;
    }
    #endregion

    #region private function
    private void RefreshUI()
    {
    }

    IEnumerator PlayAnimation()
    {
        //先播放左右按钮调用之后的离开动画
        Vector2 exitToPos = (_toChapterIndex > _curChapterIndex) ?
            leftPosition : rightPosition;

        while (_elapse < exitDuration)
        {
            // Linear interpolation by _elapse / exitDuration. With exitDuration 0.2 and 0.1 s
            // elapsed, the panel sits halfway to exitToPos. The loop stops before the fraction
            // reaches 1, so the panel then jumps straight to the entry side.
            _rectTrans.anchoredPosition = midPosition + (exitToPos - midPosition) * _elapse / exitDuration;
            _elapse += Time.deltaTime;
            yield return null;
        }

        Vector2 enterFormPos = (_toChapterIndex > _curChapterIndex) ?
           rightPosition : leftPosition;

        _rectTrans.anchoredPosition = enterFormPos;

        _curChapterIndex = _toChapterIndex;
        RefreshUI();
        // Sent while the panel is off screen, after _curChapterIndex already holds the new
        // chapter, which is passed as the argument.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_OSSLP_ChapterChangeAniCompleted, _curChapterIndex);

        _elapse = 0;

        while (_elapse < enterDuration)
        {
            _rectTrans.anchoredPosition = enterFormPos + (midPosition - enterFormPos) * _elapse / enterDuration;
            _elapse += Time.deltaTime;
            yield return null;
        }

        // Snaps to midPosition because the last loop step stops short of it; only after this are
        // new change requests accepted.
        _rectTrans.anchoredPosition = midPosition;

        _isChanging = false;
    }


    /// <summary>
    /// 章节类型切换响应
    /// </summary>
    /// <param name="hasCallback"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    private object[] OnChangeChapterType(bool hasCallback, params object[] options)
    {

        // Only the chapter type is taken from the StageSelect; the chapter index stays as it was.
        StageSelect stage = (StageSelect)options[0];

        _curChapterType = stage.cType;

        RefreshUI();

        return null;
    }
    #endregion
}
