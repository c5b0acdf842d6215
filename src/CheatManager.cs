/// <summary>The debug panel's bloom override (off unless a tester turns it on): BloomRender reads these each frame.</summary>
public static class CheatManager
{
    public static bool _enableBloom;
    public static float _colorScale = 1, _agonyTint = 1, _red = 1, _green = 1, _blue = 1, Intensity = 0.5f;
}
