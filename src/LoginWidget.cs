/*
 * Collects a user name and password and passes them on as a login or register request. Start
 * refills both fields from PlayerPrefs. Each button rejects blank input, stores the values, sends
 * UI_EP_VallalorLogin with mode 0 for login or 1 for register, and goes back a page.
 * SendLogingToServer posts its parameters over HTTP with one success and two failure callbacks,
 * and DebugLogin feeds a fixed response straight into the success path.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;
using System.Collections.Generic;
using LitJson;

public class LoginWidget : MonoBehaviour 
{
    [SerializeField]
    InputField _nameInput;
    [SerializeField]
    InputField _pswInput;

    bool _bLoginFacebook;

    string loginUrl = "/user/login";
    string registUrl = "/user/register";

    void Start()
    {
        string name = PlayerPrefs.GetString("UserName");
        string psw = PlayerPrefs.GetString("UserPsw");

        _nameInput.text = name;
        _pswInput.text = psw;
    }

    public void LoginBtnClicked()
    {
        // Stops without saving or sending when either field is blank after trimming.
        if (IsInputNullOrEmpty())
        {
            return;
        }
        PlayerPrefs.SetString("UserName", _nameInput.text);
        PlayerPrefs.SetString("UserPsw", _pswInput.text);

        // The first argument tells the listener which action to take: 0 here, 1 in
        // RegistBtnClicked.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_EP_VallalorLogin,0,_nameInput.text,_pswInput.text);

        PageManager.Instance.Back();
    }

    public void RegistBtnClicked()
    {
        if (IsInputNullOrEmpty())
        {
            return;
        }
        PlayerPrefs.SetString("UserName", _nameInput.text);
        PlayerPrefs.SetString("UserPsw", _pswInput.text);

        EventDispatcher.SendEvent(UIEventKeyDef.UI_EP_VallalorLogin,1,_nameInput.text,_pswInput.text);

        PageManager.Instance.Back();
    }

    /// <summary>
    /// login or regist
    /// </summary>
    void SendLogingToServer(Dictionary<string, string> param)
    {
        // Both failure callbacks go to OnLoginFail, which hides the wait view and goes back; the
        // wait view is shown after Send returns.
        HttpManager.Instance.Send(loginUrl, "post", param, (data) =>
        {
            Debug.Log("Login Res Data: " + data.ToJson());
            OnLoginSucc (data);
        },
        (ec) =>
        {
			// This message carries ec, with an empty em.
			OnLoginFail(string.Format("Login Error: ec = {0} em = {1}", ec.ToString(), string.Empty));
        },
        (errorCode) =>
        {

			OnLoginFail(string.Format("Login Error: ErrCode = {0}", errorCode));
        });

        HudManager.Instance.PopWaitView(null);
    }

    /// <summary>
    /// Broadcasts the player data to listeners, then goes back a page.
    /// </summary>
    void OnLoginSucc(JsonData data)
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_EP_NormalLoginSucc,data);
        PageManager.Instance.Back();
    }

    void OnLoginFail(string msg)
    {
        //显示登录失败        
        HudManager.Instance.HideWaitView();
        PageManager.Instance.Back();
    }

    /// <summary>
    /// 是否输入为空
    /// </summary>
    bool IsInputNullOrEmpty()
    {
        // Trim makes whitespace-only input count as blank; example: two spaces become an empty
        // string.
        if (_nameInput.text.Trim() == string.Empty || _pswInput.text.Trim() == string.Empty)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 临时登录，便于调试
    /// </summary>
    public void DebugLogin()
    {
        // Fixed response whose data node holds player, weapons, lansqs, fragments, materials,
        // consumables and stages.
        string data = "{\"ec\":0,\"em\":\"\",\"data\":{\"player\":{\"id\":2,\"name\":\"cs\",\"icon\":\"\",\"lv\":1,\"exp\":0,\"ep\":98,\"gold\":1000,\"diamond\":200,\"vip\":0,\"primary\":4,\"secondary\":5,\"equips\":[1,1,1,1,1],\"slots\":[0,0,0,0]},\"weapons\":[{\"id\":4,\"weapon_id\":101001,\"lv\":10,\"exp\":0,\"widgets\":[1,1,1,1,1,1],\"expire\":0,\"locked\":0,\"star\":1,\"create_time\":0,\"rev_id\":1011},{\"id\":5,\"weapon_id\":101002,\"lv\":10,\"exp\":0,\"widgets\":[1,1,1,1,1,1],\"expire\":0,\"locked\":0,\"star\":1,\"create_time\":0,\"rev_id\":1011},{\"id\":6,\"weapon_id\":101003,\"lv\":10,\"exp\":0,\"widgets\":[1,1,1,1,1,1],\"expire\":0,\"locked\":0,\"star\":1,\"create_time\":0,\"rev_id\":1011}],\"lansqs\":[{\"id\":2,\"lansq_id\":201001,\"lv\":1,\"exp\":0,\"primary\":6,\"equips\":[1,1,1,1,1],\"star\":1}],\"fragments\":{\"4011\":5,\"4012\":5,\"4013\":5,\"4014\":5,\"4015\":5},\"materials\":{\"5011\":30,\"5012\":30,\"5013\":30,\"5014\":30,\"5015\":30,\"5021\":30,\"5022\":30,\"5023\":30,\"5024\":30,\"5025\":30,\"5031\":30,\"5032\":30,\"5033\":30,\"5034\":30,\"5035\":30,\"5041\":30,\"5042\":30,\"5043\":30,\"5044\":30,\"5045\":30,\"5051\":30,\"5052\":30,\"5053\":30,\"5054\":30,\"5055\":30},\"consumables\":{\"3011\":30,\"3021\":30,\"3031\":30,\"3041\":30,\"3051\":30,\"3061\":30,\"3071\":30,\"3081\":30,\"3091\":30},\"stages\":[]}}";

        JsonData playerData = JsonMapper.ToObject(data);

        // Passes only the data node, then goes to GameMainPage after OnLoginSucc has already gone
        // back a page.
        OnLoginSucc(playerData["data"]);
        PageManager.Instance.GoPage("GameMainPage");
    }

    public void ReturnBtnClicked()
    {
        PageManager.Instance.Back();
    }



}
