/*
 * Keeps the catalog of weapons whose u_type is 0 and splits it into locked and unlocked sets,
 * where unlocked means present in the storage's weaponDict. Both sets are also grouped by
 * WeaponType. Init fills these with Dictionary.Add, so a second call would throw on duplicate ids.
 * It then restores or rolls a featured discount (WeaponOffMost) and one discount per weapon type,
 * each saved as a module state and re-rolled once IsOverDayFromTime reports a day has passed.
 * Price helpers apply these discounts. Event handlers, registered in the constructor, drop a
 * discount when its weapon unlocks and rebuild the locked groups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Ixvovik;
using LitJson;
public class WeaponManager : FrameWork.Singleton<WeaponManager>
{
    /// <summary>
    /// Catalog of weapons with u_type 0, keyed by id, filled in Init.
    /// </summary>
    public Dictionary<int, WeaponInfo> WeaponAll = new Dictionary<int, WeaponInfo>();
    /// <summary>
    /// Catalog weapons absent from storage at Init; an entry is removed when its unlock event
    /// arrives.
    /// </summary>
    public Dictionary<int, WeaponInfo> WeaponLock = new Dictionary<int, WeaponInfo>();

    /// <summary>
    /// 装备武器
    /// </summary>
    public WeaponData WeaponEquiped;
    /// <summary>
    /// 存储了武器
    /// </summary>
    public Dictionary<int, WeaponData> WeaponUnlock
    {
        get
        {
            // Returns the storage dictionary itself, so weapons stored later are seen here without
            // any refresh.
            return FrameWork.Singleton<StorageManager>.Instance.weaponDict;
        }
    }

    /// <summary>
    /// Every catalog weapon grouped by type; built once in Init.
    /// </summary>
    public Dictionary<WeaponType, WeaponInfo[]> mWeaponAllType = new Dictionary<WeaponType, WeaponInfo[]>();
    /// <summary>
    /// Locked weapons grouped by type; rebuilt by UpdateLockWeaponInfo.
    /// </summary>
    public Dictionary<WeaponType, WeaponInfo[]> mWeaponLockAllType = new Dictionary<WeaponType, WeaponInfo[]>();

    /// <summary>
    /// 偏移量
    /// </summary>
    public PMS_WeaponOff WeaponOffMost;
    /// <summary>
    /// Rates for the featured discount, taken from WeaponOff row 1.
    /// </summary>
    private float[] WeaponOffValueMost;
    /// <summary>
    /// Per-type discounts; a type's value can be null after its weapon unlocks.
    /// </summary>
    public Dictionary<WeaponType, PMS_WeaponOff> WeaponOff = new Dictionary<WeaponType, PMS_WeaponOff>();
    /// <summary>
    /// Rates for the per-type discounts, taken from WeaponOff row 2.
    /// </summary>
    private float[] WeaponOffValue;

    public WeaponManager()
    {
        // Handlers are registered when the singleton is created, before Init runs.
        RegisterEvent();
    }

    public void Init()
    {
        List<WeaponInfo> TempWeaponAll = DAO<WeaponInfo>.GetAllInfos("WeaponInfo");
        for (int i = 0; i < TempWeaponAll.Count; i++)
        {
            if (TempWeaponAll[i].u_type == 0)
            {
                WeaponAll.Add(TempWeaponAll[i].id, TempWeaponAll[i]);
            }
        }

        WeaponEquiped = GetWeaponEquip();
        var mWeaponType = new Dictionary<WeaponType, List<WeaponInfo>>();
        // Every enum value gets a list, even an empty one, so indexing by info.type below finds a
        // key for any defined type.
        foreach (WeaponType key in System.Enum.GetValues(typeof(WeaponType)))
        {
            mWeaponType.Add(key, new List<WeaponInfo>());
        }

        foreach (var item in WeaponAll)
        {
            WeaponInfo info = item.Value;
            if (!WeaponUnlock.ContainsKey(info.id))
            {
                WeaponLock.Add(info.id, info);
            }
            mWeaponType[(WeaponType)info.type].Add(info);
        }
        mWeaponAllType = new Dictionary<WeaponType, WeaponInfo[]>();

        foreach (var item in mWeaponType)
        {
            mWeaponAllType.Add(item.Key, item.Value.ToArray());
        }
        // Must run before GetOffWeapon, because CalcWeaponOff reads mWeaponLockAllType.
        UpdateLockWeaponInfo();

        WeaponOffValueMost = DAO<WeaponOff>.GetById(1).off;
        WeaponOffValue = DAO<WeaponOff>.GetById(2).off;

        // Runs last because it needs the catalog, the locked sets and both rate arrays.
        GetOffWeapon();
    }

    /// <summary>
    /// 获取装备的武器
    /// </summary>
    /// <returns></returns>
    public WeaponData GetWeaponEquip()
    {
        // Returns the first stored weapon with a nonzero equiped flag, or null if none has one; if
        // several do, dictionary order decides.
        foreach (var item in WeaponUnlock)
        {
            if (item.Value.props.equiped != 0)
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取真实通关关卡随机一下武器 玩家没有的
    /// </summary>
    /// <param name="unContainSubType"></param>
    /// <param name="unContainWeaponType"></param>
    /// <returns></returns>
    public WeaponInfo RandomUnlockWeaponChapterUp(List<WeaponInfo.E_SubType> unContainSubType = null, List<WeaponType> unContainWeaponType = null)
    {
        WeaponInfo result = null;
        // Null filters become empty lists so the Contains checks below work.
        if (unContainSubType == null) unContainSubType = new List<WeaponInfo.E_SubType>();
        if (unContainWeaponType == null) unContainWeaponType = new List<WeaponType>();
        // Returns null when the player owns no weapon at all, even if locked ones exist.
        if (WeaponUnlock.Count > 0)
        {
            List<WeaponInfo> WeaponList = new List<WeaponInfo>();
            int id = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
            foreach (var item in WeaponLock)
            {
                // Keeps a locked weapon if the last entry of its chapterCanUse is at or above the
                // newest unlocked chapter and neither its s_type nor its type is excluded. With
                // [2,5]: newest chapter 4 keeps it, newest chapter 6 drops it.
                if (item.Value.chapterCanUse[item.Value.chapterCanUse.Count - 1] >= id
                    && !unContainSubType.Contains((WeaponInfo.E_SubType)item.Value.s_type)
                    && !unContainWeaponType.Contains((WeaponType)item.Value.type))
                {
                    WeaponList.Add(item.Value);
                }
            }

            if (WeaponList.Count > 0)
            {
                // The integer Range excludes its maximum, so any list index can be drawn.
                int UnlockIndex = UnityEngine.Random.Range(0, WeaponList.Count);
                result = WeaponList[UnlockIndex];
            }
        }
        return result;
    }

    /// <summary>
    /// 获取购买武器是否够钱
    /// </summary>
    /// <param name="weaponId"></param>
    /// <param name="off"></param>
    /// <param name="priceType"></param>
    /// <returns></returns>
    public bool GetIsEnoughMoneyBugWeapon(int weaponId, float off = 0f,PriceType priceType = PriceType.None)
    {
        // A weapon the player already owns counts as affordable.
        if (WeaponUnlock.ContainsKey(weaponId))
            return true;

        WeaponInfo info;

        if (WeaponAll.TryGetValue(weaponId, out info))
        {
            PurchaseItem item = DAO<PurchaseItem>.GetById(info.id);

            bool result = false;
            Currency currf = new Currency();

            // off is the fraction taken away, turned into a multiplier: off 0.2 gives 0.8, so a
            // price of 500 becomes 400, and the int cast truncates any fraction.
            off = 1 - off;
            if (priceType == PriceType.None)
            {
                // With no currency given, each price in price_all is tried in turn, stopping at
                // the first the player can afford.
                for (int i = 0; i < item.price_all.Count; i++)
                {
                    var price = item.price_all.ElementAt(i);
                    currf.Price = (int)(price.Value * off);
                    currf.PriceType = price.Key;
                    if (FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(currf))
                    {
                        result = true;
                        break;
                    }
                }
            }
            else
            {
                currf.PriceType = priceType;
                // TryGetValue writes straight into currf.Price; if the weapon has no price in that
                // currency, the result is false.
                if (item.price_all.TryGetValue(priceType, out currf.Price))
                {
                    currf.Price = (int)(currf.Price * off);
                    result = FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(currf);
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }
        else
        {
            // An id missing from the catalog is logged and reported as affordable.
            UnityEngine.Debug.Log("Error---------\n WeaponManage Didn't Have Weapon=" + weaponId);
            return true;
        }
    }

    public int GetWeaponPrice(int WeaponId, PriceType priceType,bool originalPrice = false)
    {
        // 999999999 is returned for an unknown id, a missing purchase entry, or a currency the
        // weapon is not sold in.
        int price = 999999999;
        if (!WeaponAll.ContainsKey(WeaponId))
        {
            return price; 
        }

        PurchaseItem item = DAO<PurchaseItem>.GetById(WeaponId);
        if (item == null || !item.price_all.ContainsKey(priceType))
        {
            return price;
        }

        price = item.price_all[priceType];
        if (originalPrice)
        {
            return price;
        }

        float off = 0f;
        //特惠商品（全）
        if (WeaponOffMost != null && WeaponId == WeaponOffMost.WeaponId)
        {
            off = WeaponOffMost.PriceOff;
        }
        else
        {
            // The type's entry may be null once its weapon unlocks, which the null check turns
            // into no discount.
            PMS_WeaponOff pms = WeaponOff[(WeaponType)WeaponAll[WeaponId].type];
            if (pms != null && WeaponId == pms.WeaponId)
            {
                off = pms.PriceOff;
            }
        }

        // Convert.ToInt32 rounds to nearest instead of truncating: 999 at off 0.3 is 699.3, which
        // gives 699.
        price = System.Convert.ToInt32(price * (1d - off));
        return price;
    }

    public float GetWeaponPriceOff(int WeaponId, PriceType priceType)
    {
        // Uses the same lookup order as GetWeaponPrice but returns only the fraction, 0 when no
        // discount targets the weapon.
        float off = 0f;
        //特惠商品（全）
        if (WeaponOffMost != null && WeaponId == WeaponOffMost.WeaponId)
        {
            off = WeaponOffMost.PriceOff;
        }
        else
        {
            PMS_WeaponOff pms = WeaponOff[(WeaponType)WeaponAll[WeaponId].type];
            if (pms != null && WeaponId == pms.WeaponId)
            {
                off = pms.PriceOff;
            }
        }
        return off;
    }

    /// <summary>
    /// 武器当前通关的的关卡是否能用
    /// </summary>
    public bool IsWeaponCanUseForChapter(int weaponId,int chapterId)
    {
        if (weaponId <= 0 || chapterId < 0)
        {
            return false;
        }
        WeaponInfo info;
        // An unknown id leaves info null, and the overload below returns false for it.
        WeaponAll.TryGetValue(weaponId, out info);
        return IsWeaponCanUseForChapter(info, chapterId);
    }

    public bool IsWeaponCanUseForChapter(WeaponInfo weaponInfo, int chapterId)
    {
        if (weaponInfo == null || chapterId < 0)
        {
            return false;
        }
        // chapterId is only checked for sign; the result compares the first entry of chapterCanUse
        // with the newest unlocked chapter, so [3,…] with newest chapter 3 gives true.
        return weaponInfo.chapterCanUse[0] <= FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
    }

    /// <summary>
    /// 获取对应的促销id武器配置
    /// </summary>
    /// <param name="promotionId"></param>
    public WeaponInfo GetPromotionWeapon(int promotionId)
    {
        // Returns null when no promotion has this id.
        promotion pro = DAO<promotion>.GetById(promotionId);
        if (pro != null)
        {
            return GetPromotionWeapon(pro);
        }

        return null;
    }

    public WeaponInfo GetPromotionWeapon(promotion promotion)
    {
        if (promotion == null)
        {
            return null;
        }
        List<WeaponInfo> lstEnableWeapon = new List<WeaponInfo>();
        int newestChapter = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();

        // weapon 1 takes s_type-2 weapons usable only in the newest chapter. weapon 2 takes
        // weapons usable in several chapters, the newest included, excluding s_type 3 and 4. Any
        // other value leaves the list empty and gives null.
        if (promotion.weapon == 1)
        {
            //狙击枪
            foreach (var item in WeaponAll)
            {
                //仅能使用在当前进度关卡,且子类型为 2
                if (item.Value.chapterCanUse.Count == 1 && item.Value.chapterCanUse[0] == newestChapter && item.Value.s_type == 2)
                {
                    lstEnableWeapon.Add(item.Value);
                }
            }
        }
        else if (promotion.weapon == 2)
        {
            //其他武器
            foreach (var item in WeaponAll)
            {
                //能够解锁多次且包含当前进度,子类型 3、4 不可用
                if (item.Value.chapterCanUse.Count > 1 && item.Value.chapterCanUse.Contains(newestChapter)
                    && item.Value.s_type != 4 && item.Value.s_type != 3)
                {
                    lstEnableWeapon.Add(item.Value);
                }
            }
        }

        WeaponInfo info = null;
        if (lstEnableWeapon != null)
        {
            for (int i = 0; i < lstEnableWeapon.Count; i++)
            {
                // Keeps the highest firemax; on a tie the weapon met first stays.
                if (info == null || info.firemax < lstEnableWeapon[i].firemax)//选取最大射速
                {
                    info = lstEnableWeapon[i];
                }
            }
        }
        return info;
    }

    /// <summary>
    /// 随机产生所有类型的武器偏移量
    /// </summary>
    private void GetOffWeapon()
    {
        //最特惠
        PlayerModuleStatus pms;
        // The featured discount is settled first so per-type rolls can exclude its weapon.
        pms = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(PMS_WeaponOff.GetMostType());
        if (pms == null)
        {
            CalcWeaponOffMost();
        }
        else
        {
            WeaponOffMost = pms.To<PMS_WeaponOff>();
            // Re-rolls if the saved weapon left the catalog or a day has passed since CalcTime.
            if (!WeaponAll.ContainsKey(WeaponOffMost.WeaponId) || TimeUtil.IsOverDayFromTime(WeaponOffMost.CalcTime))
            {
                CalcWeaponOffMost();
            }
            else if (WeaponUnlock.ContainsKey(WeaponOffMost.WeaponId))
            {
                //如果主推武器解锁，删除
                WeaponOffMost = null;
            }
        }

        //特惠组
        WeaponOff = new Dictionary<WeaponType, PMS_WeaponOff>();
        foreach (WeaponType key in System.Enum.GetValues(typeof(WeaponType)))
        {
            pms = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(PMS_WeaponOff.GetOffNormalType(key));
            if (pms == null)
            {
                CalcWeaponOff(key);
            }
            else
            {
                PMS_WeaponOff weaponOff = pms.To<PMS_WeaponOff>();
                if (!WeaponAll.ContainsKey(weaponOff.WeaponId)
                    || TimeUtil.IsOverDayFromTime(weaponOff.CalcTime))
                {
                    CalcWeaponOff(key);
                    // CalcWeaponOff has already stored its result in WeaponOff, so the local copy
                    // is not added.
                    weaponOff = null;
                }
                else if (WeaponUnlock.ContainsKey(weaponOff.WeaponId))
                {
                    weaponOff = null;
                    // The type keeps its key with a null value, so the indexer in GetWeaponPrice
                    // finds it and its null check skips the discount.
                    WeaponOff.Add(key, weaponOff);
                }
                else
                {
                    WeaponOff.Add(key, weaponOff);
                }
            }
        }
    }

    private void CalcWeaponOff()
    {
        // Re-rolls and saves a discount for each WeaponType in enum order.
        foreach (WeaponType key in System.Enum.GetValues(typeof(WeaponType)))
        {
            CalcWeaponOff(key);
        }
    }

    /// <summary>
    /// 重新计算 计算特惠组的推荐
    /// </summary>
    private PMS_WeaponOff CalcWeaponOff(WeaponType weaponType)
    {
        PMS_WeaponOff weaponOff = new PMS_WeaponOff();
        weaponOff.SetOffNormalType(weaponType);
        // The local timestamp is truncated to int and later checked with IsOverDayFromTime.
        weaponOff.CalcTime = (int)TimeUtil.GetLocalTS();
        // 该类型武器可随机区间

        WeaponInfo[] arrWeaponInfo = mWeaponLockAllType[weaponType];

        //移除最特惠
        List<WeaponInfo> listWeaponInfo = new List<WeaponInfo>();
        var length = arrWeaponInfo.Length;
        for (int i = 0; i < arrWeaponInfo.Length; i++)
        {
            WeaponInfo info = arrWeaponInfo[i];
            //如果为最特惠策略
            if (info.id == 101021
                || info.s_type == 3
                || (WeaponOffMost != null && info.id == WeaponOffMost.WeaponId))
            {
                continue;
            }
            listWeaponInfo.Add(info);
        }

        // With no candidate, WeaponId stays unset, yet a rate is still drawn, stored and saved.
        if (listWeaponInfo.Count > 0)
        {
            weaponOff.WeaponId = listWeaponInfo[UnityEngine.Random.Range(0, listWeaponInfo.Count)].id;
        }
        weaponOff.PriceOff = WeaponOffValue[UnityEngine.Random.Range(0, WeaponOffValue.Length)];

        // Replaces an existing entry, so a re-roll overwrites the old discount.
        if (WeaponOff.ContainsKey(weaponType))
        {
            WeaponOff[weaponType] = weaponOff;
        }
        else
        {
            WeaponOff.Add(weaponType, weaponOff);
        }
        // Every roll is sent to the server.
        UpdateSaveDate(weaponOff);
        return weaponOff;
    }

    /// <summary>
    /// 最特惠武器组
    /// </summary>
    private PMS_WeaponOff CalcWeaponOffMost()
    {
        WeaponOffMost = new PMS_WeaponOff();
        WeaponOffMost.SetOffMostType();
        // CalcTime is set before the candidate check, but it is saved only if a weapon is found.
        WeaponOffMost.CalcTime = (int)TimeUtil.GetLocalTS();
        Dictionary<int, WeaponInfo> dicWeaponInfo = new Dictionary<int, WeaponInfo>();
        
        // Draws from all locked weapons regardless of type, skipping id 101021 and s_type 3.
        foreach (var item in WeaponLock)
        {
            if (item.Key != 101021 && item.Value.s_type != 3)
            {
                dicWeaponInfo.Add(item.Key, item.Value);
            }
        }
        if (dicWeaponInfo.Count > 0)
        {
            // ElementAt with a uniform index picks a candidate by its position in dictionary
            // order.
            WeaponOffMost.WeaponId = dicWeaponInfo.ElementAt(UnityEngine.Random.Range(0, dicWeaponInfo.Count)).Value.id;
            WeaponOffMost.PriceOff = WeaponOffValueMost[UnityEngine.Random.Range(0, WeaponOffValueMost.Length)];
            UpdateSaveDate(WeaponOffMost);
            return WeaponOffMost;
        }
        else
        {
            // With no candidate the featured discount is null and nothing is saved.
            WeaponOffMost = null;
            return WeaponOffMost;
        }
    }

    //同步服务器信息
    private void UpdateSaveDate(PMS_WeaponOff pms)
    {
        // Saves under the player's id. Only failure is handled, by logging, and local state stays
        // as set either way.
        module_state.Instance.UpdateModule_State(
               FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, pms,
               null,
               delegate (int data)
               {
                   Debug.LogError("WeaponManage Update moduleStatus WeaponRecomandMost Error type=" + pms.type);
               },
               null
               );
    }

    private void RegisterEvent()
    {
        // Event keys are the enum names as strings.
        EventDispatcher.RegEvent(EventKeys.Weapon_Unlock.ToString(), OnWeaponUnlock);
        EventDispatcher.RegEvent(EventKeys.Weapon_EquipChange.ToString(), OnWeaponChange);
        EventDispatcher.RegEvent(EventKeys.Weapon_Update.ToString(), OnWeaponUpgrade);
    }

    private object[] OnWeaponUpgrade(bool hasCallBack, object[] options)
    {
        return null;
    }

    private object[] OnWeaponChange(bool hasCallBack, object[] options)
    {
        // Scans storage again to find the equipped weapon.
        WeaponEquiped = GetWeaponEquip();
        return null;
    }

    /// <summary>
    /// 消息接收 主推武器解锁移除，偏移量移除
    /// </summary>
    /// <param name="hasCallBack"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    private object[] OnWeaponUnlock(bool hasCallBack, object[] options)
    {
        // options[0] must be a WeaponData; a null one does nothing.
        WeaponData wd = (WeaponData)options[0];
        if (wd == null)
        {
            return null;
        }
        // Clears the featured discount if it targets this weapon; otherwise sets the matching
        // per-type entry to null and keeps its key.
        if (WeaponOffMost != null && wd.weaponInfo.id == WeaponOffMost.WeaponId)
        {
            WeaponOffMost = null;
        }
        else
        {
            PMS_WeaponOff off;
            WeaponOff.TryGetValue((WeaponType)wd.weaponInfo.type, out off);
            if (off != null && off.WeaponId == wd.weaponInfo.id)
            {
                WeaponOff[(WeaponType)wd.weaponInfo.type] = null;
            }
        }
        // The weapon leaves the locked set and the locked groups are rebuilt before the UI event
        // carries the same data onward; mWeaponAllType is left unchanged.
        WeaponLock.Remove(wd.weaponInfo.id);
        UpdateLockWeaponInfo();
        EventDispatcher.SendEvent(UIEventKeyDef.Data_Weapon_Unlock_Change, wd);
        return null;
    }

    /// <summary>
    /// Rebuilds from WeaponAll and the current storage, not from WeaponLock, and also refreshes the
    /// equipped weapon.
    /// </summary>
    private void UpdateLockWeaponInfo()
    {
        var mWeaponType = new Dictionary<WeaponType, List<WeaponInfo>>();
        WeaponEquiped = GetWeaponEquip();
        foreach (WeaponType key in System.Enum.GetValues(typeof(WeaponType)))
        {
            mWeaponType.Add(key, new List<WeaponInfo>());
        }
        foreach (var item in WeaponAll)
        {
            WeaponInfo info = item.Value;
            if (!WeaponUnlock.ContainsKey(info.id))
            {
                mWeaponType[(WeaponType)info.type].Add(info);
            }

        }
        // A new dictionary replaces the old one, so arrays that callers fetched earlier are not
        // changed.
        mWeaponLockAllType = new Dictionary<WeaponType, WeaponInfo[]>();

        foreach (var item in mWeaponType)
        {
            mWeaponLockAllType.Add(item.Key, item.Value.ToArray());
        }
    }
}
