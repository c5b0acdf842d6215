/*
 * Base for popup pages: Init registers the page with PageManager after base setup, and Close
 * broadcasts the object's name in a UI_PopPage_Destory event before destroying it.
 */
using UnityEngine;
using Ixvovik;
public class PopPageBase : PageBase
{
    public PopPageBase() { }
    public PopPageBase(UIWinType winType) : base(winType) { }

    public override void Init(params object[] options)
    {
        base.Init(options);

        PageManager.Instance.PushPopPage(this);
    }

    public override void Close()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_PopPage_Destory, new object[] { this.gameObject.name });
        Destroy(this.gameObject);
    }
}
