/*
 * A rotating banner on a ScrollRect that shows one IconObj entry at a time. It fades the current
 * entry in and the others out, and tints the matching indicator. Update advances CurShow every 10
 * seconds unless a press is in progress. A horizontal drag of more than 30 pixels chooses the next
 * or previous entry, which is applied when the pointer is released. The jieriobj entry is removed
 * once weapon 104024 is owned: at start, if storage already holds it, or later on the buy-success
 * event.
 */
using UnityEngine;
using Ixvovik;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ScrBarCtrl : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerClickHandler, IDragHandler, IDropHandler
{
    ScrollRect sr;
    public Color color;
    public GameObject obj;
    public GameObject jieriobj;
    public List<GameObject> IconObj = new List<GameObject>();
    public CanvasGroup group;
    public CanvasGroup groupWeapon;
    /// <summary>
    /// Index into both IconObj and Icon of the entry being shown; it starts at 1, so Start first
    /// shows the second entry.
    /// </summary>
    int CurShow = 1;
    float WaiteTime = 10;
    float value;
    public List<Image> Icon = new List<Image>();
    bool IsChangeWeapon;
    /// <summary>
    /// Pending swipe direction: 0 is none, 1 is next (drag left) and 2 is previous (drag right). It
    /// is consumed and cleared on pointer up.
    /// </summary>
    int cv;
    bool IsCanUpdata = true;
    bool IsCanClick = true;
    // Use this for initialization
    void Start()
    {
        sr = gameObject.GetComponent<ScrollRect>();
        sr.onValueChanged.AddListener(onValueChanged);
        ChangeShowIcon();
        EventDispatcher.RegEvent(UIEventKeyDef.UI_BUY_WEAPON_SUCCESS, OnBuyWeaponSuccess);

        var data = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(104024);
        if (data != null)
            Close(jieriobj);

    }
    object[] OnBuyWeaponSuccess(bool hascallback, object[] options)
    {
        PurchaseItem purchaseItem=(PurchaseItem)options[0];
        // Only a purchase of item 104024 removes the jieriobj entry.
        if (purchaseItem != null && purchaseItem.id==104024)
        {
            Close(jieriobj);
        }
        return null;
    }
    void onValueChanged(Vector2 arg0)
    {
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_BUY_WEAPON_SUCCESS, OnBuyWeaponSuccess);
    }

    // Update is called once per frame
    void Update()
    {

        if (!IsCanUpdata)
        {
            return;
        }

        WaiteTime -= Time.deltaTime;
        if (WaiteTime <= 0)
        {
            WaiteTime = 10;
            ChangeShowIcon();
            // ChangeShowIcon runs before the increment, so each tick shows the index CurShow holds
            // and only then advances it. With 3 entries the index cycles 0, 1, 2, 0.
            CurShow++;
            if (CurShow > IconObj.Count - 1)
            {
                CurShow = 0;
            }
        }
    }

    /// <summary>
    /// 切换显示
    /// </summary>
    public void ChangeShowIcon()
    {
        // Icon is indexed with the same i, so it needs at least as many entries as IconObj.
        for (int i = 0; i < IconObj.Count; i++)
        {
            if (i == CurShow)
            {
                IconObj[i].GetComponent<CanvasGroup>().DOFade(1, 0.5f);
                Icon[i].color = color;
            }
            else
            {
                IconObj[i].GetComponent<CanvasGroup>().DOFade(0, 0.5f);
                Icon[i].color = Color.white;
            }
        }
    }

    /// <summary>
    /// 关闭显示
    /// </summary>
    public void Close(GameObject obj)
    {
        // Removes the entry, hides every indicator image, and restarts the rotation from index 0.
        if (IconObj.Contains(obj))
            IconObj.Remove(obj);
        for (int i = 0; i < Icon.Count; i++)
        {
            Icon[i].gameObject.SetActive(false);
        }

        CurShow = 0;
        ChangeShowIcon();
    }

    /// <summary>
    /// 点击
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        // For example, with 3 entries and CurShow 0, a right drag (cv 2) wraps to 2. Either swipe
        // also restarts the 10-second timer.
        if (cv == 2)
        {
            CurShow--;
            if (CurShow < 0)
            {
                CurShow = IconObj.Count - 1;
            }
            ChangeShowIcon();       
            WaiteTime = 10;
        }

        if (cv == 1)
        {
            CurShow++;
            if (CurShow > IconObj.Count - 1)
            {
                CurShow = 0;
            }
            ChangeShowIcon();
            WaiteTime = 10;
        }

        cv = 0;

        // Without a swipe the timer keeps its partial value, and the banner group's alpha snaps to
        // 1 or 0 around the 0.5 midpoint.
        if (WaiteTime != 10)
            group.alpha = group.alpha > 0.5f ? 1 : 0;

         IsCanUpdata = true;
        IsCanClick = true;
    }

    /// <summary>
    /// 按下鼠标
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        value = eventData.position.x;
        IsCanUpdata = false;

        if (CurShow == 0)
            IsChangeWeapon = true;
        else
            IsChangeWeapon = false;
        
    }
    public void OnPointerClick(PointerEventData eventData)
    {

        if (obj.activeSelf)
        {
            if (group.alpha == 0 && IsCanClick)
            {
            }
        }

    }



    public void OnDrag(PointerEventData eventData)
    {

        if (IconObj.Count == 1)
        {
            return;
        }

        if (value - eventData.position.x > 30)
        {
            cv = 1;
        }
        if (value - eventData.position.x < -30)
        {
            cv = 2;
        }


        float Dragvalue = Mathf.Abs(value - eventData.position.x);

        if (IsChangeWeapon)
        {
        }
        else
        {        
            // Fades the group by 1/2000 per pixel of drag, capped at 0.2: a 200-pixel drag gives
            // alpha 0.9, and 400 pixels or more gives 0.8. This applies only when the press began
            // while an entry other than index 0 was showing.
            group.alpha = 1 - (Dragvalue / 2000 > 0.2f ? 0.2f : Dragvalue / 2000);
        }

        if (Dragvalue > 50)
        {
            // A drag beyond 50 pixels blocks clicks until the pointer is released or dropped.
            IsCanClick = false;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        IsCanClick = true;
    }
}
