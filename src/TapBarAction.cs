// The click action of a TapBarWidget: the delegate that gets the chosen tab's index and button.
using System;
using UnityEngine.UI;

[Serializable]
public class TapBarAction
{
    private Action<int, Button> _action;

    public void InitWithAction(Action<int, Button> action)
    {
        _action = action;
    }

    public void Execute(int index, Button button)
    {
        if (_action != null) _action(index, button);
    }
}
