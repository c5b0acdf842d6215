/*
 * Keeps one stage's server result data and loads its LevelResult rows on Init, which must run
 * first because every accessor reads fields it sets.
 */
using System.Collections.Generic;
using System.Linq;
using Ixvovik;

public class StageResult
{
    public StageResultSrvData srvData { get; private set; }

    private List<LevelResult> _levelResultCfgList;
    private List<int> _historyResult;
    public void Init(StageResultSrvData srvData)
    {
        _historyResult = new List<int>();
        this.srvData = srvData;
        // Rows are selected by the server data's id, ordered by id.
        _levelResultCfgList = DAO<LevelResult>.GetInfosWithSql(
            string.Format("select * from LevelResult where level_id = {0} order by id", srvData.id));
    }

    public List<int> GetHistoryResult()
    {
        return _historyResult;
    }

    public int GetStageLeveId()
    {
        return srvData.id;
    }

    public bool IsStageWin()
    {
        // Only status 1 counts as a win.
        return srvData.status == 1;
    }
}
