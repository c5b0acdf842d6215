/*
 * Fills a player summary panel from UserRoleManager's current role data: level, name, battle
 * power, fire value, level progress, icon and an optional VIP badge. It draws once in Start and
 * again in the first LateUpdate after the object is re-enabled, because OnDisable marks it dirty;
 * no other path redraws it. A click opens the detail page.
 */
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;
using Localization = Ixvovik.Localization;

public class UserInfoWidget : MonoBehaviour
{
    [SerializeField]
    private Button _HeadBtn;

    [SerializeField]
    private Text _lvLabel;

    [SerializeField]
    private Text _nameLabel;

    [SerializeField]
    private Text _battlePowerLabel;

    [SerializeField]
    private Text _fireLabel;

    [SerializeField]
    private ProgressBar _lvProgress;

    [SerializeField]
    private PlayerIconWidget _playerIcon;

    public Image _vipBg;

    public Label _lbVip;


    private bool _isDirty = false;

    void Start()
    {
        ShowUI();
    }
    
    public void OnClicked()
    {
        PageManager.Instance.GoPage("DetailInfoPage",0);
    }
    
    void OnDisable()
    {
        _isDirty = true;
    }
    
    void LateUpdate()
    {
        if (_isDirty)
        {
            _isDirty = false;
            ShowUI();
        }
    }

    void ShowUI()
    {
        UserRoleInfo user = UserRoleManager.Instance.userRoleInfo;
        this._lvLabel.text = Localization.Instance.GetText("info004") + " " + user.srvData.lv;
        this._nameLabel.text = user.srvData.name;
        this._battlePowerLabel.text = string.Empty + user.roleAttr.battlePower;
        this._fireLabel.text = string.Empty + user.GetRoleFire();

        this._lvProgress.SetProgress(user.GetLvProgress());

        this._playerIcon.Refresh(user.srvData.icon, -1);

        // The VIP badge is optional: if either field is unassigned, the VIP step is skipped. A vip
        // of 0 or below hides the background.
        if (_vipBg != null && _lbVip!=null)
        {
            if (UserRoleManager.Instance.userRoleInfo.srvData.vip > 0)
            {
                _vipBg.gameObject.SetActive(true);
                _lbVip.Text = string.Format(Localization.Instance.GetText("charge008"),
                    UserRoleManager.Instance.userRoleInfo.srvData.vip);
            }
            else
            {
                _vipBg.gameObject.SetActive(false);
            }
        }
    }
}
