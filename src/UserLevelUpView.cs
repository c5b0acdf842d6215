/*
 * UserLevelUpView : 提示玩家升级公告 
 */

using System;
using Ixvovik;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A level-up popup. Awake registers an event that re-activates it, and Start hides it and sends
/// "Winpage_IsLevelUp". Init fills it with the from-level, the to-level and a flag that keeps it
/// open after a click.
/// </summary>
public class UserLevelUpView : WidgetBase
{
    [Header("----- Animation object -----")]
    public GameObject levelInfo;
    public GameObject detail;
    public GameObject label_continue;

    [Header("----- Level Up Info -----")]
    public Label lvToBig;
    public Label lvFrom;
    public Label lvTo;
    public Label lvToup;


    [Header("----- Attr Up Info -----")]
    public Label hpFrom;
    public Label hpTo;

    public Label spFrom;
    public Label spTo;

    public Label aideMaxLvFrom;
    public Label aideMaxLvTo;

    private int _lvFrom = 0;
    private int _lvTo = 0;

    private int _hpFrom = 0;
    private int _hpTo = 0;

    private int _spFrom = 0;
    private int _spTo = 0;

    private bool _unNeedClose = false;

    public Text dimoReward;
    private Action _clickCallback = null;

    private bool _shouldShowDetail = false;
    private bool _shouldShowContinue = false;

    private float _showLevelInfoDelayTime = 0.8f;
    private float _showDetailDelayTime = 0.7f;
    private float _showContinueDelayTime = 0.2f;

    public Button btn;

    #region Mono Event
    void Awake()
    {
        transform.GetComponent<Canvas>().worldCamera = Camera.main;
        transform.GetComponent<Canvas>().planeDistance = 50;

        EventDispatcher.RegEvent("UserLevelUpView_OpenObj", OpenObj);
    }

    /// <summary>
    /// Handler for "UserLevelUpView_OpenObj". Since Start deactivates the object, this is how it
    /// becomes visible again. It returns null whatever the arguments.
    /// </summary>
    object[] OpenObj(bool hasCallback, object[] options)
    {
        if(this.gameObject!=null)
        {
            this.gameObject.SetActive(true);
        }
        return null;
    }

    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
        EventDispatcher.SendEvent("Winpage_IsLevelUp");
    }

    void Update()
    {
    }
    #endregion

    /// <summary>
    /// 初始化升级界面
    /// </summary>
    /// <param name="options">远近等级，返回图片，是否关闭界面</param>
    public override void Init(params object[] options)
    {
        // options must hold an int, an int and a bool in that order. A missing entry or a
        // differently typed one throws on the cast.
        _lvFrom = (int)options[0];
        _lvTo = (int)options[1];
        _unNeedClose = (bool)options[2];

        int lv = UserRoleManager.Instance.userRoleInfo.srvData.lv;

        RefreshData();
        RefreshUI();

        // The close listener is attached only after 5 seconds, so the button does nothing before
        // then. Invoke finds AddEvent by its name.
        this.Invoke("AddEvent", 5);
    }

    public void AddEvent()
    {
        btn.onClick.AddListener(() => { OnClickClose(); });
    }

    public void SetClickCallback(Action callback)
    {
        _clickCallback = callback;
    }
    #region UI Event
    public void OnClicked()
    {
        Debug.Log("Clicked");

        if (_clickCallback != null)
        {
            _clickCallback();
        }
        // With _unNeedClose true, the click runs the callback but leaves the popup alive.
        if (!_unNeedClose)
        {
            Destroy(this.gameObject);
        }
    }

    public void OnClickClose()
    {
        // Closes without running the click callback. OnDestroy then unregisters the handler a
        // second time.
        Destroy(this.gameObject);
        EventDispatcher.UnRegEvent("UserLevelUpView_OpenObj", OpenObj);
    }
    #endregion

    #region Private  Function
    private void RefreshData()
    {
        if (_lvFrom <= 0 || _lvTo <= 0)
        {
            return;
        }

        UserRoleInfo user = UserRoleManager.Instance.userRoleInfo;

        var infoFrom = DAO<ActorLevel>.GetInfoWithCondition("ActorLevel", "lv", _lvFrom);
        var infoTo = DAO<ActorLevel>.GetInfoWithCondition("ActorLevel", "lv", _lvTo);
    }

    private void RefreshUI()
    {
        lvTo.Text = _lvTo + "";
        var info = DAO<ActorUpgrade>.GetById(_lvTo);
        dimoReward.text = info.reward.ToString();
        // Decrements _lvTo in place. With _lvTo at 12, lvTo shows 12, the reward comes from
        // ActorUpgrade 12 and lvToup shows 11, which leaves _lvTo at 11 for any later use.
        lvToup.Text = (_lvTo -= 1)+ "";
    }
    #endregion

    public void PlayAudio()
    {
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Level_Up, true, 1f, false);
    }

    public void OnDestroy()
    {
        EventDispatcher.UnRegEvent("UserLevelUpView_OpenObj", OpenObj);
    }
}
