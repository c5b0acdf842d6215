/*
 * Draws one achievement row in the table and claims its reward on click. Refresh takes an id, a
 * state and a progress value, loads the Achivement row by id and repaints. State 2 selects the
 * finished look and is the only state that OnClickItem acts on. A successful claim marks the medal
 * new, opens AchievementsPopPage with the achievement and broadcasts the award event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Ixvovik;

public class AchievementsItem : UITableCell {

	public Image _imgBg;

	public Sprite _normalBg;

	public Sprite _finishBg;

	public Sprite _getAwardBg;

	public Image _imgIconBg;

	public Sprite _normalIconBg;

	public Sprite _finishIconBg;

	public Image _imgIcon;

	public Color _normalColor1;

	public Color _normalColor2;

	public Color _normalColor3;

	public Color _finishColor1;

	public Color _finishColor2;

	public Color _finishColor3;

	public Label _lbName;

	public Label _lbRemark;

	public Label _lbReward;

	public Image _imgRewardBg;

	public GameObject _objProgress;

	public Label _lbProgress;

	public ProgressBar _progressBar;

	public Image _imgFinish;

	public Sprite _spriteFinish;

	public Label _receiveAward;


	private int _id;

	private int _state;

	private int _progressValue;

	private Achivement _data;

	public override void Init ()
	{
	}

	public override void Refresh (params object[] options)
	{
		_id = (int)options[0];
		_state = (int)options[1];
		_progressValue = (int)options[2];
		// When this lookup yields null, RefreshUI leaves the widgets as they were.
		_data = DAO<Achivement>.GetInfoWithSqlPrepare("select * from Achivement where id=?", _id);

		RefreshUI ();
	}

	public void OnClickItem()
	{
		if (_state == 2) {
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("id", _id.ToString());
			dic.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
			// netStatVersion 1 sends the claim over HTTP. Any other value goes through
			// AchieveAwardService, whose callback also raises OnRefreshAchievementRed.
			if (GameRoot.netStatVersion == 1) {
				HttpManager.Instance.SendPopError(UIURLDefs.AchiveAward, "post", dic, (jsonData) => {
					UserRoleManager.Instance.userRoleInfo.AddNewMedall(_data.id);
					PageManager.Instance.PopPage("AchievementsPopPage",_data);
					EventDispatcher.SendEvent(UIEventKeyDef.UI_DAW_AchiveAward,_data);
				}, null);
			} else {
				AchieveAwardService.Instance.achieveAward(dic, (jsonData) => {
					UserRoleManager.Instance.userRoleInfo.AddNewMedall(_data.id);
					PageManager.Instance.PopPage("AchievementsPopPage",_data);
					EventDispatcher.SendEvent(UIEventKeyDef.UI_DAW_AchiveAward,_data);
					EventDispatcher.SendEvent("OnRefreshAchievementRed");
				});
			}

			// This runs right after the request is sent, without waiting for its reply, and only
			// when both finish sprites are assigned. Turning off the raycast and the button blocks
			// a second claim from this cell.
			if (_spriteFinish != null && _getAwardBg != null) {
				Image imgBg = _imgBg.gameObject.GetComponent<Image> ();
				imgBg.raycastTarget = false;
				Button button = _imgBg.gameObject.GetComponent<Button> ();
				button.interactable = false;
				_imgFinish.sprite = _spriteFinish;
				_imgBg.overrideSprite = _finishBg;
				_imgBg.color = new Color (110f / 255, 78f / 255, 42f / 255);
				_imgFinish.SetNativeSize ();
				_receiveAward.Text = "";
			}
			Debug.Log ("OnClickItem"); 
		}
	}

	private void RefreshUI()
	{
		if (_data != null) {
			_lbName.Key = _data.title;
			// VipLevel and RolePower descriptions are shown as they are. Other types substitute
			// param1 into the text's {0} placeholder, so param1 10 puts 10 there.
			if (_data.type == (int)EAchieveType.VipLevel || _data.type ==(int)EAchieveType.RolePower) {
				_lbRemark.Text = Localization.Instance.GetText (_data.desc);
			} else {
				_lbRemark.Text = string.Format(Localization.Instance.GetText(_data.desc), _data.param1);

			}
			_imgIcon.overrideSprite = ResUtil.GetAchievementIcon(_data.icon);

			Debug.Log (_state);
			if (_state == 2) {
				_lbName.OriginalText.color = _finishColor1;
				_lbRemark.OriginalText.color = _finishColor2;
				_lbReward.OriginalText.color = _finishColor3;
				// Both branches make the reward background fully transparent; only the three text
				// colours differ by state.
				_imgRewardBg.color = new Color(1,1,1,0);
			} else {
				_lbName.OriginalText.color = _normalColor1;
				_lbRemark.OriginalText.color = _normalColor2;
				_lbReward.OriginalText.color = _normalColor3;
				_imgRewardBg.color = new Color(1,1,1,0);
			}
			if (_state == 2) {
				_imgBg.overrideSprite = _finishBg;
				_imgIconBg.overrideSprite = _finishIconBg;
				_objProgress.SetActive(false);
				_imgFinish.gameObject.SetActive(true);
			} else {
				//进行中
				_imgBg.overrideSprite = _normalBg;
				_imgIconBg.overrideSprite = _normalIconBg;
				_objProgress.SetActive(true);
				_imgFinish.gameObject.SetActive(false);

				// Progress is measured against param1. Progress 3 with param1 10 reads "3 / 10"
				// with the 3 in green, and the bar is set to 0.3.
				_lbProgress.Text = string.Format("<color=#68CC12FF>{0}</color> / {1}", _progressValue, _data.param1);
				_progressBar.SetProgress((float)_progressValue/_data.param1);

			}
		}
	}
}
