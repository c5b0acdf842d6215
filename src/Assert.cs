// The game's assertion helper: a false condition logs the formatted message as an error; the caller goes on
// (the callers return on their own after a failed check).
public static class Assert
{
    public static void Be(bool condition, string format, params object[] args)
    {
        if (!condition)
        {
            UnityEngine.Debug.LogError("[Assert] " + (args == null || args.Length == 0 ? format : string.Format(format, args)));
        }
    }
}
