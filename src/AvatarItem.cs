/*
 * Shows one avatar entry. Init reads the avatar id, loads that avatar's props and state from
 * storage, then fills the icon, name, colour background and status tip; clicking opens the avatar
 * page with the same id.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class AvatarItem : WidgetBase
{
    public Image icon;
    public Label name;
    public Label equipTip;
    public PropColorBgWidget propColorBg;

    private int _avatarId;
    private Ixvovik.Props _props;
    private AvatarState _avatarState;

    public override void Init(params object[] options)
    {
        // options[0] must be a boxed int, or this cast throws.
        _avatarId = (int)options[0];

        // RefreshData must run first, because RefreshUI reads _props and _avatarState.
        RefreshData();
        RefreshUI();
    }

    public void ItemClicked()
    {
        PageManager.Instance.GoPage("MainRoleAvatarPage", false, _avatarId);
    }

    void RefreshData()
    {
        _props = StorageManager.Instance.GetProps(_avatarId);
        _avatarState = StorageManager.Instance.GetStateByAvatarId(_avatarId);
    }

    void RefreshUI()
    {
        icon.overrideSprite = ResUtil.GetAvatarLargeById(_avatarId);
        name.Key = _props.name;
        propColorBg.SetColor((PropColor)_props.color);

        switch (_avatarState)
        {
            case AvatarState.NotOwn:
                equipTip.Key = "p019";
                break;
            case AvatarState.Own:
                equipTip.Key = "p018";
                break;
            case AvatarState.InUse:
                equipTip.Key = "p017";
                break;
            // Any other state leaves equipTip's previous key unchanged.
            default:
                break;
        }
    }
}
