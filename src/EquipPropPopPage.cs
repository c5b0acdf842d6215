/*
 * Popup for putting one PurchaseItem, passed as options[0], into one of two skill slots. RefashUI
 * looks up the role's primarySkill and secondarySkill ids in consumableDict and fills each slot
 * with an icon, a count and a localized name, or with the NoEquip text when the slot is empty;
 * IsPrimary and IsSecondary record which slots are filled. ClickItem stores the chosen slot in pos
 * and shows the equip, change, swap or equipped controls for it. It must run before EquipBtnClick
 * or ChangeBtnClicked, which send ReqItemSkillChange with slot number pos + 1, and on success
 * refresh the popup and broadcast BuyItemChangeInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class EquipPropPopPage : PopPageBase
{
    private PurchaseItem item;
    public Image PropIcon;
    public Text PropCountText;
    public Text PropNameText;
    /// <summary>
    /// Overwritten by TryGetValue in RefashUI; on a miss it is reset to an empty PropInfo, so the
    /// id lookup that follows still has an object to read.
    /// </summary>
    private PropInfo propinfo = new PropInfo();
    public Button EquipBtn;
    public Button ChangeBtn;
    public Image HightLight;
    public Text Equiped;
    public Button JiaoHuanbtn;
    /// <summary>
    /// Float copy of the first slot's stack count, used only for the label text.
    /// </summary>
    private float count;

    public bool IsPrimary;
    public bool IsPrimaryLight;
    //第二栏
    public Image PropIcon2;
    public Text PropCountText2;
    public Text PropNameText2;
    private PropInfo propinfo2 = new PropInfo();
    public Button EquipBtn2;
    public Button ChangeBtn2;
    public Image HightLight2;
    public Text Equiped2;
    /// <summary>
    /// Slot chosen in ClickItem, where 0 is the first slot; the click handlers test only pos == 0,
    /// so any other value, including the initial -1, takes their second-slot branch.
    /// </summary>
    private int pos = -1;
    public Button JiaoHuanbtn2;
    private float count2;
    public bool IsSecondary;
    public bool IsSecondaryLight;
    /// <summary>
    /// Localization key shown as the name of an empty slot.
    /// </summary>
    public string NoEquipDesc = "NoEquip";

    void Start()
    {

    }


    void Update()
    {

    }
    public override void Init(params object[] options)
    {
        item = (PurchaseItem)options[0];

        RefashUI();
    }

    public void RefashUI()
    {
        // All six slot widgets start hidden, so a slot emptied since the last refresh does not
        // show its old icon or count; the IsPrimary and IsSecondary blocks below turn them back
        // on.
        PropIcon.enabled = false;
        PropCountText.enabled = false;
        PropNameText.enabled = false;
        PropIcon2.enabled = false;
        PropCountText2.enabled = false;
        PropNameText2.enabled = false;
        // A lookup miss sets the out value to null, which the null tests below use to detect an
        // empty slot.
        StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, out propinfo);
        StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, out propinfo2);
        if (propinfo != null)
        {
            IsPrimary = true;
        }
        else
        {
            IsPrimary = false;
            propinfo = new PropInfo();
        }
        if (propinfo2 != null)
        {
            IsSecondary = true;
        }
        else
        {
            IsSecondary = false;
            propinfo2 = new PropInfo();
        }
        PurchaseItem primaryItem = null;
        // The slot widgets get new content only when the id resolves to a PurchaseItem row.
        primaryItem = DAO<PurchaseItem>.GetById(propinfo.id);
        if (primaryItem != null)
        {

            PropIcon.sprite = ResUtil.GetItemBigIconById(primaryItem.icon);
            count = propinfo.count;
            PropCountText.text = count.ToString();
            PropNameText.text = Localization.Instance.GetText(primaryItem.name);
        }

        PurchaseItem secondaryItem = null;
        secondaryItem = DAO<PurchaseItem>.GetById(propinfo2.id);
        if (secondaryItem != null)
        {
            PropIcon2.sprite = ResUtil.GetItemBigIconById(secondaryItem.icon);
            count2 = propinfo2.count;
            PropCountText2.text = count2.ToString();
            PropNameText2.text = Localization.Instance.GetText(secondaryItem.name);
        }

        if (IsPrimary)
        {
            PropIcon.enabled = true;
            PropCountText.enabled = true;
            PropNameText.enabled = true;

        }
        else
        {
            // An empty slot shows only its name label, rewritten to the NoEquip text.
            PropNameText.enabled = true;
            PropNameText.text = Localization.Instance.GetText(NoEquipDesc);
        }
        if (IsSecondary)
        {
            PropIcon2.enabled = true;
            PropCountText2.enabled = true;
            PropNameText2.enabled = true;

        }
        else
        {
            PropNameText2.enabled = true;
            PropNameText2.text = Localization.Instance.GetText(NoEquipDesc);
        }
    }

    public override void Close()
    {
        base.Close();
    }

    public void ClickItem(int index)
    {
       pos = index;

        if (index == 0)//第一栏
        {
            this.HightLight.gameObject.SetActive(true);
            this.HightLight2.gameObject.SetActive(false);
            // Change is offered when the slot is filled and Equip when it is empty; the other
            // slot's buttons and both swap buttons are hidden, and the checks below can override
            // this.
            ChangeBtn.gameObject.SetActive(IsPrimary);
            EquipBtn.gameObject.SetActive(!IsPrimary);
            ChangeBtn2.gameObject.SetActive(false);
            EquipBtn2.gameObject.SetActive(false);
            JiaoHuanbtn.gameObject.SetActive(false);
            JiaoHuanbtn2.gameObject.SetActive(false);

            // If the popup's item already sits in this slot, the Equipped marker takes the place
            // of both action buttons.
            if (item.id == UserRoleManager.Instance.userRoleInfo.srvData.primarySkill)
            {
                Equiped.gameObject.SetActive(true);
                Equiped2.gameObject.SetActive(false);
                ChangeBtn.gameObject.SetActive(false);
                EquipBtn.gameObject.SetActive(false);
            }
            else
            {
                Equiped.gameObject.SetActive(false);
                Equiped2.gameObject.SetActive(false);
            }

            // If the item is in the other slot, this slot's swap button is shown. Example: primary
            // 5, secondary 7, item 7, first slot clicked: Change shows because the slot is filled,
            // and JiaoHuanbtn shows too.
            if (item.id == UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill)//是不是装备中的二号
            {
                JiaoHuanbtn.gameObject.SetActive(true);
                JiaoHuanbtn2.gameObject.SetActive(false);
            }
        }
        else
        {
            // Mirrors the first slot: highlight, Change or Equip by IsSecondary, the Equipped
            // marker when the item is the secondary, and the swap button when it is the primary.
            this.HightLight2.gameObject.SetActive(true);
            this.HightLight.gameObject.SetActive(false);
            ChangeBtn2.gameObject.SetActive(IsSecondary);
            EquipBtn2.gameObject.SetActive(!IsSecondary);
            ChangeBtn.gameObject.SetActive(false);
            EquipBtn.gameObject.SetActive(false);
            JiaoHuanbtn.gameObject.SetActive(false);
            JiaoHuanbtn2.gameObject.SetActive(false);

            if (item.id == UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill)
            {
                Equiped2.gameObject.SetActive(true);
                Equiped.gameObject.SetActive(false);
                ChangeBtn2.gameObject.SetActive(false);
                EquipBtn2.gameObject.SetActive(false);
            }
            else
            {
                Equiped2.gameObject.SetActive(false);
                Equiped.gameObject.SetActive(false);
            }
            if (item.id == UserRoleManager.Instance.userRoleInfo.srvData.primarySkill)
            {
                JiaoHuanbtn2.gameObject.SetActive(true);
                JiaoHuanbtn.gameObject.SetActive(false);
            }
        }

    }


    public void EquipBtnClick()
    {
        PropInfo propinfo = new PropInfo();
        StorageManager.Instance.consumableDict.TryGetValue(item.id, out propinfo);
        int thecount = propinfo.count;
        // The count sent is the player's holding capped at 99, so holding 150 sends 99 and holding
        // 40 sends 40.
        if (thecount > 99)
        {
            thecount = 99;
        }
        if (pos == 0)//装备在第一栏
        {
            // The UI slot index 0 is sent as slot 1. On success the popup is redrawn, the first
            // slot's buttons and highlight are hidden, and BuyItemChangeInfo tells listeners to
            // refresh; the failure callback is empty, so a failed request leaves the popup as it
            // was.
            StorageManager.Instance.ReqItemSkillChange(item.id, UserRoleManager.Instance.userRoleInfo.srvData.id, pos + 1, thecount, () => { RefashUI(); ChangeBtn.gameObject.SetActive(false); EquipBtn.gameObject.SetActive(false); HightLight.gameObject.SetActive(false); JiaoHuanbtn.gameObject.SetActive(false); EventDispatcher.SendEvent("BuyItemChangeInfo"); }, (ec, em) =>
            {
            });
        }
        else
        {//装备在第二栏
            // Same request for the second slot, sent as slot 2, hiding the second slot's controls
            // on success.
            StorageManager.Instance.ReqItemSkillChange(item.id, UserRoleManager.Instance.userRoleInfo.srvData.id, pos + 1, thecount, () => { RefashUI(); ChangeBtn2.gameObject.SetActive(false); EquipBtn2.gameObject.SetActive(false); HightLight2.gameObject.SetActive(false); JiaoHuanbtn2.gameObject.SetActive(false); EventDispatcher.SendEvent("BuyItemChangeInfo"); }, (ec, em) =>
            {
            });
        }
    }

    public void ChangeBtnClicked()//换物品
    {
        PropInfo propinfo = new PropInfo();
        StorageManager.Instance.consumableDict.TryGetValue(item.id, out propinfo);
        int thecount = propinfo.count;
        if (thecount > 99)
        {
            thecount = 99;
        }
        // The current ids and counts are read before any request is sent, so the swap requests
        // below use the values from before the change.
        int ifID = UserRoleManager.Instance.userRoleInfo.srvData.primarySkill;
        int ifcount = UserRoleManager.Instance.userRoleInfo.GetPrimarySkillCount();
        int ifS = UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill;
        int ifScount = UserRoleManager.Instance.userRoleInfo.GetSecondarySkillCount();
        if (pos == 0)//替换的是第一栏
        {
            //两个都有装备
            if (UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill == item.id && UserRoleManager.Instance.userRoleInfo.srvData.primarySkill != 0)
            {
                // Both slots are filled and the selected item is the secondary. Both are cleared
                // with count 0, then the old primary goes into slot 2 and the old secondary into
                // slot 1, each with its own count.
                StorageManager.Instance.ReqItemSkillChange(ifS, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, 0, () => { }, (ec, em) =>
                {
                });

                StorageManager.Instance.ReqItemSkillChange(ifID, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, 0, () => { }, (ec, em) =>
                {
                });


                StorageManager.Instance.ReqItemSkillChange(ifID, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, ifcount, () => { }, (ec, em) =>
                {
                });

                // Only this last request redraws the popup and sends BuyItemChangeInfo; the three
                // requests before it have empty callbacks.
                StorageManager.Instance.ReqItemSkillChange(ifS, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, ifScount, () => {
                    RefashUI();
                    ChangeBtn.gameObject.SetActive(false);
                    EquipBtn.gameObject.SetActive(false);
                    HightLight.gameObject.SetActive(false);
                    Equiped.gameObject.SetActive(false);
                    JiaoHuanbtn.gameObject.SetActive(false);
                    EventDispatcher.SendEvent("BuyItemChangeInfo");
                }, (ec, em) =>
                {
                });
            }
            else
            {//那个没有装备把两个都除了之后替换主要的，然后把次要的补进去
                // The selected item is cleared from slot 2 if it sits there, then placed in slot 1,
                // which releases the skill that held it.
                if (ifS == item.id)
                {
                    StorageManager.Instance.ReqItemSkillChange(item.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, 0, () => { }, (ec, em) =>
                    {
                    });
                }
                // Here thecount is the capped holding of the selected item, while the swap branch
                // resends each skill's own count from GetPrimarySkillCount and
                // GetSecondarySkillCount.
                StorageManager.Instance.ReqItemSkillChange(item.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, thecount, () => { RefashUI(); ChangeBtn.gameObject.SetActive(false); EquipBtn.gameObject.SetActive(false); HightLight.gameObject.SetActive(false); Equiped.gameObject.SetActive(false); JiaoHuanbtn.gameObject.SetActive(false); EventDispatcher.SendEvent("BuyItemChangeInfo"); }, (ec, em) =>
                {
                });
            }
        }
        else//（替换的第二栏）
        {
            // Example: primary 5 with count 3, secondary 7 with count 2, item 5, second slot
            // clicked: both slots are cleared, then 7 goes into slot 1 with 2 and 5 into slot 2
            // with 3.
            if (UserRoleManager.Instance.userRoleInfo.srvData.primarySkill == item.id && UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill != 0)
            {
                // Mirror of the first-slot swap, for the primary selected: both slots are
                // cleared, then the old secondary goes into slot 1 and the old primary into slot 2.
                StorageManager.Instance.ReqItemSkillChange(ifID, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, 0, () => { }, (ec, em) =>
                {
                });

                StorageManager.Instance.ReqItemSkillChange(ifS, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, 0, () => { }, (ec, em) =>
                {
                });

                StorageManager.Instance.ReqItemSkillChange(ifS, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, ifScount, () => { }, (ec, em) =>
                {
                });

                StorageManager.Instance.ReqItemSkillChange(ifID, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, ifcount, () => {
                    RefashUI();
                    ChangeBtn2.gameObject.SetActive(false);
                    EquipBtn2.gameObject.SetActive(false);
                    HightLight2.gameObject.SetActive(false);
                    Equiped2.gameObject.SetActive(false);
                    JiaoHuanbtn2.gameObject.SetActive(false);
                    EventDispatcher.SendEvent("BuyItemChangeInfo");
                }, (ec, em) =>
                {
                });
            }
            else
            {
                // The selected item is cleared from slot 1 if it sits there, then placed in slot 2,
                // which releases the skill that held it.
                if (ifID == item.id)
                {
                    StorageManager.Instance.ReqItemSkillChange(item.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, 0, () => { }, (ec, em) =>
                    {
                    });
                }

                // Success works like the first-slot path, but it hides the second slot's controls.
                StorageManager.Instance.ReqItemSkillChange(item.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, thecount, () => { RefashUI(); ChangeBtn2.gameObject.SetActive(false); EquipBtn2.gameObject.SetActive(false); HightLight2.gameObject.SetActive(false); Equiped2.gameObject.SetActive(false); JiaoHuanbtn2.gameObject.SetActive(false); EventDispatcher.SendEvent("BuyItemChangeInfo"); }, (ec, em) =>
                {
                });
            }
        }
    }
}
