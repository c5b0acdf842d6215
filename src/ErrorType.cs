// Reply codes ("ec") the local services set; they match the literal codes the other services use
// (10000 missing parameter, 2 missing row, 104/105 gold/diamond short, 405 level at maximum).
public static class ErrorType
{
    public const int success = 0;
    public const int object_is_null = 2;
    public const int gold_not_enough = 104;
    public const int diamond_not_enough = 105;
    public const int material_not_enough = 106;
    public const int equipment_lv_too_high = 405;
    public const int equipment_not_unlock = 406;
    public const int prama_is_null = 10000;
}
