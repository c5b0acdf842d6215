// A pawn's overhead UI (hp and break bars, warnings, shot marks): it holds the values it is given.
using UnityEngine;

public class UIAgent : MonoBehaviour
{
    public RectTransform CanvasTransfrom;
    public ActionController Owner { get; private set; }
    public float HpProgress { get; private set; }
    public float BreakProgress { get; private set; }
    public int LastShootUi { get; private set; }
    public bool Warning { get; private set; }
    public bool PanelShown { get; private set; }

    public virtual void Init(ActionController owner)
    {
        Owner = owner;
        HpProgress = 1f;
        PanelShown = true;
    }

    public virtual void UpdateHPProgress(float progress) { HpProgress = progress; }
    public virtual void UpdateBreakProgress(float progress) { BreakProgress = progress; }
    public virtual void ShowWarning() { Warning = true; }
    public virtual void ShowShootUi(int kind) { LastShootUi = kind; }
    public virtual void dieHidePanel(bool show) { PanelShown = show; }
}
