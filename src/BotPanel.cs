/*
 * Drives a floating status panel for a bot. Setters fill in its name, level, colour, icon, HP bar
 * and marks. ShowPanel reveals the panel and icon, then schedules HideAll one second later through
 * Invoke. HideAll and HidePanel do nothing while ishide is false, and HidePanel can also disable
 * and destroy the whole object. hasIcon is set only when SetIcon loads a sprite, and it decides
 * whether the icon moves between its shown (left edge) and hidden (centre) anchors. On a survival
 * mode page, Update turns the panel to face the way the main camera faces every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotPanel : MonoBehaviour {
	public Text botName;
	public Text level;
	public Image icon;
	public Ixvovik.ProgressBar hpProgress;
	public RectTransform rectTransform;

	public GameObject bg;
	public GameObject panel;
	public GameObject ShootHead;
	bool hasIcon;

	public GameObject[] TypeIcon;
	public GameObject[] typemark;

	public Image progresscolor;

	public Text shootui;

	public GameObject MARKKK;
	public GameObject warning;
	public bool IsSurvivModePage;
	public GameObject UIBTN; // UI编辑 按钮切换按钮  1：关卡              2：赏金
	public int BtnType;//1 关卡  2.赏金

	private static UnityEngine.Events.UnityAction anm;
	private static UnityEngine.Events.UnityAction ann;

	public bool ishide = true;
		
	public void ShowShootUi(int a){
	}
	
	public void ModePageBtn()
	{
        // BtnType 1 labels the toggle button with the bounty-mode text and any other value gets
        // the level-mode text; each call adds one more listener to onClick.
        if (BtnType == 1)
        {
            UIBTN.GetComponent<Button>().onClick.AddListener(delegate() {
            });
            UIBTN.transform.GetChild(0).GetComponent<Text>().text = "赏金模式";
        }
        else
        {
            UIBTN.GetComponent<Button>().onClick.AddListener(delegate() {
            });
            UIBTN.transform.GetChild(0).GetComponent<Text>().text = "关卡模式";
        }
	}
	public void deleteMode(){
		Destroy (this.gameObject);
	}
	void Update(){
		if(IsSurvivModePage)
			transform.rotation = Camera.main.transform.rotation;
	}
	
	public void SetName(string _name) {
		botName.text = _name;
	}

	public void ShowWarning() {
		warning.gameObject.SetActive(true);
		// Invoke finds EndWarning by its string name, so renaming that method silently stops the
		// two-second hide.
		Invoke("EndWarning", 2);
	}

	void EndWarning() {
		warning.gameObject.SetActive(false);
	}
	
	public void SetLevel(string _lv) {
		level.text = _lv;
	}

	public virtual void SetBossProperty(int BossStrikeTypeID) {
    }

	public void SetTypeIcon(string _Icon) {
	}

	public void SetProgressBar(int id) {
	}

	public void SetMark(int id) {
		// id is 1-based: 0 means no mark and id n activates typemark[n-1], so id 2 turns on the
		// second entry; ids past the array length throw.
		if (id == 0) {
			return;
		}
		typemark[id - 1].gameObject.SetActive(true);
	}
	
	public void SetIcon(string iconPath) {
        // The path is relative to a Resources folder, so "boss01" loads Textures/Common/boss01; if
        // nothing loads, the icon is untouched and hasIcon keeps its previous value.
        Sprite sprite = Resources.Load<Sprite>(string.Format("Textures/Common/{0}", iconPath));
        if (sprite != null) {
            hasIcon = true;
            icon.sprite = sprite;
            icon.gameObject.SetActive(true);
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, rectTransform.sizeDelta.y);
        }
	}

	public void SetColor(string _color) {
		// A null or empty colour string leaves both text colours unchanged; otherwise the parsed
		// colour goes to the name and the level alike.
		if(_color == null || _color == string.Empty) {
			return;
		}
		Color color = Util.Parse(_color);
		botName.color = color;
        level.color = color;
	}
	
	public void SetProgress(float percent) {
		
		hpProgress.SetProgress(percent);

	}

	public virtual void HideAll() {
		// While ishide is false the panel stays visible, including when the delayed HideAll from
		// ShowPanel fires.
		if (!ishide) {
						return;
				}
		bg.SetActive(false);
		panel.SetActive(false);
		hpProgress.gameObject.SetActive(false);
		// The icon is recentred only when a sprite was loaded, undoing the left-edge placement
		// ShowPanel gives it.
		if (hasIcon) {
			icon.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
			icon.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
			icon.rectTransform.anchoredPosition = new Vector2(0, -10);
		}
		icon.gameObject.SetActive(false);
	}

	//隐藏伤害显示UI
		public virtual void HidePanel(bool hideAll=false) {
		if (!ishide) {
						return;
				}
		bg.SetActive(false);
		panel.SetActive(false);
		hpProgress.gameObject.SetActive(false);
				
				if (hasIcon) {
						icon.rectTransform.anchorMin = new Vector2 (0.5f, 0.5f);
						icon.rectTransform.anchorMax = new Vector2 (0.5f, 0.5f);
						icon.rectTransform.anchoredPosition = new Vector2 (0, -10);
				}
				// With hideAll the mark, icon and object are deactivated first, and Destroy then
				// removes the object at the end of the frame.
				if (hideAll) {
						MARKKK.gameObject.SetActive (false);
						icon.gameObject.SetActive (false);
						gameObject.SetActive (false);
						Destroy (gameObject);
				}
	}

	public void ShowPanel() {
		// Within this class bg is only ever deactivated, so this early return depends on how bg
		// was set up outside it.
		if (bg.activeSelf){
						return;
				}

		panel.SetActive(true);
		hpProgress.gameObject.SetActive(true);

		if (hasIcon) {
			icon.rectTransform.anchorMin = new Vector2(0, 0.5f);
			icon.rectTransform.anchorMax = new Vector2(0, 0.5f);
			icon.rectTransform.anchoredPosition = new Vector2(-10, 0);
			icon.gameObject.SetActive(true);
		}

		// Every call queues its own HideAll one second later, so repeated calls queue several
		// hides, each checking ishide when it runs.
		Invoke("HideAll", 1);
	}

	public void ShowShootHead() {
		if(ShootHead != null) {
			ShootHead.SetActive(true);
		}
	}

	public virtual void HpText(float Hp) {
	}
}
