using UnityEngine;

// Coroutine waits the battle scripts yield.
public static class CoroutineUtil
{
    // Yielding null resumes the coroutine on the next frame.
    public static readonly object WaitForOneFrame = null;

    public static WaitForSeconds WaitTime(float seconds)
    {
        return new WaitForSeconds(seconds);
    }
}
