// The stage a page has selected: chapter index and type, level index and type. A value type: copies of Default are changed freely.
public struct StageSelect
{
    public int cIndex;
    public ChapterType cType;
    public int lIndex;
    public LevelType lType;

    public static readonly StageSelect Default = new StageSelect(1, ChapterType.Normal, 1, LevelType.Normal);

    public StageSelect(int cIndex, ChapterType cType, int lIndex, LevelType lType)
    {
        this.cIndex = cIndex;
        this.cType = cType;
        this.lIndex = lIndex;
        this.lType = lType;
    }
}
