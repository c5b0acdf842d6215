/*
 * Runs the blacklist page for a chapter. Init takes a StageLevel, and ChangeLevel fills each
 * BlackItem from the chapter's list, noting the index of the chosen level in pos. Each item's
 * layout position is saved, and every item is moved onto StartPos. The StartPosChange coroutine
 * then flies the items back one at a time, shows the enter button, and enlarges the chosen item at
 * _transform. EnterGame checks stamina, may start the stamina recovery timer, and asks the server
 * to start the stage before loading its scene.
 */
using SDK;
using DG.Tweening;
using FrameWork.Commercialization;
using LitJson;
using Ixvovik;
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
public class EnterBlackList : PageBase // named as its page prefab (was EnterBackList, which left the page without its script)
{
    StageLevel _Level;
    public float sp = 1f;
    public float Lenght = 600;
    int count;

    public List<BlackItem> _blackitem = new List<BlackItem>();
    /// <summary>
    /// Holds the layout positions saved before the items are stacked at StartPos. Indexes match
    /// _blackitem.
    /// </summary>
    List<Vector3> _itemlist = new List<Vector3>();
    public Transform Content;
    public GameObject obj;
    public GridLayoutGroup GLG;
    public GameObject EnterBtn;

    public Transform _transform;
    public Transform StartPos;

    int pos;
    void Start()
    {

    }

    void Update()
    {
    }
    public override void Init(params object[] options)
    {
        // options[0] must be a StageLevel; there is no check on the count or the type.
        _Level = (StageLevel)options[0];
        ChangeLevel();
    }

    public void LevelPosTaionChange()
    {
        for (int i = 0; i < _blackitem.Count; i++)
        {
            // The positions are captured before the move to StartPos, so each item can fly back to
            // where the layout put it.
            _itemlist.Add(_blackitem[i].transform.localPosition);
            _blackitem[i].transform.localPosition = StartPos.localPosition;
            _blackitem[i].transform.localScale = StartPos.localScale;
        }

        StartCoroutine(StartPosChange());
    }
    IEnumerator StartPosChange()
    {
        for (int i = 0; i < _blackitem.Count; i++)
        {
            _blackitem[i].transform.DOLocalMove(_itemlist[i], sp);
            _blackitem[i].transform.DOScale(Vector3.one, sp);
            // Each item waits for its own move plus 0.1 s before the next starts. Example: with sp
            // 1 and 5 items, the reveal takes about 5.5 s.
            yield return new WaitForSeconds(sp + 0.1f);
        }

        //调整按钮显示
        Color _color = EnterBtn.GetComponent<Image>().color;
        _color.a = 1;
        EnterBtn.GetComponent<Image>().DOColor(_color, sp).OnComplete(() =>
        {
            EnterBtn.GetComponent<Button>().interactable = true;
        });


        // The chosen item moves on top of the others and is enlarged to 1.5 times _transform's
        // scale.
        _blackitem[pos].transform.DOLocalMove(_transform.localPosition, sp);
        _blackitem[pos].transform.DOScale(_transform.localScale * 1.5f, sp);
        _blackitem[pos].transform.SetAsLastSibling();
    }
    void ChangeLevel()
    {
        List<StageLevel> _levelList = StageManager.Instance.GetAllBlackListNum(_Level.chapter_id);

        // Assumes _blackitem has at least as many entries as the chapter list. When no entry
        // matches _Level, pos keeps its earlier value.
        for (int i = 0; i < _levelList.Count; i++)
        {
            if (_Level == _levelList[i])
            {
                pos = i;
            }
            _blackitem[i].refashui(_levelList[i]);
        }
        LevelPosTaionChange();
    }
    IEnumerator StartMove()
    {
        //队列数据变化
        for (int i = 1; i < _blackitem.Count; i++)
        {
            _blackitem[i].transform.DOLocalMoveX(_blackitem[i].transform.localPosition.x + Lenght, sp).OnComplete(() =>
            {
                _blackitem[i].transform.SetAsLastSibling();
                _blackitem[i].transform.DOLocalMoveX(_blackitem[i].transform.localPosition.x - Lenght - 75, sp);
            });
            yield return new WaitForSeconds(2 * sp + 0.1f);
        }


        //指定关卡数据
        if (pos == _blackitem.Count - 1)
        {
            _blackitem[pos].transform.SetAsLastSibling();
            _blackitem[pos].transform.DOScale(1.75f, 0.5f);
            _blackitem[pos].tran[0].gameObject.SetActive(true);
        }
        else
        {
            _blackitem[pos].transform.DOLocalMoveX(_blackitem[pos].transform.localPosition.x + Lenght, sp).OnComplete(() =>
            {
                _blackitem[pos].transform.SetAsLastSibling();
                _blackitem[pos].transform.DOLocalMoveX(_blackitem[pos].transform.localPosition.x - Lenght, sp).OnComplete(() =>
                {
                    _blackitem[pos].transform.DOScale(1.75f, 0.5f);
                });
                _blackitem[pos].tran[0].gameObject.SetActive(true);
            });
        }


        //调整按钮显示
        Color _color = EnterBtn.GetComponent<Image>().color;
        _color.a = 1;
        EnterBtn.GetComponent<Image>().DOColor(_color, sp).OnComplete(() =>
        {
            EnterBtn.GetComponent<Button>().interactable = true;
        });
        EnterBtn.transform.GetChild(0).transform.GetComponent<Text>().DOColor(_color, sp);

        yield return null;
    }

