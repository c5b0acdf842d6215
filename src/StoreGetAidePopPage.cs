/*
 * Shows a popup after an aide purchase. Init plays a sound, reads a goods id from the first
 * option, loads the purchase item, its first prop and that prop's revision, then fills the icon,
 * labels and frame. OkBtnClicked runs any registered callback, sends a close event, then closes
 * through the base class.
 */
using System;
using Ixvovik;
using UnityEngine.UI;

public class StoreGetAidePopPage : PopPageBase
{
    public Image aideIcon;
    public Image frame;

    public Label aideType;
    public Label aideName;
    public Label star;

    public StarLvWidget starLvWidget;
    private int _goodsId;
    private Ixvovik.PurchaseItem _purchaseItem;
    private Props _props;
    private PropsRev _propsRev;
    private System.Action _okCallback;

    public override void Init(params object[] options)
    {
        base.Init(options);
        
        UIAudioManager.Instance.PlayEffect (UIAudioDefs.Ef_Buy_Aide_Suc);
        
        // options[0] must be a boxed int, because unboxing any other type throws
        // InvalidCastException.
        _goodsId = (int)options [0];

        // RefreshData must run before RefreshUI, which reads the fields it loads.
        RefreshData();
        RefreshUI();
    }

    /// <summary>
    /// The override is empty, so closing goes through OkBtnClicked's base.Close.
    /// </summary>
    public override void Close()
    {
        
    }

    public void OkBtnClicked()
    {
        if(_okCallback != null)
        {
            _okCallback();
        }

        EventDispatcher.SendEvent(UIEventKeyDef.UI_DAW_AchiveAward_Close);
        base.Close();
    }

    public void SetOkCallback(System.Action callback)
    {
        _okCallback = callback;
    }

    private void RefreshData()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        
        _props = StorageManager.Instance.GetProps(_purchaseItem.item1_id);
        _propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);
    }
    
	private void RefreshUI()
    {
        aideIcon.overrideSprite = ResUtil.GetLansLargeById(_props.id);

        aideType.Key = _props.stname;
        aideName.Key = _purchaseItem.name;
        // The name text and the frame share the revision's star-level colour.
        aideName.OriginalText.color = ResUtil.GetColorByStarLv(_propsRev.star);
        
        frame.color = ResUtil.GetColorByStarLv(_propsRev.star);
        star.Text = ResUtil.static_SwitchStar(_propsRev.star);
    }
}
