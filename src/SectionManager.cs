/*
 * Holds the current level for the battle scene. SetSubLevelId stores a packed level id and loads
 * its Stage, StageLevel and BunkerConfig, and the Cur properties decode chapter, chapter type,
 * level index and level type from that id's decimal digits. Config paths are built from the loaded
 * StageLevel id, and the bunker properties read hit points and barrel damage from BunkerConfig,
 * falling back to 0 when none is loaded. The instance is reached through GameRoot.
 */
using UnityEngine;

// 记录当前章节信息
public class SectionManager : MonoBehaviour
{
    private int curChapter;  // 当前的章节
    private int subLevelId; // 关卡
    public LevelType levelType;  // 关卡类型，只带入各个场景内的LevelController
    public ChapterType chapterType;
    public Ixvovik.Stage stage;
    public Ixvovik.StageLevel stageLevel;
    public Ixvovik.BunkerConfig bunkerConfig;

    public static string levelName;
    public static int stageId;

    public static SectionManager Instance
    {
        // Returns null when GameRoot has no instance, so callers must check before use.
        get { return GameRoot.Instance == null ? null : GameRoot.Instance.sectionManager; }
    }

    public bool Init()
    {
        return true;
    }

    /// <summary>
    /// 掩体配置文件路径
    /// </summary>
    public string BunkerPath
    {
        get
        {
            ChapterType chapterType = CurChapterType;
            string difficuty = string.Empty;
            if (chapterType != ChapterType.Normal)
                difficuty = (chapterType == ChapterType.Difficult ? "_N" : "_H");
            string sceneName = string.Format("{0}{1}{2}", CurChapterId.ToString("D2"), CurLevelIndex.ToString("D2"), IsElite ? "e" : string.Empty);

            // Only stageLevel.id goes into the path, so SetSubLevelId must have succeeded first; a
            // null stageLevel throws here.
            return string.Format(Constant.StagePath + "{0}/Bunkers", stageLevel.id);

        }
    }
    /// <summary>
    /// 关卡配置文件路径
    /// </summary>
    public string LevelConfigPath
    {
        get
        {
            ChapterType chapterType = CurChapterType;
            string difficuty = string.Empty;
            if (chapterType != ChapterType.Normal)
                difficuty = (chapterType == ChapterType.Difficult ? "_N" : "_H");
            string sceneName = string.Format("{0}{1}{2}", CurChapterId.ToString("D2"), CurLevelIndex.ToString("D2"), IsElite ? "e" : string.Empty);
            // Has the same requirement as BunkerPath, since it is built from stageLevel.id alone.
            return string.Format(Constant.StagePath + "{0}/LevelConfig",stageLevel.id);
        }
    }
    /// <summary>
    /// 动画数据路径
    /// </summary>
    public string AnimatorConfigPath
    {
        get
        {
            ChapterType chapterType = CurChapterType;
            string difficuty = string.Empty;
            if (chapterType != ChapterType.Normal)
                difficuty = (chapterType == ChapterType.Difficult ? "_N" : "_H");
            string sceneName = string.Format("{0}{1}{2}", CurChapterId.ToString("D2"), CurLevelIndex.ToString("D2"), IsElite ? "e" : string.Empty);
            return string.Format(Constant.StagePath + "{0}/AnimatorManager",stageLevel.id);
        }
    }
    public bool IsZombieLevel()
    {
        return false;
    }
    /// <summary>
    /// 骑车模式
    /// </summary>
    /// <returns></returns>
    public bool IsInVehicleLevel()
    {
        return false;
    }
    /// <summary>
    /// For id 12341 this yields Level0134e; D2 pads the chapter and index to two digits.
    /// </summary>
    public string LeveFolderlName { get { return string.Format("Level{0}{1}{2}", CurChapterId.ToString("D2"), CurLevelIndex.ToString("D2"), IsElite ? "e" : string.Empty); } }
    /// <summary>
    /// subLevelId packs decimal digits. For 12341: integer division by 10000 gives chapter 1, the
    /// thousands digit gives chapter type 2, the hundreds and tens give level index 34, and the
    /// last digit gives level type 1, which also marks the level elite.
    /// </summary>
    public int CurChapterId { get { return subLevelId / 10000; } }
    public ChapterType CurChapterType { get { return (ChapterType)(subLevelId % 10000 / 1000); } }
    public int CurLevelIndex { get { return (subLevelId % 1000 / 10); } }
    public int CurLevelId { get { return subLevelId; } }
    public LevelType CurLevelType { get { return (LevelType)(subLevelId % 10); } }
    public bool IsElite { get { if (subLevelId % 10 == 1) { return true; } else { return false; } } }
    public Ixvovik.Stage CurStage { get { return stage; } }
    public bool SetSubLevelId(int levelId)
    {
        // subLevelId and stage are updated before the StageLevel lookup. On a false return they
        // already hold the new id, while bunkerConfig keeps the previous level's value.
        subLevelId = levelId;
        stage = StageManager.Instance.GetStageWithStageLevelId(subLevelId);
        stageLevel = Ixvovik.DAO<Ixvovik.StageLevel>.GetById(levelId);
        if (stageLevel == null)
        {
            return false;
        }
        // BunkerConfig is looked up by the level's lv_bunker, not by the level id.
        bunkerConfig = Ixvovik.DAO<Ixvovik.BunkerConfig>.GetById(stageLevel.lv_bunker);
        return true;
    }

    public StageSelect GetStageSelect()
    {
        StageSelect stageSelect = new StageSelect(CurChapterId, CurChapterType, CurLevelIndex, CurLevelType);
        return stageSelect;
    }

    /// <summary>
    /// 防掩体血量
    /// </summary>
    public int PlayerBunkerHp
    {
        get
        {
            // Without a BunkerConfig, either because none was loaded or none exists for lv_bunker,
            // each bunker value reads 0.
            if (bunkerConfig == null)
            {
                return 0;
            }
            return bunkerConfig.iPlayerBunkerHP;
        }
    }

    /// <summary>
    /// 攻击掩体血量
    /// </summary>
    public int EnemyBunkerHp
    {
        get
        {
            if (bunkerConfig == null)
            {
                return 0;
            }
            return bunkerConfig.iEnemyBunkerHP;
        }
    }

    public int BarrelHp
    {
        get
        {
            if (bunkerConfig == null)
            {
                return 0;
            }
            return bunkerConfig.iBarrelHP;
        }
    }

    /// <summary>
    /// 爆炸物品伤害
    /// </summary>
    public int BarrelDamage
    {
        get
        {
            if (bunkerConfig == null)
            {
                return 0;
            }
            return bunkerConfig.iBarrelDemage;
        }
    }

}
