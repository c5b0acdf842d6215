using Ixvovik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills in one daily-task stage entry and starts its battle. ReafashUI either shows the finished
/// state, with the entry button locked and greyed by material, or shows the stage's stamina cost,
/// name, description and reward. Enterbattle checks stamina and the loading view, sets the game
/// mode, and raises the enter event.
/// </summary>
public class DaliyTaskLevelInfo : MonoBehaviour
{
    public Text EPText;
    public Text StageName;
    public Text SrageDesc;
    public Text StageAward;
    public StageLevel stageLevel;
    public Button EnterBtn;
    public GameObject Over;
    public GameObject NoOver;
    public Material material;
    public Image _text;

    void Start()
    {

    }

    void Update()
    {
    }
    public void ReafashUI(StageLevel level)
    {
        UpdateTime time = StageManager.Instance.GetTargetRangeTime();
        // A target-range time that exists and is not Complete counts as finished, and the entry is
        // locked. When no time is returned, the stage is shown as open.
        if (time != null && time.timeState != TimeState.Complete)
        {
            Over.SetActive(true);
            NoOver.SetActive(false);
            EnterBtn.interactable = false;
            EnterBtn.GetComponent<Animator>().enabled = false;
            EnterBtn.GetComponent<Image>().material = material;
            _text.enabled = false;
        }
        else
        {
            stageLevel = level;
            EnterBtn.GetComponent<Image>().material = null;
            NoOver.SetActive(true);
            Over.SetActive(false);
            EPText.text = stageLevel.ep.ToString();
            StageName.text = Localization.Instance.GetText(DAO<Stage>.GetById(stageLevel.id).name);
            SrageDesc.text = Localization.Instance.GetText(DAO<Stage>.GetById(stageLevel.id).desc);

            // The reward shown is gold_base from the last unlocked stage of the newest unlocked
            // chapter, not from the level passed in.
            StageLevel lastLevel = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(StageManager.Instance.GetNewestChapterUnLocked());

            StageAward.text = lastLevel.gold_base.ToString();

            // A level from a chapter later than the newest unlocked one is locked. Example:
            // chapter 4 with chapter 3 newest disables the button.
            if (level.chapter_id > StageManager.Instance.GetNewestChapterUnLocked())
            {
                EnterBtn.interactable = false;
                EnterBtn.GetComponent<Animator>().enabled = false;
                _text.enabled = false;
            }
            else
            {
                EnterBtn.interactable = true;
                EnterBtn.GetComponent<Animator>().enabled = true;
                _text.enabled = true;
            }
        }
    }
    //进入战斗
    public void Enterbattle()
    {
        //检查体力是否足够
        if (!PushgitManager.Instance.IsMaxEp && UserRoleManager.Instance.userRoleInfo.srvData.ep - 1 < 0)
        {
            //显示补充体力界面
            PageManager.Instance.PopPage("PopTiliPage");
            return;
        }

        //开启加载框
        if (!HudManager.Instance.WaitViewIsShow())
        {
            HudManager.Instance.PopWaitView(null);
        }
        else
        {
            return;
        }
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.TargetRange;

        EventDispatcher.SendEvent("SurvivalModePage_EnterBatter");
    }
}
