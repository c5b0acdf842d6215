/*
 * Shows the two equip slots for the player's primary and secondary skill items, and lets the
 * player put a chosen item into either slot. Init stores the chosen item and draws both slots from
 * the role's server data and the consumable stock. ClickItem1 and ClickItem2 send change requests
 * for their slot through StorageManager and lock every button straight away. Only a successful
 * reply redraws the slots, broadcasts "EquipPopPage_ClickItem" and plays the scale animation on
 * that slot's marker.
 */
using DG.Tweening;
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;

public class EquipPopPage : PopPageBase
{


    public Image item1icon;
    public Text item1num;
    public Image item2icon;
    public Text item2num;
    /// <summary>
    /// Sprite put on an empty slot's icon, which is then also hidden.
    /// </summary>
    public Sprite defute;
    /// <summary>
    /// Item the player chose to equip; set from the first Init option and sent as the new item by
    /// both click handlers.
    /// </summary>
    public PurchaseItem pi;
    /// <summary>
    /// Each of these buttons is made non-interactable as soon as either slot is clicked, before any
    /// server reply arrives.
    /// </summary>
    public Button[] btn;
    public Text item1Name;
    public Text item2Name;
    /// <summary>
    /// Final scale that a slot marker tweens to over Speed seconds, after the marker first snaps to
    /// scale 1 in 0.05 s.
    /// </summary>
    public float Scale = 0.85f;
    public float Speed = 0.2f;

    /// <summary>
    /// Markers for slot 1 and slot 2, activated and animated only after a successful change.
    /// </summary>
    public Transform Item1Pos;
    public Transform Item2Pos;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }

    public override void Init(params object[] options)
    {
        // options[0] must be a PurchaseItem; a missing or differently typed argument throws here.
        pi = (PurchaseItem)options[0];
        RefreshUi();
    }

    public void RefreshUi()
    {
        // A skill id of 0 means the slot is empty; any other id is looked up in the PurchaseItem
        // table for its icon and name.
        if (UserRoleManager.Instance.userRoleInfo.srvData.primarySkill != 0)
        {
            item1icon.sprite = ResUtil.GetItemBigIconById(DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill).icon);
            item1icon.enabled = true;
            PropInfo tmpPi = new PropInfo();
            // When the item is not in the consumable stock, a new PropInfo is used so the count
            // shows its default.
            if (!StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, out tmpPi))
            {
                tmpPi = new PropInfo();
            }

            // Counts above 999 are capped for display, so a stock of 1500 shows as 999.
            item1num.text = (tmpPi.count > 999 ? 999 : tmpPi.count).ToString();
            item1Name.text = Localization.Instance.GetText(DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill).name);
        }
        else
        {
            item1icon.sprite = defute;
            item1icon.enabled = false;
            item1num.text = string.Empty;
            item1Name.text = string.Empty;
        }
        if (UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill != 0)
        {
            item2icon.sprite = ResUtil.GetItemBigIconById(DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill).icon);
            item2icon.enabled = true;
            PropInfo tmpPi = new PropInfo();
            if (!StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, out tmpPi))
            {
                tmpPi = new PropInfo();
            }

            item2num.text = (tmpPi.count > 999 ? 999 : tmpPi.count).ToString();
            item2Name.text = Localization.Instance.GetText(DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill).name);
        }
        else
        {
            item2icon.sprite = defute;
            item2icon.enabled = false;
            item2num.text = string.Empty;
            item2Name.text = string.Empty;
        }
    }

    public override void Close()
    {

        base.Close();
    }

    public void ClickItem1()
    {

        if (UserRoleManager.Instance.userRoleInfo.srvData.primarySkill != 0)
        {

            // The item already in slot 1 is sent first with count 0 and no-op callbacks. The new
            // item's request follows at once and does not wait for this reply.
            StorageManager.Instance.ReqItemSkillChange(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, 0, delegate () { }, delegate (int ec, string em) { });
            PropInfo tmpPi = new PropInfo();
            StorageManager.Instance.consumableDict.TryGetValue(pi.id, out tmpPi);
            // Current stock of the chosen item, sent along with the change request.
            int tempdata = tmpPi.count;
            // The third argument is the slot number: 1 here and 2 in ClickItem2. Only the success
            // callback updates the page; a failure changes nothing.
            StorageManager.Instance.ReqItemSkillChange(pi.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, tempdata, delegate ()
            {
                    RefreshUi();
                EventDispatcher.SendEvent("EquipPopPage_ClickItem");

                // The marker snaps to full size, is activated, and then shrinks to Scale, for
                // example from 1 to 0.85 over 0.2 s with the defaults.
                Item1Pos.DOScale(1, 0.05f).OnComplete(delegate ()
                {
                    Item1Pos.gameObject.SetActive(true);
                    Item1Pos.DOScale(Scale, Speed);
                });
                }, delegate (int ec, string em) { });
        }
        else
        {
            // Empty slot: only the new item is sent, with no clearing request first.
            PropInfo tmpPi = new PropInfo();
            StorageManager.Instance.consumableDict.TryGetValue(pi.id, out tmpPi);
            int tempdata = tmpPi.count;
            StorageManager.Instance.ReqItemSkillChange(pi.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, tempdata, delegate ()
            {
                RefreshUi();
                EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                Item1Pos.DOScale(1, 0.05f).OnComplete(delegate ()
                {
                    Item1Pos.gameObject.SetActive(true);
                    Item1Pos.DOScale(Scale, Speed);
                });
            }, delegate (int ec, string em) { });
        }
        // Buttons are locked on every path, whether or not the request later succeeds.
        for (int i = 0; i < btn.Length; i++)
        {
            btn[i].interactable = false;
        }

        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Equip, true);
    }

    public void ClickItem2()
    {
        // Same flow as ClickItem1, but for slot 2: it uses secondarySkill and animates Item2Pos.
        if (UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill != 0)
        {
            StorageManager.Instance.ReqItemSkillChange(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, 0, delegate () { }, delegate (int ec, string em) { });
            PropInfo tmpPi = new PropInfo();
            StorageManager.Instance.consumableDict.TryGetValue(pi.id, out tmpPi);
            int tempdata = tmpPi.count;
            StorageManager.Instance.ReqItemSkillChange(pi.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, tempdata, delegate ()
            {
                RefreshUi();
                EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                Item2Pos.DOScale(1, 0.05f).OnComplete(delegate ()
                {
                    Item2Pos.gameObject.SetActive(true);
                    Item2Pos.DOScale(Scale, Speed);
                });
            }, delegate (int ec, string em) { });

        }
        else
        {
            PropInfo tmpPi = new PropInfo();
            StorageManager.Instance.consumableDict.TryGetValue(pi.id, out tmpPi);
            int tempdata = tmpPi.count;
            StorageManager.Instance.ReqItemSkillChange(pi.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, tempdata, delegate ()
            {
                RefreshUi();
                EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                Item2Pos.DOScale(1, 0.05f).OnComplete(delegate ()
                {
                    Item2Pos.gameObject.SetActive(true);
                    Item2Pos.DOScale(Scale, Speed);
                });
            }, delegate (int ec, string em) { });
        }
        for (int i = 0; i < btn.Length; i++)
        {
            btn[i].interactable = false;
        }

        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Equip, true);
    }
}
