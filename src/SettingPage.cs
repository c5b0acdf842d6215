/*
 * Runs the settings popup, which covers aim sensitivity, music and sound, language choice, login
 * state and cloud save prompts. The sensitivity slider is kept in step with
 * GlobalMiscData.Sensitivity and the PlayerPrefs key "_sensitivit.value". Music and sound states
 * are stored through LocalDataManager and applied to UIAudioManager. OnEnable subscribes to
 * player-module, login and language-change notifications, and OnDisable removes those
 * subscriptions. Start turns IsValueChange off while RefreshUI copies the saved states into the
 * controls, so the music and sound handlers ignore those writes.
 */
using System.Collections.Generic;
using Ixvovik;
using SDK;
using UnityEngine;
using UnityEngine.UI;


public class SettingPage : PopPageBase
{
    public Label _lbServer = null;
    public OptionWidget _opSp = null;
    public OptionWidget _opMusic = null;
    public Slider _sensitivit;
    public Button _btnConnectFB = null;
    public Label _fbBtnText = null;
    public Label _lbFBTitle = null;
    public Label _lbFBTitleInvalid = null;
    public Image _imgNation = null;
    public Text sensitivittext;
    public Toggle UI_Music;
    public Toggle UI_YinXiao;
    /// <summary>
    /// Only ChangeYinXiao and OnClickMusic read this flag. Start sets it to false while saved
    /// states are written into the toggles, so those handlers return early and do not flip the
    /// stored settings.
    /// </summary>
    bool IsValueChange = false;
    public GameObject _LangugeObj;
    public List<GameObject> _yuyan;
    public Sprite[] _btnicon;
    public Color[] _btncolor;
    public Image[] _btn;
    public GameObject DownObj;
    public Button LoginBtn;
    public Material material;
    public Color _color;//默认的颜色
    public Color _CurColor;


    static bool IsFirst = true;

    /// <summary>
    /// Static, and assigned only by its initializer, so Start always seeds UI_YinXiao with true.
    /// RefreshSound then replaces that value with the saved sound state.
    /// </summary>
    static bool IsUIYinXiao = true;


    void Awake()
    {
        OnAwake();
    }


    /// <summary>
    /// The body is empty and does not call base.OnDestroy.
    /// </summary>
    protected override void OnDestroy()
    {
    }

    /// <summary>
    /// Each enable adds one runtime slider listener, and OnDisable clears all runtime listeners, so
    /// listeners do not pile up when the page is shown again.
    /// </summary>
    void OnEnable()
    {
        EventDispatcher.RegEvent(DataEventDef.Data_PlayerModuleStatus_Change, OnStateDataChanged);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Setting_Login, RefreshLoginEvent);
        Localization.Instance.ChangeLanguageCallBack += RefreshUI;

