/*
 * Shows one equipment slot's level and an upgrade marker, refreshes at Start and on each
 * UI_MRP_Refresh event, and opens EquipmentUpgradePage when clicked. The serialized EquipmentType
 * is one-based, so it is reduced by one for the equips array and the page argument. _roleId stays
 * 0 until Init is called.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class UpgradeEquipWidget : MonoBehaviour
{
    [SerializeField] Label _lvLabel;

    [SerializeField]
    RoleType _ownedRoleType;
    [SerializeField]
    EquipmentType _upgradeEquipType;

    [SerializeField]
    Image _canUpgradeSign;

    int _roleId;

    void Awake()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    object[] OnRefresh(bool hasCallback, params object[] options)
    {
        RefreshUI();
        return null;
    }

    void Start()
    {
        RefreshUI();
    }

    public void Init(int roleId)
    {
        _roleId=roleId;
    }

    public void BtnClicked()
    {
        PageManager.Instance.PopPage("EquipmentUpgradePage", new object[] { (int)_upgradeEquipType - 1, _ownedRoleType, _roleId });
    }

    bool IsCanBeUpgraded()
    {
        if (StorageManager.Instance.EquipmentIsEnough(_ownedRoleType, (int)_upgradeEquipType, _roleId) == StorageManager.EquipmentEnoughFlag.OK)
        {
            return true;
        }
        return false;
    }

    void RefreshUI()
    {
        int lv = 0;
        // Only the Player role reads a stored level; any other role type shows level 0.
        if (_ownedRoleType == RoleType.Player)
        {
            lv = UserRoleManager.Instance.userRoleInfo.srvData.equips[(int)_upgradeEquipType - 1];
        }

        _lvLabel.Text = Localization.Instance.GetText("info004") + " " + lv;

        // The marker shows only when the storage check returns OK.
        _canUpgradeSign.gameObject.SetActive(IsCanBeUpgraded());
    }
}
