/*
 * Shows the player's role info on two tabs. The base tab holds battle power, level with experience
 * progress, rank and PVP rank; the detail tab holds combat stats. Both tabs are filled from
 * UserRoleManager at Start and again on every UI_MRP_Refresh event, with the handler removed on
 * destroy. The tab buttons switch which panel is active and which button sprite is lit, and Start
 * opens on the base tab.
 */
using UnityEngine;
using Ixvovik;
using UnityEngine.UI;

public class RoleInfoWidget : MonoBehaviour
{
    [SerializeField] Sprite _baseInfoBtnNormal;
    [SerializeField] Sprite _baseInfoBtnLight;
    [SerializeField] Sprite _detailInfoBtnNormal;
    [SerializeField] Sprite _detailInfoBtnLight;
    [SerializeField] Button _baseInfoBtn;
    [SerializeField] Button _detailInfoBtn;

    [Header("----- For Base Info -----")]
    [SerializeField] GameObject _baseInfo;
    [SerializeField] Label _battlePowerLabel;
    [SerializeField] Label _lvLabel;
    [SerializeField] Label _lvExpLabel;
    [SerializeField] Ixvovik.ProgressBar _lvProgress;
    [SerializeField] Label _rankLabel;
    [SerializeField] Label _rankExpLabel;
    [SerializeField] Label _danLabel;
    [SerializeField] Label _danExpLabel;
    public Image _rankIconImg;

    [Header("----- For Detail Info -----")]
    [SerializeField] GameObject _detailInfo;
    [SerializeField] Label _introLabel;
    [SerializeField] Label _hpLabel;
    [SerializeField] Label _defenseLabel;
    [SerializeField] Label _critLabel;
    [SerializeField] Label _reloadSpeedLabel;
    [SerializeField] Label _porpCDLabel;
    [SerializeField] Label _moveSpeedLabel;
    [SerializeField] Label _gearPowerLabel;

    void Awake()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    /// <summary>
    /// Rebuilds both tabs, even the hidden one, so switching tabs shows current values without
    /// another refresh.
    /// </summary>
    object[] OnRefresh(bool hasCallback, params object[] options)
    {
        UpdateBaseInfo();
        UpdateDetailInfo();

        return null;
    }

    void Start()
    {
        UpdateBaseInfo();
        UpdateDetailInfo();

        BaseInfoBtnClicked();
    }

    public void BaseInfoBtnClicked()
    {
        _baseInfoBtn.image.overrideSprite = _baseInfoBtnLight;
        _detailInfoBtn.image.overrideSprite = _detailInfoBtnNormal;
        _baseInfo.SetActive(true);
        _detailInfo.SetActive(false);
    }

    public void DetailInfoBtnClicked()
    {
        _detailInfoBtn.image.overrideSprite = _detailInfoBtnLight;
        _baseInfoBtn.image.overrideSprite = _baseInfoBtnNormal;
        _detailInfo.SetActive(true);
        _baseInfo.SetActive(false);
    }

    void UpdateBaseInfo()
    {
        UserRoleInfo userRole = UserRoleManager.Instance.userRoleInfo;

        // Battle power is cut to an int and shown in red after the localized label.
        _battlePowerLabel.Text = Localization.Instance.GetText("info001") + "  <color=red>" + (int)userRole.roleAttr.battlePower + "</color>";

        _lvLabel.Text = Localization.Instance.GetText("info004") + " " + userRole.srvData.lv;
        // needExp is the experience needed for the next level, and the bar shows exp divided by
        // it: exp 300 with needExp 1200 gives 0.25. With needExp 0, the float division gives
        // infinity or NaN instead of throwing.
        int needExp = UserRoleInfo.GetNeedExpByLv(userRole.srvData.lv + 1);

        _lvExpLabel.Text = "" + userRole.srvData.exp + " / " + needExp;
        _lvProgress.SetProgress((float)userRole.srvData.exp / (float)needExp);
        _rankLabel.Text = userRole.srvData.rankData.RankName;

        _rankIconImg.overrideSprite = ResUtil.GetGradeIcon(userRole.srvData.rankData.pvpRank);
        _danLabel.Text = userRole.srvData.rankData.PvpRankName;

        _rankExpLabel.Text = userRole.srvData.rankData.DescRankLv();
        _danExpLabel.Text = userRole.srvData.rankData.DescPvpRankLv();
    }

    void UpdateDetailInfo()
    {
        UserRoleInfo userRole = UserRoleManager.Instance.userRoleInfo;

        _hpLabel.Text = userRole.roleAttr.maxHp + "";

        _defenseLabel.Text = userRole.roleAttr.defense + "";

        _critLabel.Text = ConvertUtil.ConvertPercentStringMultiply100(userRole.roleAttr.critRate);

        _reloadSpeedLabel.Text = ConvertUtil.ConvertPercentStringMultiply100(userRole.roleAttr.reloadSpeedFactor);

        _porpCDLabel.Text = ConvertUtil.ConvertPercentStringMultiply100(userRole.roleAttr.propCdFactor);

        // Shows the move speed with the factor already applied, not the raw factor.
        _moveSpeedLabel.Text = ConvertUtil.ConvertFloatString(userRole.GetMoveSpeedWithSpeedFactor(userRole.roleAttr.moveSpeedFactor));

        _gearPowerLabel.Text = "" + userRole.roleAttr.propStrength;
    }
}
