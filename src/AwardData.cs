// One award {item id, count, rev id}, as the store's and services' replies hand it (JsonMapper fills it by these names).
public class AwardData
{
    public int id;
    public int count;
    public int rev;
}
