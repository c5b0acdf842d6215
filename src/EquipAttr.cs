/// <summary>Kinds of equipment attribute table, as the equipment services pass them.</summary>
public static class EquipAttr
{
    public const int EQUIPMENT = 1;
}
