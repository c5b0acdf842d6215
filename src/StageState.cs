/// <summary>
/// 连续闯关关卡状态
/// </summary>
public class StageState
{
    //关卡ID
    public int stageID = 0;
    // 是否闯关成功
    public int isWin = 0;//0-未挑战 1胜利 2失败

    /// <summary>
    /// state is stored as given: 0 not played, 1 won, 2 lost.
    /// </summary>
    public StageState(int stageID, int state)
    {
        this.stageID = stageID;
        this.isWin = state;
    }
}
