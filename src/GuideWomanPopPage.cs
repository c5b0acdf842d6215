/*
 * A two-button popup whose Init accepts two shapes of option array. When the first option is a
 * string, options 0–3 set the title, description and button captions, and options 4 and 5 show or
 * hide the buttons. Options 6 and 7 then pick the click handlers: "Close" makes the left button
 * close the page, and "StorePageLe" sends the right button to the store scene. When the first
 * option is a WeaponInfo, the page keeps it. Its right button then sends the weapon with a
 * lose-weapon-system event before closing, and its left button only closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;
using DG.Tweening;

public class GuideWomanPopPage : PopPageBase {
 
    public Label Title;

    public Label Des;

    public Label LeftBtnText;

    public Label RightBtnText;

    public Button LeftBtn;

    public Button RightBtn;

    public GameObject _objItem;

    public RectTransform _rtItems;

    private WeaponInfo weaponInfo;

    public override void Init(params object[] options)
    {
        if (options[0] is string )
        {
            if (options[0] != null)
            {
                Title.Text = (string)options[0];
            }

            if (options[1] != null)
            {
                Des.Text = (string)options[1];
            }

            if (options[2] != null)
            {
                LeftBtnText.Text = (string)options[2];
               
            }

            if (options[3] != null)
            {
                RightBtnText.Text = (string)options[3];
            }

            if (options[4] != null)
            {
                LeftBtn.gameObject.SetActive((bool)options[4]);
                // Option 6 is read only when option 4 is true, so an array that hides the left
                // button may stop early; option 7 and option 5 work the same way.
                if ((bool)options[4] && (string)options[6] == "Close")
                {
                    NoGoStorePageLS();
                }
            }
            if (options[5] != null)
            {
                RightBtn.gameObject.SetActive((bool)options[5]);
                if ((bool)options[5] && (string)options[7] == "StorePageLe")
                {
                    GoStorePageLS();
                }
            }
        }

        // A string first option never matches this test, so at most one of the two branches
        // configures the page.
        if(options.Length >0 && options[0] is WeaponInfo)
        {
            weaponInfo = (WeaponInfo)options[0];
            Title.Text = (string)options[1];
            Des.Text = (string)options[2];
            LeftBtnText.Text = (string)options[3];
            RightBtnText.Text = (string)options[4];
            RightBtn.onClick.AddListener(RightBtnWeaponInfoClick);
            LeftBtn.onClick.AddListener(LeftBtnWeaponInfoClick);
        }
        
    }

    private void LeftBtnWeaponInfoClick()
    {
        Close();
    }

    private void RightBtnWeaponInfoClick()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_LosePage_GoLoseWeaponSystem, weaponInfo);
        Close();
    }

    private void GoStorePageLS()
    {
        RightBtn.onClick.AddListener(GoStorePageLSClick);
    }

    private void NoGoStorePageLS()
    {
        LeftBtn.onClick.AddListener(Close);
    }

    private void GoStorePageLSClick()
    {
        PageManager.Instance.GoScene("UIScene", "StorePageLS",2);
    }

    /// <summary>
    /// Instantiates a copy of the item template under the items container, keeping its local layout
    /// because worldPositionStays is false. It then activates the copy, initializes its reward
    /// widget and plays the coin sound.
    /// </summary>
    private void Add(int id ,int revId ,int num)
    {
        GameObject go = GameObject.Instantiate(_objItem);
        RectTransform rectTransform = go.GetComponent<RectTransform>();
        rectTransform.SetParent(_rtItems,false);
        go.SetActive(true);
        VipRewardsItemWidget control = go.GetComponent<VipRewardsItemWidget>();
        control.Init(id, revId, num);
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Getcoin);
    }

    public override void Close()
    {
        base.Close();
    }
}
