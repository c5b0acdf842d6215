// A consumable the player owns (one player_consumable row with its Props config): count and how many are equipped.
public class PropInfo
{
    public int id;
    public int count;
    public int equiped;
    public int equipedCount;
    public Ixvovik.Props propCfg;
}
