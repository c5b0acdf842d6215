/*
 * Tracks timed weapon-part upgrades whose end times are stored through TimeManager under the part
 * row's id. The manager derives the next part row id from the weapon's current level in the chosen
 * slot, wraps that row in a PartUpgradeItem, and ticks processing items each frame. An item moves
 * from Processing to TimeEnd when its clock reaches the end time. It stays listed until
 * SetCompleteUpgrade clears the stored time and runs its callback, and a later frame removes it.
 * InitUpgradeTime recreates items for parts that still have a stored time, so running upgrades
 * carry over into a new session.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装备升级
/// </summary>
public class PartUpgradeItem
{
    public int PartID;
    public Ixvovik.WeaponPartInfo weaponPartInfo;

    /// <summary>
    /// Current UTC second as tracked locally, advanced one whole second at a time.
    /// </summary>
    public double CureentCalculateTime;
    private int CompleteTime;
    public UpgradeState upgradeState;
    private float deltaTime;
    private System.Action CallBack;

	public PartUpgradeItem()
	{
        
	}

    public void Init(Ixvovik.WeaponPartInfo weaponPartInfo, System.Action callback)
    {
        CureentCalculateTime = ToolUtil.getNowUtcSeconds();

        // A new upgrade stores now plus the part's time and schedules a push notification after
        // the same delay; a stored value resumes the existing end time.
        if (TimeManager.Instance.GetTime(weaponPartInfo.id) == 0)
        {
            CompleteTime = (int)(CureentCalculateTime + weaponPartInfo.time);
            TimeManager.Instance.SetTime(weaponPartInfo.id, CompleteTime);
            long delaySeconds = (long)weaponPartInfo.time;
            SDK.SniperSDKMgr.GetInstance().MyOneSignalSDK.PostNotification(SDK.Lan.lan_en, Ixvovik.Localization.Instance.GetText("push002"), delaySeconds);
        }

        else
        {
            CompleteTime = TimeManager.Instance.GetTime(weaponPartInfo.id);
        }

        upgradeState = UpgradeState.Processing;
        CallBack = callback;
        // Dropping the last digit removes the level from the row id. For example, id 1224 gives
        // PartID 122, which is weaponId times 10 plus the slot; GetInfo matches on this value.
        PartID = weaponPartInfo.id / 10;
        this.weaponPartInfo = weaponPartInfo;
    }


    public void Update()
    {
        if (upgradeState == UpgradeState.Processing)
        {
            // Unscaled time is used, so changes to Time.timeScale do not stretch the countdown;
            // any fraction past one second is dropped.
            deltaTime += Time.unscaledDeltaTime;
            if (deltaTime >= 1f)
            {
                deltaTime = 1;
                CureentCalculateTime += deltaTime;
                deltaTime = 0;
            }

            // CompleteUpgrade moves the item out of Processing, so the TimeEnd event fires once.
            if (CureentCalculateTime >= CompleteTime)
            {
                CompleteUpgrade();
            }

            // Sent on every processing frame, including the one that completes.
            EventDispatcher.SendEvent(UIEventKeyDef.UI_Upgrade_Time_Show, new object[] { this });
        }
    }

    public UpgradeState CureentState()
    {
        return upgradeState;
    }

    public float CureentTime()
    {
        // Remaining seconds; the value goes negative once the end time has passed.
        return (float)(CompleteTime - CureentCalculateTime);
    }


    public int CureentConsumGem()
    {
        // Example: a 900-second part costs round(900/45) = 20 gems. After 100 seconds have elapsed
        // (now minus start), (int)(100/45) = 2 is subtracted, leaving 18.
        int consumeGems = (int)System.Math.Round(weaponPartInfo.time / 45f, System.MidpointRounding.AwayFromZero);
        return consumeGems -= (int)((CureentCalculateTime - (CompleteTime - weaponPartInfo.time)) / 45d);
    }
	
    public void CompleteUpgrade()
    {
        upgradeState = UpgradeState.TimeEnd;
        EventDispatcher.SendEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, new object[] { this });
    }

    public void CompeteledUpgrade()
    {
        upgradeState = UpgradeState.CompletedUpgrade;
        // Clearing the stored time keeps InitUpgradeTime from resuming this part.
        TimeManager.Instance.SetTime(weaponPartInfo.id, 0);
        if (CallBack != null)
        {
            CallBack();
        }
    }

    public void ResetTime()
    {
        CureentCalculateTime = ToolUtil.getNowUtcSeconds();
    }
}

public class WeaponPartUpgradeManager : MonoBehaviour
{

    public static WeaponPartUpgradeManager Instance
    {
        get
        {
            if (GameRoot.Instance != null)
                return GameRoot.Instance.weaponPartUpgradeManager;
            else
                return null;
        }
    }

    public List<PartUpgradeItem> PartUpgradeItemList = new List<PartUpgradeItem>();

	// Use this for initialization
	public void Init () 
    {
	}

    public void InitUpgradeTime()
    {
        List<Ixvovik.WeaponPartInfo> WeaponParts = Ixvovik.DAO<Ixvovik.WeaponPartInfo>.GetAllInfos("WeaponPartInfo");
        for (int i = 0; i < WeaponParts.Count; i++)
        {
            // Parts with no stored end time have no running upgrade.
            if(TimeManager.Instance.GetTime(WeaponParts[i].id) == 0){
                continue;
            }
            // Resumed upgrades get an empty callback, so finishing them runs no follow-up action.
            Upgrade(StorageManager.Instance.GetWeaponData(WeaponParts[i].weapon_id).props.id,WeaponParts[i].type,WeaponParts[i].cost_type, () =>
            {
            });
        }
    }

    public void Upgrade(int WeaponId, int partId, int CostType, System.Action Callback) 
    {
        UpdgradeDelay(WeaponId,partId, CostType, Callback);
    }

    private void UpdgradeDelay(int WeaponId, int partId, int CostType, System.Action Callback) 
    {
        T_PlayerWeapon weapon = Ixvovik.DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", "id", WeaponId);
        // AdvancedID stays 0 when the weapon row is missing or partId is outside 0 to 5.
        int AdvancedID = 0;
        if (weapon != null)
        {
            switch (partId)
            {
                case 0:
                    // Example: weapon 12, slot 0 and lvCrit 3 give 1200 + 0 + 4 = 1204, the row
                    // for the next level.
                    AdvancedID = weapon.weaponId * 100 + partId * 10 + weapon.lvCrit + 1;
                    break;
                case 1:
                    AdvancedID = weapon.weaponId * 100 + partId * 10 + weapon.lvRof + 1;
                    break;
                case 2:
                    AdvancedID = weapon.weaponId * 100 + partId * 10 + weapon.lvAmmo + 1;
                    break;
                case 3:
                    AdvancedID = weapon.weaponId * 100 + partId * 10 + weapon.lvPrecise + 1;
                    break;
                case 4:
                    AdvancedID = weapon.weaponId * 100 + partId * 10 + weapon.lvPenetrate + 1;
                    break;
                case 5:
                    AdvancedID = weapon.weaponId * 100 + partId * 10 + weapon.lvRecoil + 1;
                    break;
            }
        }

        Ixvovik.WeaponPartInfo weaponparts = Ixvovik.DAO<Ixvovik.WeaponPartInfo>.GetById(AdvancedID);

        if(weaponparts != null){
            PartUpgradeItem item = new PartUpgradeItem();
            item.Init(weaponparts, Callback);
            PartUpgradeItemList.Add(item);
        }
        else
        {
            // With no part row for the computed id, its stored time is cleared and no item is
            // added.
            TimeManager.Instance.SetTime(AdvancedID, 0);
            return;
        }
    }

    public PartUpgradeItem GetInfo(int Id)
    {
        for (int i = 0; i < PartUpgradeItemList.Count; i++)
        {
            // Matches on PartID (weapon and slot), so the first item for that slot is returned
            // whatever its level.
            if (PartUpgradeItemList[i].PartID == Id)
            {
                return PartUpgradeItemList[i];
            }
        }
        return null;
    }

    public void SetCompleteUpgrade(int Id)
    {
        for (int i = 0; i < PartUpgradeItemList.Count; i++)
        {
            // Matches the full row id, and every matching item is completed.
            if (PartUpgradeItemList[i].weaponPartInfo.id == Id)
            {
                PartUpgradeItemList[i].CompeteledUpgrade();
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (PartUpgradeItemList.Count > 0)
        {
            for (int i = 0; i < PartUpgradeItemList.Count; i++)
            {
                // TimeEnd items are neither ticked nor removed; they wait for SetCompleteUpgrade.
                if (PartUpgradeItemList[i].CureentState() == UpgradeState.Processing)
                {
                    PartUpgradeItemList[i].Update();
                }
                else if (PartUpgradeItemList[i].CureentState() == UpgradeState.CompletedUpgrade)
                {
                    PartUpgradeItemList.Remove(PartUpgradeItemList[i]);
                }
            }
        }
    }

    public void ResetTime()
    {
        if (PartUpgradeItemList.Count > 0)
        {
            for (int i = 0; i < PartUpgradeItemList.Count; i++)
            {
                PartUpgradeItemList[i].ResetTime();
            }
        }
    }
    public bool IsHaveLevelUp
    {
        get
        {
            bool ret = false;
            for (int i = 0; i < PartUpgradeItemList.Count; i++)
            {
               
                // Items in TimeEnd count here too, since their remaining time is zero or below.
                if(PartUpgradeItemList[i].CureentTime() <= 0)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }
    }
}
