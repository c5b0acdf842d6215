/// <summary>The equipment kinds as the equipment services compare them (the values of EquipmentType).</summary>
public static class EquipType
{
    public const int HELMET = (int)EquipmentType.Helmet;
    public const int VEST = (int)EquipmentType.Vest;
    public const int UNIFORM = (int)EquipmentType.Uniform;
    public const int BOOT = (int)EquipmentType.Boot;
    public const int GLOVE = (int)EquipmentType.Glove;
}
