using UnityEngine;
using System;

[Serializable]
public class ActionUtil<T1,T2> {
    public MonoBehaviour target;
    public string method;
    public string[] candidates = new string[0];
    public int index;
#if UNITY_EDITOR
    public string[] editor_candidates = new string[0];
#endif
    private Action<T1,T2> _action;
    
    public void Execute(T1 t1,T2 t2) {
        if (_action == null && target != null) {
            _action = Delegate.CreateDelegate(typeof(Action<T1,T2>), target, target.GetType().GetMethod(method), true) as Action<T1,T2>;
        }

        if (_action != null) {
            _action(t1,t2);
        }
    }

    public void InitWithAction(Action<T1,T2> action) {
        _action = action;
    }
}
