/*
 * One cell in a weapon grid, showing a store weapon's icon, name, price badge, lock, equipped and
 * new markers, a red count and a ready-upgrade marker. Init must run first: it stores the
 * PurchaseItem and row position, then RefreshUi builds the display and calls flush, which runs
 * IsPlayerUnlock and then flushnew. While enabled, the cell listens for dispatcher events to
 * replay selection effects, re-announce itself when selected and recheck finished part upgrades. A
 * click records the weapon as seen in PlayerPrefs and broadcasts a weapon-click event with the
 * weapon id, position and PurchaseItem.
 */
using Ixvovik;
using System.Collections;
using System.Collections.Generic;
using FrameWork.Commercialization;
using UnityEngine;
using UnityEngine.UI;

public class WeaponCell : MonoBehaviour
{
    /// <summary>
    /// Set by Init; OnEnable skips the upgrade check while this is still null.
    /// </summary>
    PurchaseItem pi;
    public int WeaponId = 0;
    private int PurchaseId = 0;
    public bool isSelect = false;//是否被选中
    public bool isLock = false;//是否解锁

    public Image Select;//被选中的Result
    public Image weaponIcon;//武器的图标；
    public Image Lock;//枪没有解锁；

    public Image Equip;//装备了该武器后显示

    public Image New;//武器是否被查看过

    Props _props;
    /// <summary>
    /// Position within the row, received by Init and sent out with every click event.
    /// </summary>
    int id;
    public bool IsEquip;//是否装备当前武器

    public Text WeaponName;
    public Sprite VIP;
    public Sprite JewelSprite;
    public Sprite ShengDanSprite;
    public Sprite ChunjieSprite;

    public Image WeaponcellIcon;

    public Color WeaponColor;

    public Text _ChapterShow;
    public GameObject[] _effect;

    public Image _bg;
    public Material _Blackorwhite;

