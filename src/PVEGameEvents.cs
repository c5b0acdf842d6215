using UnityEngine;

// The battle's end events: TaskManager raises win or lose with the tasks that decided it; GameRoutine and the
// tutorial steps subscribe.
public class PVEGameEvents : MonoBehaviour
{
    public interface GameEventSender { }

    public class GameEventArgs { }

    public delegate void GameEventHandler(GameEventSender sender, GameEventArgs args);

    public static PVEGameEvents Instance
    {
        get { return GameRoot.Instance != null ? GameRoot.Instance.gameEvents : null; }
    }

    public event GameEventHandler OnGameWin;
    public event GameEventHandler OnGameLose;
    public event GameEventHandler OnGameEnd;

    public void Init()
    {
    }

    public static void NotifyGameEndWithResult(bool win, GameEventSender sender, GameEventArgs args)
    {
        PVEGameEvents events = Instance;
        if (events == null)
        {
            return;
        }
        GameEventHandler handler = win ? events.OnGameWin : events.OnGameLose;
        if (handler != null)
        {
            handler(sender, args);
        }
    }

    // The battle stopped (TaskManager.NotifyGameEnd), whatever its result.
    public static void NotifyGameEnd(GameEventSender sender, GameEventArgs args)
    {
        PVEGameEvents events = Instance;
        if (events != null && events.OnGameEnd != null)
        {
            events.OnGameEnd(sender, args);
        }
    }
}
