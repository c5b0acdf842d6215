/*
 * Drives the reward stage panel. Init reads the play cap and player module status 2 to set a
 * cooldown and an unlock state. The "RewardModel_ClickReward" event sets the StageSelect and
 * restores the level id saved under the PlayerPrefs key "RewardModelLevel". If no id is saved, it
 * raises "RewardModel_RefreshRewardLevel" so one is picked at random and saved. RefreshUI then
 * fills the texts from stage and Level. EnterGameIng checks energy, may start the energy recovery
 * timer from network time, and enters battle in reward mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Ixvovik;
using LitJson;

public class RewardModel : WidgetBase
{
	/// <summary>
	/// Init sets this to Unlock until a required stage is won, otherwise Ready.
	/// </summary>
	public RewardState _rewardmode;


    public Text StageDesc;
    public Text StageText;
    public Text StageName;
    public Text Ep;
    StageSelect Select;



    StageLevel Level;
	private Stage stage;
    public GameObject LeftBtn;
    public GameObject RightBtn;

    public Text CurStage;

    public Text MaxStage;

    int _currentLevel;


    GameObject GreenCube;

    GameObject go;



    public StageAniCtrl Sac;

	PlayerModuleStatus ps;
    private int _playTimes;

    public float Timer;

    private int Interval;

    public MSClicked Msc;


	public Button StartBtn;

	bool IsGetNetTimeOver =false;

    public Text reawardtext;

    public Text ReawordPower;

    public Text CurPower;

    public void Init(params object[] options)
    {
        // The play cap that Init and StartIE compare with ps.int1.
        _playTimes = (int)StaticValueManager.Instance.GetStaticValue(StaticType.BountyModeEnergy);

		ps = UserRoleManager.Instance.GetPlayerModuleStatus(2);
		// Once ps.int1 reaches the cap the cooldown is 0. Otherwise it is the levelcd of
		// RewardLevel row ps.int1+1; for example, int1 = 2 reads row 3.
		if(ps.int1>= _playTimes)
		{
				Interval = 0;
		}
		else
		{
		   
		   Interval = (int)DAO<RewardLevel>.GetById(ps.int1+1).levelcd;
		}
		

        // The required stage level id comes from static value 23; winning level 200105 below
        // forces Ready regardless.
        if (!StageManager.Instance.IsStageLevelWin((int)DAO<StaticValue>.GetById(23).value))
        {
            _rewardmode = RewardState.Unlock;
        }
        else
        {
			_rewardmode= RewardState.Ready;
        }



		if(StageManager.Instance.IsStageLevelWin(200105))
		{
			_rewardmode = RewardState.Ready;
		}
    }



	/// <summary>
	/// Polls every frame. When IsGetNetTimeOver is set it marks the mode Over if the play cap is
	/// reached, then clears the flag so each signal is handled once.
	/// </summary>
	IEnumerator StartIE()
	{
		while(true)
		{
			if(IsGetNetTimeOver)
			{

				if(ps.int1 >= _playTimes)
				{

					_rewardmode = RewardState.Over;

				}


				IsGetNetTimeOver = false;
				StopCoroutine(StartIE());
			}

			yield return new WaitForEndOfFrame();
		}
	}



    public void RefreshModelUI()
    {

        switch (_rewardmode)
        {
            case RewardState.Unlock:

              

                break;
            case RewardState.Ready:

             
                break;
            case RewardState.Timer:

             
                break;
            case RewardState.Over:

                
                break;
            default:
                break;
        }

    }

    public void OnClickEnterGame()
    {

        switch (_rewardmode)
        {
            case RewardState.Unlock:

                break;
            case RewardState.Ready:

                break;
            case RewardState.Timer:

                break;
            case RewardState.Over:



                break;
            default:
                break;
        }

    }

    private bool RewardTimer()
    {

		System.DateTime dtStart = new System.DateTime(1970, 1, 1, 0, 0, 0);

		 // ps.int2 is treated as seconds since the Unix epoch and converted back to seconds; the
		 // mode is then set to Ready.
		 System.DateTime date = dtStart.AddSeconds(ps.int2);

		double d3 =  (int)(date - dtStart).TotalSeconds;


		_rewardmode = RewardState.Ready;
		return true;
    }

    private void Update()
    {
        // Space removes the saved level so the next ClickReward picks a new one.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            PlayerPrefs.DeleteKey("RewardModelLevel");
        }

        Timer -= Time.deltaTime;
    }




    public Image _Mask;
    public Image _Icon;
    public int ID;
    public bool IsNeedId = false;

    public Image JsBg;

    public Text _EpNum;

    public Image[] epicon;

    private List<StageLevel> _stageLevelList = new List<StageLevel>();

    private List<GameObject> obj = new List<GameObject>();

    private List<StageLevel> NoLuckStageLevel = new List<StageLevel>();

    void OnEnable()
    {

        _Icon.gameObject.SetActive(false);

        // Handlers live only while the panel is enabled; OnDisable removes the same pair.
        EventDispatcher.RegEvent("RewardModel_RefreshRewardLevel", RefreshRewardLevel);
        EventDispatcher.RegEvent("RewardModel_ClickReward", ClickReward);





    }

    void OnDisable()
    {
        if (GreenCube != null && go != null)
        {
            // Returns GreenCube under child 0 of go's child 1; both must be set.
            GreenCube.transform.SetParent(go.transform.GetChild(1).GetChild(0));
        }

        EventDispatcher.UnRegEvent("RewardModel_RefreshRewardLevel", RefreshRewardLevel);
        EventDispatcher.UnRegEvent("RewardModel_ClickReward", ClickReward);
    }
#region 显示设置
    public void SetGreen()
    {
        if (GreenCube == null)
        {
            return;
        }
    }





    public void RefreshUI()
    {
        // A chapter beyond the newest unlocked one shows placeholders and disables Start,
        // returning before stage or Level is read.
        if (Sac.chaper > StageManager.Instance.GetNewestChapterUnLocked())
        {
            StageDesc.text = "?????";
            StageText.text = "?????";

            StageName.text = "?????";
            CurStage.text = "?????";
            MaxStage.text = "?????";

			StartBtn.interactable = false;
            reawardtext.text = "????";

            JsBg.gameObject.SetActive(false);

            _EpNum.text = string.Empty;
            return;
        }



        // stage and Level must already be set by ClickReward or RefreshRewardLevel.
        StageText.text = Localization.Instance.GetText(stage.desc);
        StageName.text = Localization.Instance.GetText(stage.name);
        Ep.text = string.Format(Localization.Instance.GetText("mp14") + ":");
		StartBtn.interactable = true;
        // Recommended power comes from the last unlocked level of the newest chapter. The primary
        // weapon's power is shown red if below it, green otherwise, and 0 if there is no weapon.
        StageLevel stagelevel = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(StageManager.Instance.GetNewestChapterUnLocked());
        float power = stagelevel.fire;
        if (ReawordPower != null)
        {
            ReawordPower.text = power.ToString();
        }

        WeaponData wd = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        if (wd == null)
        {
            CurPower.text = 0.ToString();
        }
        else
        {
            CurPower.text = wd.power.Value.ToString();

            if (wd.power.Value < power)
            {
                CurPower.color = Color.red;
            }
            else
            {
                CurPower.color = Color.green;
            }

        }






        float gold = stagelevel.gold_base;
        // Reward = gold_base times clearing of RewardLevel ps.int1+1, truncated; for example, 150
        // × 1.5 shows 225.
        float cof = DAO<RewardLevel>.GetById(ps.int1+1).clearing;

        reawardtext.text = ((int)(gold * cof)).ToString();

        for (int i = 0; i < epicon.Length; i++)
        {

            // Lights the first Level.ep icons; ep 3 with five icons enables indexes 0–2.
            if (i < Level.ep)
            {
                epicon[i].enabled = true;
            }
            else
            {
                epicon[i].enabled = false;
            }
        }

        _EpNum.text =" "+ Level.ep;
		
		if(JsBg != null)
		{
			// The JsBg background shows only for stage numbers above 10.
			if(stage.no>10)
			{
				JsBg.gameObject.SetActive(true);
			}
			else
			{
				JsBg.gameObject.SetActive(false);
			}
			
			
			
		}

        
    }
#endregion

	//刷新宝物关内容
    public object[] RefreshRewardLevel(bool hasCallback, object[] options)
    {

		// Id of the previously chosen level, or 0 when none is saved.
		int level =	PlayerPrefs.GetInt("RewardModelLevel", 0);


		if(level !=0)
		{
			StageLevel sl = DAO<StageLevel>.GetById(level);
		}

		PlayerPrefs.DeleteKey("RewardModelLevel");

          NoLuckStageLevel = StageManager.Instance.GetAllNoLockStage();

          // Picks a random unlocked level and rerolls while it matches the saved one, stopping
          // after 3 tries, so a repeat is still possible.
          Level = NoLuckStageLevel[Random.Range(0, NoLuckStageLevel.Count- 1)];

		  int vv = 0;//防止无限循环

		  while(true)
		  {
				vv++;
				if(Level.id == level)
				{
            		Level = NoLuckStageLevel[Random.Range(0, NoLuckStageLevel.Count- 1)];
					if(vv == 3)
					{
						break;
					}
				}
				else
				{
					break;
				}
		  }
            


            Select.lIndex = Level.stage_no;
            Select.cIndex = Level.chapter_id;
        stage = StageManager.Instance.GetStageWithStageSelect(Select);
		

		// Saving the id lets later ClickReward calls restore this same level.
		PlayerPrefs.SetInt("RewardModelLevel", Level.id);

		return null;

    }

	public void RefreshDate()
    {
    }
    
    private object[] ClickReward(bool hasCallback, object[] options)
    {
        // Only a single-argument call replaces Select and _currentLevel.
        if (options.Length == 1)
        {
            Select = (StageSelect)options[0];

            _currentLevel = Select.lIndex;
        }

		int level = PlayerPrefs.GetInt("RewardModelLevel", 0);
		// With nothing saved, a level is chosen through the refresh event; otherwise the saved id
		// loads both StageLevel and Stage and overwrites Select's indexes.
		if(level == 0)
		{
			EventDispatcher.SendEvent("RewardModel_RefreshRewardLevel");
		}
		else
		{
		 	Level = DAO<StageLevel>.GetById(level);
			Select.lIndex = Level.stage_no;
            Select.cIndex = Level.chapter_id;
			stage = DAO<Stage>.GetById(level);
		}

        

          // IsNeedId overrides any chosen level with the fixed ID.
          if(IsNeedId == true)
            {
                Level = DAO<StageLevel>.GetById(ID);
                stage = DAO<Stage>.GetById(ID);
            }

            
            RefreshUI();

        return null;
    }


    public void ClickAdd()
    {
        // The shifted index is resent through the event; ClickReward overwrites lIndex again
        // whenever a level is saved.
        Select.lIndex += 1;
        EventDispatcher.SendEvent("RewardModel_ClickReward", Select);
    }

    public void ClickSub()
    {
        Select.lIndex -= 1;
        EventDispatcher.SendEvent("RewardModel_ClickReward", Select);
    }

    public void EnterGameIng()
    {


        #region 体力判断

        // When IsMaxEp is false, a player with 0 energy gets the no-energy flow, and entry is
        // cancelled.
        if(PushgitManager.Instance.IsMaxEp == false)
        {
            if(UserRoleManager.Instance.userRoleInfo.srvData.ep -1 <0)
            {
                if(PushgitManager.Instance.IsMaxEp == false)
                    PushgitManager.Instance.NoHaveEp();
                else
                {
                     PageManager.Instance.PopPage("PopTiliPage");
                }

               
    
                    return;
            }

            

            
        }
        #endregion

        EventDispatcher.SendEvent("StageCloseBtn", 1);
		EventDispatcher.SendEvent("CloseStageWeaponBtn");



        #region 战斗


        int chapter = Select.cIndex;
        int level = Select.lIndex;
        LevelType levelType = Select.lType;
        ChapterType diffculty = Select.cType;
        Log.D("[SelectLevelPage]StageId: Chapter:{0}, Level:{1}, LevelType:{2}, Diffculty:{3}", chapter, level, levelType, diffculty);

        // Battle uses the chosen Level's id, not the chapter and level read just above.
        SectionManager.Instance.SetSubLevelId(Level.id);

        PVEGameManager.Instance.ClearGlobalBuff();
        SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIBack;

		// With energy full at entry, network time is converted to epoch seconds and sent as module
		// type 301 in Int_1. willtime becomes now plus EnergyRecoveryTime × energyPromote
		// truncated, for example 300 × 0.8 adds 240, and the energy timer starts.
		if(UserRoleManager.Instance.userRoleInfo.srvData.ep == UserRoleManager.Instance.userRoleInfo.GetMaxEp())
		{
			if( UserRoleManager.Instance.IsGetNetTime)
			{
				NetTimeService.Instance.GetNetTime(new System.Action<string>((string time) =>
				{

						System.DateTime dtStart = new System.DateTime(1970, 1, 1, 0, 0, 0);

						 System.DateTime date = System.DateTime.Parse(time);

						double d3 = (date - dtStart).TotalSeconds;

						Dictionary<string, string> data = new Dictionary<string, string>();
						data.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
						data.Add("type", "301");
						data.Add("Int_1", d3.ToString());
						data.Add("Int_2", "0");
						data.Add("Int_3", "0");
						data.Add("Int_4", "0");
						data.Add("Int_5", "0");
						data.Add("Int_6", "0");
						module_state.Instance.UpdateModule_State(data, new System.Action<JsonData>((JsonData result) =>
						{

						}), null, null);

						UserRoleManager.Instance.currnettime  = d3;
						UserRoleManager.Instance.willtime = d3+((int)((StaticValueManager.Instance.GetStaticValue(StaticType.EnergyRecoveryTime)*FrameWork.Commercialization.VipController.Instance.currentCard.energyPromote)));

						

							UserRoleManager.Instance.IsStartEpTime = true;
				}),null);
			}
		}

	
		// The mode is set before the enter event so listeners see RewardMode.
		GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.RewardMode;
        EventDispatcher.SendEvent("SurvivalModePage_EnterBatter");
        #endregion
    }
}