    //进入关卡
    public void EnterGame()
    {
        //检查体力是否足够
        if (!PushgitManager.Instance.IsMaxEp && UserRoleManager.Instance.userRoleInfo.srvData.ep - 2 < 0)
        {
            //显示补充体力界面
            PageManager.Instance.PopPage("PopTiliPage");
            return;
        }

        // The button is hidden before the wait-view check, so it stays hidden even if that check
        // returns early.
        EnterBtn.gameObject.SetActive(false);
        //开启加载框
        if (!HudManager.Instance.WaitViewIsShow())
        {
            HudManager.Instance.PopWaitView(null);
        }
        else
        {
            return;
        }
        SectionManager.Instance.SetSubLevelId(_Level.id);
        PVEGameManager.Instance.ClearGlobalBuff();

        SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIBack;

        // Runs only when stamina is full and network time is available, since spending stamina
        // here starts recovery from full.
        if (UserRoleManager.Instance.userRoleInfo.srvData.ep == UserRoleManager.Instance.userRoleInfo.GetMaxEp() && UserRoleManager.Instance.IsGetNetTime)
        {
            NetTimeService.Instance.GetNetTime((time) =>
            {
                System.DateTime st = new System.DateTime(1970, 1, 1, 0, 0, 0);

                // Converts the server time string into seconds since the Unix epoch. That count
                // becomes currnettime.
                double _time = (System.DateTime.Parse(time) - st).TotalSeconds;

                //状态开关
                Dictionary<string, string> postDic1 = new Dictionary<string, string>();
                postDic1.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
                postDic1.Add("type", "301");
                postDic1.Add("Int_1", _time.ToString());
                postDic1.Add("Int_2", "0");
                postDic1.Add("Int_3", "0");
                postDic1.Add("Int_4", "0");
                postDic1.Add("Int_5", "0");
                postDic1.Add("Int_6", "0");

                module_state.Instance.UpdateModule_State(postDic1, (date) =>
                {
                });
                UserRoleManager.Instance.currnettime = _time;
                // The next stamina point is due after the recovery time scaled by the current
                // card's energyPromote. Example: 300 s × 0.5 gives currnettime + 150.
                UserRoleManager.Instance.willtime = _time + (int)(StaticValueManager.Instance.GetStaticValue(StaticType.EnergyRecoveryTime)
                    * VipController.Instance.currentCard.energyPromote);

                UserRoleManager.Instance.IsStartEpTime = true;
            }, null);
        }

        //发送消息，请求开始战斗
        int stageId = SectionManager.Instance.CurLevelId;

        var pdic = new Dictionary<string, string>();
        pdic.Add("id", stageId + "");
        UserRoleInfo userRoleInfo = UserRoleManager.Instance.userRoleInfo;
        pdic.Add("pid", userRoleInfo.srvData.id.ToString());

        //关卡模式
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.BlackList;
        pdic.Add("mode", "0");

        // The scene loads only in the success callback. Both failure callbacks do nothing, and the
        // button stays hidden.
        SpecialActionStartService.Instance.stageStart(pdic, (data) =>
        {
            //开始游戏
            SniperSDKMgr.GetInstance().gaManager.StageEnter(stageId);

            //暂停背景音
            UIAudioManager.Instance.StopBgMusic();
            //请求成功，播放动画，进入战斗
            StageLevel _stageLevel = DAO<StageLevel>.GetById(stageId);
            if (_stageLevel != null)
            {
                // Every branch loads the stage's scene_name, so the chapter and story checks do
                // not change which scene opens.
                if (StageManager.Instance.IsNewChapterUnLocked() && !StageManager.Instance.IsNewestChapterStoryStartShowed() &&
                    (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE ||
                    GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode))
                {
                    int newchapter = StageManager.Instance.GetNewestChapterUnLocked();
                    if (StageManager.Instance.GetFirstStageLevelIdOfChapter(newchapter) == stageId && newchapter < 3)
                    {
                        PageManager.Instance.GoScene(_stageLevel.scene_name);
                    }
                    else
                    {
                        PageManager.Instance.GoScene(_stageLevel.scene_name);
                    }
                }
                else
                {
                    //进入战斗
                    PageManager.Instance.GoScene(_stageLevel.scene_name);
                }
            }

        }, (code) =>
        {
        }, (code) =>
        {
        });
    }


    public override void Close()
    {
        base.Close();
    }
}
