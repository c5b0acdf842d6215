/**
 * class WidgetBase is the sub widget base
*/
using UnityEngine;

public class WidgetBase:MonoBehaviour
{
    protected  bool _isDirty = false;

    /// <summary>
    /// The base Init only marks the widget dirty. Overrides that skip base.Init leave _isDirty
    /// false.
    /// </summary>
    public virtual void Init(params object[] options)
    {
        _isDirty = true;
    }

    public virtual void Refresh(params object[] options)
    {
       
    }
}