        _sensitivit.onValueChanged.AddListener((f) =>
        {
            OnSensitivitChange();
        });
    }

    void OnDisable()
    {
        EventDispatcher.UnRegEvent(DataEventDef.Data_PlayerModuleStatus_Change, OnStateDataChanged);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Setting_Login, RefreshLoginEvent);
        Localization.Instance.ChangeLanguageCallBack -= RefreshUI;

        _sensitivit.onValueChanged.RemoveAllListeners();
    }

    object[] OnStateDataChanged(bool hasCallback, object[] options)
    {
        // options[0] must be a boxed int, or the cast throws. Only status type 5 matters here, and
        // it is the same module id that RefreshEp reads.
        int type = (int)options[0];

        if (type == 5)
        {
            RefreshEp();
        }

        return null;
    }

    /// <summary>
    /// Rebuilds the login area whenever a UI_Setting_Login event arrives. It returns null because
    /// it sends no reply.
    /// </summary>
    object[] RefreshLoginEvent(bool hasCallback, object[] options)
    {
        RefreshLogin();

        return null;
    }

    void Start()
    {
        IsValueChange = false;
        UI_YinXiao.isOn = IsUIYinXiao;
        RefreshUI();
        IsValueChange = true;
    }
    /// <summary>
    /// This flips the stored sound state rather than copying the toggle: a stored 1 becomes 0, and
    /// any other value becomes 1. UIAudioManager is then enabled or disabled from the toggle's
    /// isOn.
    /// </summary>
    public void ChangeYinXiao()
    {
        if (!IsValueChange)
        {
            return;
        }
        int oldState = LocalDataManager.Instance.GetSettingSoundState();
        LocalDataManager.Instance.SaveSettingSound(oldState == 1 ? 0 : 1);
        UIAudioManager.Instance.BeEnabled = UI_YinXiao.isOn;
    }

    protected override void OnEnter()
    {
        base.OnEnter();
    }

    protected override void OnExit()
    {
        base.OnExit();
    }

    public void OnClickLogout()
    {


    }
    public void OnSensitivitChange()
    {
        GlobalMiscData.Instance.Sensitivity = _sensitivit.value;
        PlayerPrefs.SetFloat("_sensitivit.value", _sensitivit.value);
        // Shows the slider position as a whole percent of its range. With min 0, max 0.03 and
        // value 0.02, the ratio is 0.6667, which floors to 66 and displays as "66%". If min equals
        // max, the division is not a number.
        float valuefloat = (_sensitivit.value - _sensitivit.minValue) / (_sensitivit.maxValue - _sensitivit.minValue);
        valuefloat = Mathf.Floor(valuefloat * 100);
        sensitivittext.text = valuefloat.ToString() + "%";
    }
    /// <summary>
    /// Steps the value up by 0.0003 and caps it at 0.03, which is 100 steps from 0. Assigning
    /// Slider.value raises onValueChanged, so the OnEnable listener refreshes the percent label.
    /// </summary>
    public void AddValue() {
        _sensitivit.value += 0.0003f;
        if (_sensitivit.value > 0.03)
        {
            _sensitivit.value = 0.03f;
        }
        GlobalMiscData.Instance.Sensitivity = _sensitivit.value;
        PlayerPrefs.SetFloat("_sensitivit.value", _sensitivit.value);
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click);
        
    }
    /// <summary>
    /// Steps the value down by 0.0003 and floors it at 0. As with AddValue, the label is updated
    /// through the slider's value-changed listener.
    /// </summary>
    public void DeleValue() {
        _sensitivit.value -= 0.0003f;
        if (_sensitivit.value < 0)
        {
            _sensitivit.value = 0;
        }
        GlobalMiscData.Instance.Sensitivity = _sensitivit.value;   
        PlayerPrefs.SetFloat("_sensitivit.value", _sensitivit.value);
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click);
    }
    public void OnClickSwitchServer()
    {
        PageManager.Instance.GoPage("EnterPage", true);
    }

    public void OnClickMusic()
    {
        if (!IsValueChange)
        {
            return;
        }
        // The stored state flips first, and the old value then decides whether music stops or
        // starts. RefreshMusic at the end syncs _opMusic and UI_Music to the new state.
        int oldState = LocalDataManager.Instance.GetSettingMusicState();
        LocalDataManager.Instance.SaveSettingMusic(oldState == 1 ? 0 : 1);

        if (oldState == 1)  //old music state is on
        {
            UIAudioManager.Instance.StopBgMusic();

            // Level music is stopped only when a PVELevelManager instance exists.
            if (PVELevelManager.Instance != null)
            {
                PVELevelManager.Instance.StopBgMusic();
            }
        }
        else
        {
            // The parent's name tells which screen hosts the page. Under MainUIRoot the game
            // background track plays; under any other parent, PVELevelManager's failed-level music
            // plays.
            if (transform.parent.name == "MainUIRoot")
            {
                UIAudioManager.Instance.PlayBgMusic(UIAudioDefs.Bg_Game);
            }
            else
            {
                PVELevelManager.Instance.PlayFailedMusic();
            }
        }

        RefreshMusic();
    }


    public void OnClickMovie()
    {
        // Plays gameStart.mp4 full screen over a black background. Any input cancels it, and the
        // video is scaled to fill while keeping its aspect.
        Handheld.PlayFullScreenMovie("gameStart.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
    }

    public void OnClickAbout()
    {
        PageManager.Instance.GoPage("AboutPage");
    }

    public void OnClickClose()
    {

        // When the page sits inside the pause page it is only deactivated, so it can be shown
        // again there. In every other case the base Close runs.
        if (transform.parent.name == "PausePage(Clone)")
        {
            gameObject.SetActive(false);
            return;
        }
        Close();
    }

    /// <summary>
    /// Runs once from Start and again whenever the language changes, through
    /// ChangeLanguageCallBack.
    /// </summary>
    void RefreshUI()
    {
        _lbServer.Text = string.Empty;

        IsFirst = false;
        // PlayerPrefs.GetFloat returns 0 for a missing key, so 0 counts as unset and is replaced
        // by 0.02. A sensitivity of exactly 0 saved by DeleValue therefore comes back as 0.02 the
        // next time this runs.
        if (PlayerPrefs.GetFloat("_sensitivit.value") != 0)
        {
            _sensitivit.value = PlayerPrefs.GetFloat("_sensitivit.value");
        }
        else
        {
            _sensitivit.value = 0.02f;
        }
        
        GlobalMiscData.Instance.Sensitivity = _sensitivit.value;
        float valuefloat = (_sensitivit.value - _sensitivit.minValue) / (_sensitivit.maxValue - _sensitivit.minValue);
         valuefloat = Mathf.Floor(valuefloat * 100);
         sensitivittext.text =  valuefloat.ToString()+"%";

        Dictionary<string, string> language_txt;
        language_txt = Localization.Instance.GetLanguagesInfo(Localization.Instance.CurLanguage);
        if (language_txt != null)
        {
        }

        RefreshEp();
        RefreshMusic();
        RefreshSound();
        RefreshLogin();
        // Highlights the current language entry by its index, so Language_int must be a valid
        // index into _yuyan. Other entries are not reset here; ChangeLanguge does that.
        if (_yuyan.Count > 0)
        {
            _yuyan[Localization.Instance.Language_int].transform.GetChild(0).GetComponent<Text>().color = _CurColor;
            _yuyan[Localization.Instance.Language_int].transform.GetChild(1).gameObject.SetActive(true);
        }
    }


    void RefreshEp()
    {
        // With no status record for module 5 the option shows as on. When a record exists, only
        // int1 == 1 counts as on.
        bool onState = true;
        PlayerModuleStatus status = UserRoleManager.Instance.GetPlayerModuleStatus(5);

        if (status != null)
        {
            onState = status.int1 == 1 ? true : false;
        }


        _opSp.SetState(onState);
    }

    void RefreshMusic()
    {
        //音乐
        int musicState = LocalDataManager.Instance.GetSettingMusicState();
        // A stored value of 1 means on, and any other value means off.
        _opMusic.SetState(musicState == 1 ? true : false);
        if (musicState == 1) //music open
        {
            UI_Music.isOn = true;
        }
        else //  music closed
        {
            UI_Music.isOn = false;
        }
    }

    /// <summary>
    /// This also sets UIAudioManager.BeEnabled, so every refresh enforces the saved sound setting,
    /// not just the toggle.
    /// </summary>
    void RefreshSound()
    {
        //音效   
        int SoundState = LocalDataManager.Instance.GetSettingSoundState();
        if (SoundState == 1)
        {
            UI_YinXiao.isOn = true;
            UIAudioManager.Instance.BeEnabled = true;
        }
        else
        {
            UI_YinXiao.isOn = false;
            UIAudioManager.Instance.BeEnabled = false;
        }


    }

 public   GameObject SginBtn;

    /// <summary>
    /// Shows one of three states. When offline, the sign button is shown and the login button is
    /// disabled and given the material field. When online and logged in, DownObj and the level text
    /// are shown. When online and not logged in, the login button is enabled with its material
    /// cleared.
    /// </summary>
    void RefreshLogin()
    {

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            DownObj.SetActive(false);
            SginBtn.SetActive(true);
            LoginBtn.enabled = false;
            LoginBtn.GetComponent<Image>().material = material;
        }
        else
        {

            if (SniperSDKMgr.GetInstance().IsLogin)
            {
                DownObj.SetActive(true);
                SginBtn.SetActive(false);
                // The level text reads userRoleInfo.srvData.lv, so that data must be loaded once
                // the SDK reports a login.
                SginText.text = "Lv."+UserRoleManager.Instance.userRoleInfo.srvData.lv;
            }
            else
            {
                LoginBtn.enabled = true;
                LoginBtn.GetComponent<Image>().material = null;
                DownObj.SetActive(false);
                SginBtn.SetActive(true);
            }
        }

    }
    public void OpenLangurege()
    {
        // Every language button is reset to icon and color index 0, and then _btn[2] is marked
        // with index 1. This needs at least three buttons and two entries each in _btnicon and
        // _btncolor.
        for (int i = 0; i < _btn.Length; i++)
        {
            _btn[i].sprite = _btnicon[0];
            _btn[i].color = _btncolor[0];
        }
        _btn[2].color = _btncolor[1];
        _btn[2].sprite = _btnicon[1];
       
            _LangugeObj.SetActive(true);
      
    }


    /// <summary>
    /// Resets every button to the unselected icon and color, then hides the language panel.
    /// </summary>
    public void TextClose() {
        for (int i = 0; i < _btn.Length; i++)
        {
            _btn[i].sprite = _btnicon[0];
            _btn[i].color = _btncolor[0];
        }
        _LangugeObj.SetActive(false);
    }

    public void ChangeLanguge(int i)
    {
        // All highlights are cleared first, so exactly one entry ends up marked.
        for (int a = 0; a < _yuyan.Count; a++) {
            _yuyan[a].transform.GetChild(0).GetComponent<Text>().color = _color;
            _yuyan[a].transform.GetChild(1).gameObject.SetActive(false);
        }

        _yuyan[i].transform.GetChild(0).GetComponent<Text>().color = _CurColor;
        _yuyan[i].transform.GetChild(1).gameObject.SetActive(true);
        Localization.Instance.Language_int = i;
        string LangStr = string.Empty;
        // The index is saved and stored in Language_int before the switch. An index within _yuyan
        // but above 8 is therefore kept without any ChangeLanguage call.
        PlayerPrefs.SetInt("ChangeLanguage", i);
        switch (i)
        {
            case 0:
                LangStr = "content_en";
                Localization.Instance.ChangeLanguage(LangStr);        
                break;
            case 1:
                LangStr = "content_ch_s";
                Localization.Instance.ChangeLanguage(LangStr);
                break;
            case 2:
                LangStr = "content_ch_t";
                Localization.Instance.ChangeLanguage(LangStr);
                break;
            case 3:
                LangStr = "content_fr";
                Localization.Instance.ChangeLanguage(LangStr);
                break;
            case 4:
                LangStr = "content_de";
                Localization.Instance.ChangeLanguage(LangStr);
                break;
            case 5:
                LangStr = "content_jp";
                Localization.Instance.ChangeLanguage(LangStr);
                break;
            case 6:
                LangStr = "content_es";
                Localization.Instance.ChangeLanguage(LangStr);
                break;
            case 7:
                LangStr = "content_pt";
                Localization.Instance.ChangeLanguage(LangStr);
                break;
            case 8:
                LangStr = "content_be";
                Localization.Instance.ChangeLanguage(LangStr);
                break;
            default:
                break;
        }
    }
    public void GotoEmail()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OpenEmail();

    }
    public void RecommendGame() {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OpenAPPMarket();
    }
    public GameObject yinsi;
    public void PopYinsi() {
        yinsi.SetActive(true);
    }
    public void CloseYinsi() {
        yinsi.SetActive(false);
    }

    public Text SginText;

    public void Login() {
        CloudSaveService.Instance.Login();

    }

    /// <summary>
    /// Asks for confirmation first. Confirming starts the cloud load and calls HideWaitViewDelay
    /// with 30 seconds; cancelling does nothing.
    /// </summary>
    void LoadData() {
        HudManager.Instance.PopTwoBtnCustom(
         () =>
         {
             CloudSaveService.Instance.LoadDate();
             HudManager.Instance.HideWaitViewDelay(30.0f);
         }, 
         () => {},
         "warn001", "set020", "energy4", "Equip014");

    }

    /// <summary>
    /// With auto save off, the user picks load (first callback) or save (second callback). With
    /// auto save on, it goes straight to the load prompt. Each path still asks for its own
    /// confirmation.
    /// </summary>
    public void SyncData()
    {
        if (!CloudSaveService.Instance._IsAutoSave)
        {
            HudManager.Instance.PopTwoBtnCustom(
            () =>
            {
                LoadData();
            },
             () =>
             {
                 SaveData();
             }, "warn001", "set019", "set021", "set018");

        }
        else
        {
            LoadData();
        }
    }

    /// <summary>
    /// Asks for confirmation first. Confirming calls ManualSaveDate and then HideWaitViewDelay with
    /// 30 seconds; cancelling does nothing.
    /// </summary>
    void SaveData() {
        HudManager.Instance.PopTwoBtnCustom(
               () =>
               {
                   CloudSaveService.Instance.ManualSaveDate();
                   HudManager.Instance.HideWaitViewDelay(30.0f);

               }, () => {

               }, "warn001", "set022", "energy4", "Equip014");
    }
}
