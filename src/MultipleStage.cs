/*
 * Holds a player's record for one multi-stage level. Init copies the count, win and loss totals
 * from a T_PlayerMultipleStage row. It then loads the StageLevel and the Stage by that same id,
 * and Chapter reads the chapter from that StageLevel.
 */
using UnityEngine;
using Ixvovik;

public class MultipleStage
{
    public int player_id;
    public int stage_level_id;
    public int count;
    public int win;
    public int lose;
    public T_PlayerMultipleStage TPlayerMultipleStageList = new T_PlayerMultipleStage();
    public StageLevel MultipleStageLevel = new StageLevel();
    public Stage _MultipleStage = new Stage();

    public void Init( T_PlayerMultipleStage Tps )
    {
        int stageLevelId = Tps.Stage_Level_ID;
        TPlayerMultipleStageList = Tps;
        this.stage_level_id = stageLevelId;
        this.count = Tps.Count;
        this.win = Tps.Win;
        this.lose = Tps.Lose;
        // Both lookups use the stage level id. Before Init runs, Chapter reads a default, empty
        // StageLevel.
        MultipleStageLevel = DAO<StageLevel>.GetById(stageLevelId);
        _MultipleStage = DAO<Stage>.GetById(stageLevelId);       
    }

    /// <summary>
    /// 是否胜利过
    /// </summary>
    /// <returns></returns>
    public bool IsWinned()
    {
        // A single win is enough: any win count above zero returns true.
        if (win > 0)
            return true;
        else
            return false;        
    }

    public int Chapter()
    {
        return MultipleStageLevel.chapter_id;
    }

    public MultipleStage()
    { }
}
