// One award {item id, count, rev id}. It was Response.SrvAward (unused) and is now the one AwardData type that callers and JsonMapper use.
public class AwardData
{
    public int id;
    public int count;
    public int rev;
}

namespace Response
{
}
