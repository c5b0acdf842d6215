/*
 * Base page for the main role screen. It runs Refresh at Start and on each UI_MRP_Refresh event;
 * the handler is registered in Awake after base setup and removed in OnDestroy, so a destroyed
 * page gets no events.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainRolePage : PageBase
{
    public Label userNickName;
    public Image lvFullBg;
    public Button HelmetButton;
    public Button BackButton;
    public GridLayoutGroup buttonGroup;

    public MainRolePage()
    {
    }

    private void Awake()
    {
        base.OnAwake();

        EventDispatcher.RegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    private void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    private object[] OnRefresh(bool hasCallback, object[] options)
    {
        Refresh();
        return null;
    }

    private void Start()
    {
        Refresh();
    }

    private void Refresh()
    {
    }
}
