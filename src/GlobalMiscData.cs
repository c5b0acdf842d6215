/*
 * Keeps global game state in a lazily created singleton: the current game mode, an aim sensitivity
 * saved per player in PlayerPrefs, and the tutorial phase. Init must run after the player's role
 * info is loaded, because it builds the PlayerPrefs key from the player id. It then pushes the
 * stored or default value through the Sensitivity setter. RefreshTutorialPhaseAtLevelEnd reads
 * module status 300 and either asks the server to advance the phase or copies the stored phase. It
 * then sets TutorialPhase and runs the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class GlobalMiscData
{
    public enum GameMode
    {
        NONE=0,
        PVP,// PVP 战场 
        Challenge,//挑战活动
        SinglePVE,//单人PVE
        TeamPVE,//组队PVE
        Tutorial,//引导关卡
        SingleTeamPVE,//组队单人 
        RewardMode,//Reward模式
        BlackList,
        TargetRange,
        Normal,
        MultipleHit
    }

    public enum WeaponAttribute
    {
        NONE=0,
        FIRE=1,
        ICE=2,
        Lightning=3,
    }
    /// <summary>
    /// Static, so the phase is shared by every caller regardless of instance.
    /// </summary>
    private static TutorialPhase _tutorialPahse;

    private static GlobalMiscData _instance;

    public GameMode _gameMode;

    private float _sensitivity = 0.75f;

    /// <summary>
    /// Reads End when there is no role manager or role info, or when the stored phase lies outside
    /// TopupGold..CountryMap. Any other value therefore looks finished. The setter stores whatever
    /// it is given without checking.
    /// </summary>
    public static TutorialPhase TutorialPhase
    {
        get {

            if (UserRoleManager.Instance == null)
            {
                return TutorialPhase.End;
            }
            if (UserRoleManager.Instance.userRoleInfo == null)
            {
                return TutorialPhase.End;
            }

            TutorialPhase tph = _tutorialPahse;
            if (tph >= TutorialPhase.TopupGold && tph <= TutorialPhase.CountryMap)
            {
                return tph;
            }
            else
            {
                return TutorialPhase.End;
            }
           
          }
        set 
        {


            _tutorialPahse = value;
        }
    }

    /// <summary>
    /// Until the setter runs, the getter returns the field's initial 0.75, which lies outside the
    /// clamp range.
    /// </summary>
    public float Sensitivity
    {
        get { return _sensitivity; }
        set
        {
            _sensitivity = value;
            // A value at or below 0.01 is logged as an error before clamping, but it is still
            // accepted.
            if (_sensitivity <= 0.01)
            {
                Ixvovik.Log.E("the input's value is {0}", new object[] { _sensitivity });
            }
            // Limits the value to 0.01..0.1. For example, 0.75 becomes 0.1 and 0.005 becomes 0.01.
            _sensitivity = Mathf.Clamp(_sensitivity, 0.01f, 0.1f);
            Ixvovik.Log.D("the input's value is {0}~~~~~~~~~~~~~~~~", new object[] { _sensitivity });
            // Saves only when role info exists, using the same "Sensitivity"+player id key that
            // Init reads. UserRoleManager.Instance itself is not checked here.
            if (UserRoleManager.Instance.userRoleInfo != null)
            {
                PlayerPrefs.SetFloat("Sensitivity" + UserRoleManager.Instance.userRoleInfo.srvData.id.ToString(), _sensitivity);
            }
        }
    }

    public static GlobalMiscData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GlobalMiscData();
            }
            return _instance;
        }
    }

    public void Init()
    {
        // This key must match the one the setter writes.
        string key = "Sensitivity" + UserRoleManager.Instance.userRoleInfo.srvData.id.ToString();
        if (PlayerPrefs.HasKey(key))
        {
            // A stored 0 is treated like a missing key and replaced by the default static value.
            if (PlayerPrefs.GetFloat(key) == 0f)
            {
                // Assigning through the property rather than the field clamps the value and writes
                // it back to PlayerPrefs.
                Sensitivity = StaticValueManager.Instance.GetStaticValue(StaticType.DefualtSensitivity);
            }
            else
            {
                Sensitivity = PlayerPrefs.GetFloat(key);
            }
        }
        else
        {
            Sensitivity = StaticValueManager.Instance.GetStaticValue(StaticType.DefualtSensitivity);
        }
    }

    public bool isChallengeGame()
    {
        return _gameMode == GameMode.Challenge;
    }

    public bool isPVPGame()
    {
        return _gameMode == GameMode.PVP;
    }

    public static bool TutorialDisabled
    {
        get
        {
            // The key is the bare player id string. A stored 1 means disabled, and an unset key
            // reads as 0, so the tutorial counts as enabled.
            return PlayerPrefs.GetInt(UserRoleManager.Instance.userRoleInfo.srvData.id.ToString()) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(UserRoleManager.Instance.userRoleInfo.srvData.id.ToString(), value ? 1 : 0);
        }
    }

    public void RefreshTutorialPhaseAtLevelEnd(Action succcss = null)
    {
        // Returns without calling the callback once the phase reads End.
        if (TutorialPhase == TutorialPhase.End)
        {
            return;
        }
        PlayerModuleStatus pms = UserRoleManager.Instance.GetPlayerModuleStatus(300);
        // When int3 is 1, the server is asked to store int1+1 in Int_1, with the other ints
        // zeroed. The phase changes only inside the response callback. For example, int1 = 3 sends
        // "4", and the phase becomes (TutorialPhase)4.
        if (pms != null && pms.int3 == 1)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            param.Add("type", "300");
            param.Add("Int_1", (pms.int1 + 1).ToString());
            param.Add("Int_2", "0");
            param.Add("Int_3", "0");
            param.Add("Int_4", "0");
            param.Add("Int_5", "0");
            param.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(param, (JsonData date) =>
            {
                TutorialPhase = (TutorialPhase)(pms.int1 + 1);
                if (succcss != null)
                {
                    succcss();
                }
            }, null, null);
        }
        else if (pms == null)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            param.Add("type", "300");
            param.Add("Int_1", "2");
            param.Add("Int_2", "0");
            param.Add("Int_3", "0");
            param.Add("Int_4", "0");
            param.Add("Int_5", "0");
            param.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(param, (JsonData date) =>
            {
                TutorialPhase = TutorialPhase.TutorialEquipWeapon;
                if (succcss != null)
                {
                    succcss();
                }
            }, null, null);
        }
        else
        {
            // Otherwise the phase is taken directly from int1, and the callback runs
            // synchronously.
            TutorialPhase = (TutorialPhase)pms.int1;
            if (succcss != null)
            {
                succcss();
            }
        }
    }
}