    ///红色提示显示个数
    public Text RedNumber;
    /// <summary>
    /// Key of this weapon in StorageManager.weaponDict, found by IsPlayerUnlock; it stays 0 while
    /// the weapon is not owned, and it also forms the PlayerPrefs seen key.
    /// </summary>
    private int ID;
    public Text Leveluptim;
    private bool IsBuy;
    string ppstring;
    private void OnEnable()
    {
        EventDispatcher.RegEvent("Weaponmcell_PlayEffect", _PlayEffect);
        EventDispatcher.RegEvent("Weaponmcell_RefashInfo", RefashInfo);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, RefashHavelevelUp);
        if (pi != null)
        {
            bool IsShow = false;
            for (int i = 0; i < WeaponPartUpgradeManager.Instance.PartUpgradeItemList.Count; i++)
            {
                // A part belongs to this weapon when its part id divided by 100 equals the
                // purchase id, e.g. part 50012 maps to 500; the marker shows if any such part's
                // timer is at or below zero.
                if (WeaponPartUpgradeManager.Instance.PartUpgradeItemList[i].weaponPartInfo.id / 100 == pi.id && WeaponPartUpgradeManager.Instance.PartUpgradeItemList[i].CureentTime() <= 0)
                {
                    IsShow = true;
                }
            }
            Leveluptim.gameObject.SetActive(IsShow);
        }
    }

    /// <summary>
    /// Handler for the upgrade-complete event; it repeats the same part-timer scan as OnEnable and
    /// returns null to the dispatcher.
    /// </summary>
    private object[] RefashHavelevelUp(bool hasCallBack, params object[] options)
    {
        bool IsShow = false;
        for (int i = 0; i < WeaponPartUpgradeManager.Instance.PartUpgradeItemList.Count; i++)
        {
            if (WeaponPartUpgradeManager.Instance.PartUpgradeItemList[i].weaponPartInfo.id / 100 == pi.id && WeaponPartUpgradeManager.Instance.PartUpgradeItemList[i].CureentTime() <= 0)
            {
                IsShow = true;
            }
        }
        Leveluptim.gameObject.SetActive(IsShow);
        return null;
    }

    private object[] _PlayEffect(bool b, params object[] vs)
    {
        PlayEffect();
        return null;
    }

    /// <summary>
    /// Only a selected cell restarts its effects: animated effects are switched off and turned back
    /// on 0.1 s later by OpenAni, and others are toggled off and on at once.
    /// </summary>
    public void PlayEffect()
    {
        for (int i = 0; i < _effect.Length; i++)
        {
            if (isSelect)
            {

                Animator ani = _effect[i].GetComponent<Animator>();
                if (ani != null)
                {
                    ani.enabled = true;
                    _effect[i].gameObject.SetActive(false);
                    StartCoroutine(OpenAni(ani));
                }
                else
                {
                    _effect[i].SetActive(false);
                    _effect[i].SetActive(true);
                }
            }
        }
    }
    private IEnumerator OpenAni(Animator ani)
    {
        yield return new WaitForSeconds(0.1f);
        ani.gameObject.SetActive(true);
    }

    /// <summary>
    ///  0 -PurchaseItem
    ///  1-每行第几个
    /// </summary>
    /// <param name="options"></param>
    public void Init(params object[] options)
    {
        // options[0] must be a PurchaseItem and options[1] an int, otherwise the casts throw.
        pi = (PurchaseItem)options[0];
        id = (int)options[1];
        PurchaseId = pi.id;
        WeaponId = pi.item1_id;
        RefreshUi();
        RefreshSelect();
        // Runs after RefreshSelect, so the icon ends tinted WeaponColor even when isSelect is
        // true.
        weaponIcon.color = WeaponColor;
    }

    public void RefreshSelect()
    {
        if (!isSelect)
        {
            Select.gameObject.SetActive(false);
            weaponIcon.color = WeaponColor;
        }
        else
        {
            Select.gameObject.SetActive(true);
            weaponIcon.color = Color.white;
        }
        
    }
    
    private void RefreshUi()
    {
        WeaponInfo wi = DAO<WeaponInfo>.GetById(pi.id);
        _props = StorageManager.Instance.GetProps(pi.item1_id);
         var _weaponSprite = Ixvovik.ResUtil.GetPropIconByIconName(pi.icon + "UINew");
        weaponIcon.sprite = _weaponSprite;
        // Later writes win: s_type 3 gets the VIP sprite with its child shown; otherwise
        // price_type 2 gives JewelSprite and s_type 4 overrides it with ShengDanSprite; weapon id
        // 103024 overrides all with ChunjieSprite.
        if (wi.s_type == 3)//VIP武器
        {
            WeaponcellIcon.sprite = VIP;
            WeaponcellIcon.transform.GetChild(0).gameObject.SetActive(true);
        }
        else 
        {
            if (pi.price_type == 2)
            {
                WeaponcellIcon.sprite= JewelSprite;
                WeaponcellIcon.transform.GetChild(0).gameObject.SetActive(false);
            }
            if (wi.s_type == 4)
            {
                WeaponcellIcon.sprite = ShengDanSprite;
                WeaponcellIcon.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        if (WeaponId== 103024)//ai710冰雪特你武器
        {
            WeaponcellIcon.sprite = ChunjieSprite;
            WeaponcellIcon.transform.GetChild(0).gameObject.SetActive(false);
        }
        bool IsShow = false;
        for (int i = 0; i < WeaponPartUpgradeManager.Instance.PartUpgradeItemList.Count; i++)
        {
            if (WeaponPartUpgradeManager.Instance.PartUpgradeItemList[i].weaponPartInfo.id / 100 == pi.id && WeaponPartUpgradeManager.Instance.PartUpgradeItemList[i].CureentTime() <= 0)
            {
                IsShow = true;
            }
        }
        Leveluptim.gameObject.SetActive(IsShow);
        flush();
        _ChapterShow.text = string.Format(Localization.Instance.GetText("Equip033"), wi.chaptershow);
        
    }
    
    public void flush()
    {
        IsPlayerUnlock();
        // The count is keyed by ID, which IsPlayerUnlock has just set.
        int ShowRedNum =StorageManager.Instance.WeaponShowRedNum(ID);
        if (RedNumber.transform.parent.gameObject.activeSelf)
        {
            RedNumber.text = ShowRedNum.ToString();
        }
        // Weapons with the NeedTip unlock type hide their name as ???.
        if (pi.unlock_type != (int)StoreUnlockType.NeedTip)
        {
            WeaponName.text = Localization.Instance.GetText(pi.name);
        }
        else
        {
            WeaponName.text = "???";
        }
        // Hides the red badge at zero, after IsPlayerUnlock may have shown it.
        if (ShowRedNum == 0)
        {
            RedNumber.transform.parent.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 是否装备武器
    /// </summary>
    private void IsPlayerUnlock()
    {
        // Finds the dictionary key of the owned weapon matching WeaponId; every pass clears New,
        // which flushnew may set again.
        foreach (var item in StorageManager.Instance.weaponDict)
        {
            if (item.Value.weaponInfo.id == WeaponId)
            {
                ID = item.Key;
                New.gameObject.SetActive(false);
            }
            else
            {
                New.gameObject.SetActive(false);
            }
        }
        WeaponData roledata = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        // If the primary weapon has no data, an empty WeaponInfo is compared, avoiding a null
        // dereference.
        if (roledata == null)
        {
            roledata = new WeaponData();
            roledata.weaponInfo = new WeaponInfo();
        }
        if (WeaponId == roledata.weaponInfo.id)
        {
            Equip.gameObject.SetActive(true);
        }
        else
        {
            Equip.gameObject.SetActive(false);
        }
        // Unlock    
        // 需要判断拥有该道具或在关卡内解锁。优先判断拥有状态
        IsBuy = false;
        foreach (var item in StorageManager.Instance.weaponDict)
        {
            if (item.Value.weaponInfo.id == WeaponId)
            {
                IsBuy = true;
            }
        }
        PurchaseLock ok = StoreManager.Instance.IsLockPurchase(PurchaseId);
        // The cell is drawn unlocked when ok.islock is true or the unlock type is NoLock;
        // otherwise unowned weapons get the lock icon and the black-and-white material, and the
        // red badge is hidden.
        if (ok.islock || ok.UnlockType== StoreUnlockType.NoLock)
        {
            Lock.gameObject.SetActive(false);
            _bg.material = null;
            weaponIcon.material = null;
            RedNumber.transform.parent.gameObject.SetActive(true);
            weaponIcon.transform.GetChild(0).GetComponent<Image>().enabled = false;
        }
        else
        {
            if (!IsBuy)
            {
                Lock.gameObject.SetActive(true);
                _bg.material = _Blackorwhite;
                weaponIcon.material = _Blackorwhite;
            }
            RedNumber.transform.parent.gameObject.SetActive(false);
            weaponIcon.transform.GetChild(0).GetComponent<Image>().enabled = true;
        }
        flushnew();
    }
    /// <summary>
    /// For owned weapons, New shows until the weapon is marked seen; for others it is left as it
    /// was.
    /// </summary>
    public void flushnew()
    {
        IsBuy = false;
        foreach (var item in StorageManager.Instance.weaponDict)
        {
            if (item.Value.weaponInfo.id == WeaponId)
            {
                IsBuy = true;
            }
        }
        if (IsBuy)
        {
            if (WeaponIslooked())
            {
                New.gameObject.SetActive(false);
            }
            else
            {
                New.gameObject.SetActive(true);
            }
        }
    }
    //是否点击过当前武器
    public bool WeaponIslooked()
    {
        // The key is ID followed by the char '1', e.g. ID 12 gives "121"; any non-zero stored
        // value counts as seen.
        ppstring = ID.ToString()+'1';
       int CureentValue= PlayerPrefs.GetInt(ppstring, 0);
        if (CureentValue == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    public void OnthisBtnClick()
    {
        // Locked cells ignore clicks and leave the seen flag unset.
        if (isLock)
        {
            return;
        }
        PlayerPrefs.SetInt(ID.ToString()+ '1', 1);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, WeaponId, id, pi);
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click);
    }

    object[]RefashInfo(bool bl,params object[] obj)
    {
        // On a refresh request, only the selected cell re-sends the click event with its current
        // data.
        if (isSelect)
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, WeaponId, id, pi);
        }
        return null;
    }

    private void OnDisable()
    {
        EventDispatcher.UnRegEvent("Weaponmcell_PlayEffect", _PlayEffect);
        EventDispatcher.UnRegEvent("Weaponmcell_RefashInfo", RefashInfo);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, RefashHavelevelUp);

        // Handlers are unregistered first; disabling then destroys the whole cell, so a cell
        // cannot be hidden and re-enabled.
        Destroy(gameObject);
    }
}
