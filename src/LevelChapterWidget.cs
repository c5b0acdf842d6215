// The chapter part of the level select page: it shows the selected stage through its LevelInfoWidget.
using UnityEngine;

public class LevelChapterWidget : MonoBehaviour
{
    public LevelInfoWidget CurrLevelInfoWidget;

    public void Init(StageSelect stage)
    {
        CurrLevelInfoWidget.Init(stage);
    }
}
