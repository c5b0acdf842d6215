// A cell of a UITableView; subclasses fill it from Refresh's options.
using UnityEngine;

public class UITableCell : MonoBehaviour
{
    public virtual void Init() { }
    public virtual void Refresh(params object[] options) { }
}
