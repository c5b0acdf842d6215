/// <summary>The "op" values of an equipment upgrade request.</summary>
public static class EuqipUpgrade
{
    public const int ONCEALL = 2;
}
