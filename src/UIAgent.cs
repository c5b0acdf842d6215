// A pawn's overhead UI (hp and break bars, warnings, shot marks): nothing is drawn here.
using UnityEngine;

public class UIAgent : MonoBehaviour
{
    public RectTransform CanvasTransfrom;
    public virtual void Init(ActionController owner) { }
    public virtual void UpdateHPProgress(float progress) { }
    public virtual void UpdateBreakProgress(float progress) { }
    public virtual void ShowWarning() { }
    public virtual void ShowShootUi(int kind) { }
    public virtual void dieHidePanel(bool show) { }
}
