/*
 * Runs the piggy bank: its saved diamonds live in slot int2 of the player's module row, and a
 * PlayerPrefs key marks whether the bank is the advanced kind. The newest unlocked chapter's
 * atm_gem_max sets the pop-up and red-dot thresholds. AutoPopATM writes the module row back
 * through module_state so the same login value does not pop the page twice. AddAward and AddEp
 * change cached player rows and send each one to DataManager as a "sync" update built by
 * getDiamondInfoSyncMap. Other code reaches the instance through GameRoot.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;
using LitJson;

public class ATMManager : MonoBehaviour
{
    public enum AtmType
    {
        Normal,
        Advanced,
        /// <summary>
        /// Ordinary shares Normal's value, so comparisons treat the two as the same type.
        /// </summary>
        Ordinary = Normal
    }
    public AtmType _AtmType
    {
        get
        {
            // Only the key's presence counts; its stored value is never read, and nothing in this
            // class sets it.
            if (PlayerPrefs.HasKey("UserIsBuyAtm"))
            {
                return AtmType.Advanced;
            }
            else
            {
                return AtmType.Normal;
            }
        }
    }
    static public ATMManager Instance
    {
        get
        {
            // Before GameRoot exists this returns null, so callers must check the result.
            if (GameRoot.Instance != null)
            {
                return GameRoot.Instance.atmManager;
            }
            else
            {
                return null;
            }
        }
    }
    public PlayerModuleStatus_Atm pms;

    // The bank's module row (Constant.Atm) with its slots named, or null when the player has none.
    PlayerModuleStatus_Atm AtmStatus()
    {
        PlayerModuleStatus s = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.Atm);
        return s == null ? null : s.To<PlayerModuleStatus_Atm>();
    }

    // The bank as the piggy-bank page shows it: the diamonds saved and the level (and Recharge offer) of its type.
    public ATM ATM
    {
        get
        {
            ATM atm = new ATM(GetAtmValue());
            atm.CaculateAtmLevel(_AtmType == AtmType.Advanced ? E_AtmType.Second : E_AtmType.First);
            return atm;
        }
    }

    // Breaks the bank: billed through the SDK with the bank's Recharge offer; once paid, GetATMMoney hands
    // over the diamonds saved and done receives that count. A cancelled purchase ends there: the wait view the
    // page raised for it goes.
    public void BuyATM(System.Action<int> done)
    {
        ATM atm = ATM;
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(atm.SKU, () =>
        {
            int gem = GetAtmValue();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("type", "2");
            parameters.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            GetATMMoney.Instance.GetATMBuy(parameters, (data) => { done(gem); }, null, null);
        }, () => HudManager.Instance.HideWaitView());
    }

    // Leaving the page during its countdown: nothing was billed (BuyATM bills only on the SDK's answer), so only
    // the pop-up flags are reset and the bank offers itself again.
    public void QuitBuyWhenCountDown()
    {
        RefashAtmPop();
    }
    // Use this for initialization
    public bool Init()
    {
        // Caches the module row and clears the pop-up flags; the result is always true.
        pms = AtmStatus();
        RefashAtmPop();
        return true;
    }
    /// <summary>
    /// 拿到ATM 里的钻石数
    /// </summary>
    public int GetAtmValue()
    {
        // Reads the row again on every call rather than trusting the cached pms, so the value
        // follows the latest module data; with no row the bank reports 0.
        pms = AtmStatus();
        int atmValue = 0;
        if (pms != null)
        {
            atmValue = pms.int2;
        }
        return atmValue;
    }
    public void AutoPopATM()  
    {
        //当玩家达到一定时候就弹出来一定钻石
        pms = AtmStatus();
        int curMaxChpater = StageManager.Instance.GetNewestChapterUnLocked();
        Chapter thisCh = DAO<Chapter>.GetById(curMaxChpater);
        // Falls back to the chapter id 100 higher when the plain id has no entry, e.g. chapter 3
        // missing tries 103.
        if (thisCh == null)
            thisCh = DAO<Chapter>.GetById(100 + curMaxChpater);
        T_Player T_Player_curMaxChpater = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", UserRoleManager.Instance.userRoleInfo.srvData.id });
        // Pops once the savings pass half the chapter cap and the stored login stamp differs from
        // the player's Last_login; e.g. with atm_gem_max 200 it needs 101 or more diamonds.
        if (pms.int2 > thisCh.atm_gem_max * 0.5 && pms.int3 != T_Player_curMaxChpater.Last_login)
        {
            PageManager.Instance.PopPage("AtmPageNew");
            if (_AtmType == AtmType.Normal)
            {
                SDK.SniperSDKMgr.GetInstance().gaManager.GiftShow("PigBank");
            }
            else
            {
                SDK.SniperSDKMgr.GetInstance().gaManager.GiftShow("AdvancedPigBank");
            }
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            dic.Add("type", Constant.Atm.ToString());
            dic.Add("Int_1", pms.int1.ToString());
            dic.Add("Int_2", pms.int2.ToString());
            // Int_1 and Int_2 are sent back unchanged. Int_3 records the current Last_login, so
            // the stamp check above fails until that value changes. The remaining slots are
            // zeroed, and the reply is ignored.
            dic.Add("Int_3", T_Player_curMaxChpater.Last_login.ToString());
            dic.Add("Int_4", "0");
            dic.Add("Int_5", "0");
            dic.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(dic, (JsonData date) => {
            });
        }
    }
    public void PopATM()
    {
        if(_AtmType == AtmType.Normal)
        {
            SDK.SniperSDKMgr.GetInstance().gaManager.GiftShow("PigBank");
        }
        else
        {
            SDK.SniperSDKMgr.GetInstance().gaManager.GiftShow("AdvancedPigBank");
        }
        PageManager.Instance.PopPage("AtmPageNew");
    }
    /// <summary>
    ///是否出现红点
    /// </summary>
    public bool IsEffect()
    {
		pms = AtmStatus();
		int curMaxChpater = StageManager.Instance.GetNewestChapterUnLocked();
		Chapter thisCh = DAO<Chapter>.GetById(curMaxChpater);
		if (thisCh == null)
			thisCh = DAO<Chapter>.GetById(100 + curMaxChpater);
		if (pms == null)
		{
			return false;
		}
		// The red dot needs the full cap for a normal bank and twice the cap for an advanced one;
		// with atm_gem_max 200 that means 200 or 400 diamonds. The pop-up asks for only half the
		// cap.
		int intnum = 1;
		if (_AtmType == AtmType.Advanced)
		{
			intnum = 2;
		}
		if (pms.int2 >= thisCh.atm_gem_max*intnum)
		{
			return true;
		}
		return false;
    }
    /// <summary>
    /// 刷新ATM拿到的数据
    /// </summary>
    public void RefashAtmPop()
    {
        // Clears both flags by deleting their keys, so any later check finds them unset.
        PlayerPrefs.DeleteKey("IsPopMaxZhu");
        PlayerPrefs.DeleteKey("GetAtmValue");
    }

    //领取
    public void AddAward(int coin, int diam,System.Action callback)
    {
        JsonData sendData = new JsonData();
        T_Player T_Player_curMaxChpater = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", UserRoleManager.Instance.userRoleInfo.srvData.id });
        int sendDiamondValue = diam;
        int sendGoldValue = coin; 
        T_PlayerMoney PlayerModel = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, new object[] { "player_id", UserRoleManager.Instance.userRoleInfo.srvData.id });
        // Adds the amounts to the cached money row first. The whole row is then serialized with
        // ToString and sent as the update data with ec 0. The callback runs from handleData's own
        // callback.
        PlayerModel.Diamond = PlayerModel.Diamond + sendDiamondValue;
        PlayerModel.Gold = PlayerModel.Gold + sendGoldValue;
        JsonData sendDataJd = new JsonData();
        sendDataJd = getDiamondInfoSyncMap(PlayerModel.ToString());
        sendData["sync"] = sendDataJd;
        sendData["ec"] = 0;
        DataManager.Instance.handleData(sendData, true, false, (JsonData succ) => {
            callback();
        });
    }
    public JsonData getDiamondInfoSyncMap(string pme)
    {
        // Builds {"update":[{"tbl":..., "data":...}]}; Add turns updataupdateroleinfo into a
        // one-element array.
        JsonData upDataList = new JsonData();
        JsonData updataupdateroleinfo = new JsonData();
        JsonData updataupdateroleinfo2 = new JsonData();
        updataupdateroleinfo2["tbl"] = Constant.tbl_player_money;
        updataupdateroleinfo2["data"] = pme.ToString();
        updataupdateroleinfo.Add(updataupdateroleinfo2);
        upDataList["update"] = updataupdateroleinfo;
        return upDataList;
    }
    public void AddEp(int ep, System.Action callback)
    {
        JsonData sendData = new JsonData();
        T_Player T_Player_curMaxChpater = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", UserRoleManager.Instance.userRoleInfo.srvData.id });
        T_Player_curMaxChpater.ep = T_Player_curMaxChpater.ep + ep;
        // Caps energy at ep_update, e.g. ep 95 plus 10 with ep_update 100 leaves 100; a negative
        // ep lowers the value with no floor.
        if (T_Player_curMaxChpater.ep > T_Player_curMaxChpater.ep_update)
        {
            //当精力值大于最大精力值
            T_Player_curMaxChpater.ep = T_Player_curMaxChpater.ep_update;
        }
        JsonData sendDataJd = new JsonData();
        sendDataJd = getDiamondInfoSyncMap(T_Player_curMaxChpater.ToString());
        // Reuses the money-table builder and then renames its only entry's table to the player
        // table.
        sendDataJd["update"][0]["tbl"] = Constant.tbl_player;
        sendData["sync"] = sendDataJd;
        sendData["ec"] = 0;
        DataManager.Instance.handleData(sendData, true, false, (JsonData succ) => {
            callback();
        });
    }
}
