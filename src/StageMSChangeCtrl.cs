/*
 * Controls one chapter page of the carousel. Enter uses the unlocked-chapter state to decide
 * whether the page shows its stage buttons or a lock panel. RefashUI shows a one-time tutorial and
 * starts or follows a hot-update download of the chapter's section when this page is the newest
 * unlocked chapter. Download callbacks store the latest progress text and the count of finished
 * files, and Update turns them into the slider value. While enabled, the page answers three
 * dispatcher events that reset button clicks, refresh the UI and toggle button interactivity.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson;
using Ixvovik;

public class StageMSChangeCtrl : MonoBehaviour {

    public StageAniCtrl Sac;
    public MSClicked[] msc;
    public GameObject UnLock;
    public Image StageBg;

    public int chaper;
    public List<Sprite> sp = new List<Sprite>();
    public List<Sprite> Unlocksp = new List<Sprite>();
    public LevelInfoWidget info;
    public GameObject jiaoxue;
    public Text ChpterLock;

	public Button DownBtn;
	public GameObject DownLoding ;

	public Slider _Slider;
	public Text Number;
	public Image Unlockimage;

	public Image[] bg;

	private float downloadedCount;
	//当前分片加载进度
	private int curProgress;
	//当前分片的下载进度情况
	private string progressData;
	//当前分片的大小
	private float sectionSize;
	//当前分片是否已经下载完成
	private bool IsComplete;

	public GameObject DaliyTaskObj;

	public GameObject _libao;
	private bool IsShowNewChaper = false;

	void Awake ()
    {
		if (_Slider != null) {
			_Slider.value = 0;
		}
		if (Number != null) {
			Number.text = "0";
		}
    }

	void OnEnable () {
		// Registered here and removed in OnDisable, so disabled pages ignore these events.
		EventDispatcher.RegEvent("StageMSChangeCtrl_Clicked", Clicked);
		EventDispatcher.RegEvent("StageMSChangeCtrl_RefashUI", _RefashUI);
		EventDispatcher.RegEvent("StageMSChangeCtrl_RefashRaycast", RefashRaycast);
	}

    public void Enter()
    {

		if (_Slider != null) {
			// Shows the loaded size from the slider fraction; a value of 0.5 with a section size
			// of 40 displays "20.00 /40 MB", since {0:F} usually gives two decimals.
			_Slider.onValueChanged.AddListener ((float a)=> {
				float loadedSize = _Slider.value * HotUpdate.DownLoadManager.Instance.sectionSize;
				string m = string.Format ("{0:F}", loadedSize);
				Number.text = m + " /" + HotUpdate.DownLoadManager.Instance.sectionSize + " MB";
			});


		}

		// Chapters beyond the newest unlocked one show the lock panel and hide all stage buttons
		// and the daily task.
		if (chaper > StageManager.Instance.GetNewestChapterUnLocked())
        {
            UnLock.SetActive(true);
            StageBg.gameObject.SetActive(false);

            for (int i = 0; i < msc.Length; i++)
            {
                msc[i].gameObject.SetActive(false);

            }
            DaliyTaskObj.SetActive(false);
        }
        else 
        {
		

            UnLock.SetActive(false);
            StageBg.gameObject.SetActive(true);
            for (int i = 0; i < msc.Length; i++)
            {
                // Button index 3 keeps whatever active state it already had.
                if (i == 3)
                {
                    continue;
                }
                msc[i].gameObject.SetActive(true);

            }

            // The daily task entry appears only once the stage whose ID is read from the static
            // value table has been won.
            int dailyMode = (int) StaticValueManager.Instance.GetStaticValue(StaticType.DaliTaskMode);
            if (StageManager.Instance.IsStageLevelWin(dailyMode))
                    DaliyTaskObj.SetActive(true);
              else
                    DaliyTaskObj.SetActive(false);
        }
		IsShowNewChaper = StageManager.Instance.CheckNewChapterUnLocked(2);
		// Offers the download button only on a locked chapter other than 1; the key is "Section_0"
		// plus the chapter, such as "Section_02", and a stored 0 or a missing entry counts as
		// first entry.
		if (IsShowNewChaper && chaper != 1 && this.gameObject.activeSelf && StageManager.Instance.GetNewestChapterUnLocked() < chaper) {
				bool isFirstEnter = false;

				int num = PlayerPrefs.GetInt("Section_0" + chaper, 0);
				if (num == 0){
					isFirstEnter = true;
				}
				if (isFirstEnter) {
					
					DownBtn.gameObject.SetActive (true);
					StageBg.gameObject.SetActive (true);
				}
				else
				{
					DownBtn.gameObject.SetActive(false);
					StageBg.gameObject.SetActive(false);
				}
		}

		// Chapters above 3 end up locked whatever was decided above, and the lock text depends on
		// whether stage 200205 has been won.
		if (chaper > 3)
        {
            UnLock.SetActive(true);
            StageBg.gameObject.SetActive(false);
			for (int i = 0; i < msc.Length; i++)
			{
				msc[i].gameObject.SetActive(false);

			}
			DownBtn.gameObject.SetActive(false);

			if (StageManager.Instance.IsStageLevelWin(200205))
			{


				ChpterLock.text = Localization.Instance.GetText("mp30");
			}
			else
			{
				ChpterLock.text = Localization.Instance.GetText("mp25");
			}


        }

        // RefashUI then handles the tutorial and the download panel for the newest unlocked
        // chapter.
        RefashUI();
    }

    public void SliderCtrl()
    {
    }

	void OnDisable () {
		EventDispatcher.UnRegEvent("StageMSChangeCtrl_Clicked", Clicked);
		EventDispatcher.UnRegEvent("StageMSChangeCtrl_RefashUI", _RefashUI);
		EventDispatcher.UnRegEvent("StageMSChangeCtrl_RefashRaycast", RefashRaycast);
	}

	private object[] RefashRaycast( bool hasCallback,params object[] options)
	{
		// options[0] must be an MSClicked; buttons are matched by GameObject name, so every button
		// sharing the clicked one's name becomes non-interactable and the rest interactable.
		MSClicked msc_ = (MSClicked)options [0];
		for (int i = 0; i < msc.Length; i++)
		{
			if ( msc_.gameObject.name == msc[i].gameObject.name ) {
				msc [i].transform.GetComponent<Button> ().interactable = false;
			} else {
				msc [i].transform.GetComponent<Button> ().interactable = true;
			}
		}

		return null;
	}

	void Start ()
	{
		for (int i = 0; i < bg.Length; i++) {
			// Every background image gets the sprite named "UI_xuanguanBG" plus the chapter, such
			// as "UI_xuanguanBG2"; Find returns null when no sprite matches.
			bg [i].sprite = sp.Find ((Sprite p) => {
				return p.name == ("UI_xuanguanBG" + chaper.ToString ());
			});
		}
		Unlockimage.sprite = Unlocksp.Find ((Sprite p) => {
			return p.name == ("UI_0001_" + chaper.ToString ());
		});
	}


	void Update()
	{
		if (progressData != null && HotUpdate.DownLoadManager.Instance.SectionTotalCount != 0 && (downloadedCount / HotUpdate.DownLoadManager.Instance.SectionTotalCount) <= 1) 
		{
			// The progress text is read up to its first '%' as a percentage; with 2 finished
			// files, "50%" and 5 files in total, the target is (2 + 0.5) / 5 = 0.5. float.Parse
			// throws if that part is not a number.
			float count = float.Parse( (progressData.Split ('%')) [0] ) / 100;
			float equilibrium = (curProgress + count) / HotUpdate.DownLoadManager.Instance.SectionTotalCount;
			// The slider only moves forward, so a lower reading never pulls it back.
			if (_Slider.value <= equilibrium)
			{
				_Slider.value = equilibrium;
			}
		}
	}
	private object[] Clicked(bool hasCallback, object[] param)
    {
        // Clears the clicked state of every stage button and redraws each one.
        for (int i = 0; i < msc.Length; i++)
        {
            msc[i].IsClicked = false;
            msc[i].RefashUI();
        }
        return null;
    }

	private object[] _RefashUI(bool hasCallback, object[] param)
	{
		RefashUI();
		return null;
	}

    public void RefashUI()
    {
		// The tutorial and download apply only when a new chapter is flagged, this page is active,
		// it is the newest unlocked chapter other than 1 and hot update is on; otherwise the
		// download panel is hidden.
		IsShowNewChaper = StageManager.Instance.CheckNewChapterUnLocked(2);
		///解开新手引导
		if (IsShowNewChaper && chaper != 1 && this.gameObject.activeSelf && StageManager.Instance.GetNewestChapterUnLocked() == chaper && CommonConstants.isHotUpdata) {
			if (jiaoxue != null && SurvivalModePage.IsFirstEnter)
			{
					jiaoxue.SetActive (true);
					Changedata ();
			}
			// Cleared even when jiaoxue is null, so later refreshes skip the tutorial until the
			// flag is set again.
			SurvivalModePage.IsFirstEnter = false;
			LoadHeatRenewal ();

		
		} else {
			DownLoding.SetActive (false);
		}
    }




    //刷新是否有狂欢数据
    public void Changedata()
    {
		// Reads the player's type 101 module record; with no record a new one is sent with Int_6
		// at 1, otherwise the stored values are sent back with Int_6 raised by one, so 3 becomes
		// 4. The result callback does nothing.
		T_PlayerMouduleStatus npcCurrentCountLog = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(Constant.tbl_player_module_status,new object[]{"player_id", UserRoleManager.Instance.userRoleInfo.srvData.id,"type",101});
		//第一次进入具体章节
		if (npcCurrentCountLog == null)
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
			dic.Add("type", "101");
			dic.Add("Int_1", "0");
			dic.Add("Int_2", "0");
			dic.Add("Int_3", "0");
			dic.Add("Int_4", "0");
			dic.Add("Int_5", "0");
			dic.Add("Int_6", "1");

			module_state.Instance.UpdateModule_State(dic, (_date) => { }, null, null);
		}
		else//曾经第一次进入过锁
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
			dic.Add("type", "101");
			dic.Add("Int_1", npcCurrentCountLog.Int1.ToString());
			dic.Add("Int_2", npcCurrentCountLog.Int2.ToString());
			dic.Add("Int_3", npcCurrentCountLog.Int3.ToString());
			dic.Add("Int_4", npcCurrentCountLog.Int4.ToString());
			dic.Add("Int_5", npcCurrentCountLog.Int5.ToString());
			dic.Add("Int_6", (npcCurrentCountLog.Int6 + 1).ToString());

			module_state.Instance.UpdateModule_State(dic, (_date) => { }, null, null);
		}
    }
	//关闭新手引导
	public void Close()
	{
		if (jiaoxue == null) {
			return;
		}

        jiaoxue.SetActive (false);
	}


	//检测热更新
	public void LoadHeatRenewal()
	{
		// A stored 1 under "Section" plus the chapter, such as "Section3", marks the section as
		// fully downloaded; OnAllComplete writes it.
		string str = "Section" + chaper;
		if (PlayerPrefs.GetInt (str) == 1) {
			DownLoding.SetActive (false);
		} else {
			DownLoding.SetActive (true);
			// When a section download is already running, this page fills only the callback slots
			// that are empty, leaving existing handlers in place, and starts no second download.
			if (HotUpdate.DownLoadManager.Instance.isDownloadingSection) {
				if (HotUpdate.DownLoadManager.Instance.downLoadingProgress == null) {
					HotUpdate.DownLoadManager.Instance.downLoadingProgress = OnProgress;
				}
				if (HotUpdate.DownLoadManager.Instance.oneFileDownloadComplete == null) {
					HotUpdate.DownLoadManager.Instance.oneFileDownloadComplete = OnComplete;
				}

				if (HotUpdate.DownLoadManager.Instance.allFilesDownloadComplete == null) {
					HotUpdate.DownLoadManager.Instance.allFilesDownloadComplete = OnAllComplete;
				}
				return;
			}

			HotUpdate.DownLoadManager.Instance.StartDownLoadSection ( chaper.ToString(), OnProgress, OnComplete,OnAllComplete);
		}
	}

	void OnAllComplete()
	{
		DownLoding.SetActive (false);
		// Storing the flag makes later LoadHeatRenewal calls hide the panel and skip the download.
		PlayerPrefs.SetInt ("Section" + chaper,1);
	}
	//下载一个分片完成
	void OnComplete( string obj)
	{
		// Counts finished files; Update adds this count to the current file's fraction.
		curProgress ++;
	}
	//每一帧的下载进度情况
	void OnProgress (string obj)
	{
		// Only stored here; Update parses it every frame.
		progressData = obj;
	
	}


	public void Clicklibao()
	{
		EventDispatcher.SendEvent ("PackagePopPage_OpenInfo");
	}


}
