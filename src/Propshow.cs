/*
 * Shows one purchasable item slot. init takes a goods id, looks up its PurchaseItem and sets the
 * icon. It shows how many the player owns from storage, or a red "0" when there are none. flush
 * then applies the highlight and equipped flags, and click broadcasts the slot's item.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class Propshow : MonoBehaviour
{
    public Image propimage;
    public Image Hightimage;
    public Text numbertext;
    public PurchaseItem _purchaseItem;
    private int _goodsId;
    private Color textcolor;
    public bool IsLight;
    public bool IsEquip;
    public Text equiptext;
    public Image Gray;
    public PropInfo propnum;
    public Image BG;
    public Sprite bg;
    public Image HightLightImage;
    public Sprite hightlightimage;

    /// <summary>
    /// Counts RefreshImage calls; init checks for zero so the background sprites are assigned only
    /// on the first init.
    /// </summary>
    private int _imageRefreshCount;

    void Start()
    {
        textcolor = numbertext.color;
        textcolor.a = 255f;
    }

    void Update()
    {
    }

    /// <summary>
    /// obj[0] must be a boxed int goods id, or the cast throws.
    /// </summary>
    public void init(params object[] obj)
    {
        if (_imageRefreshCount == 0)
        {
            RefreshImage();
        }

        _goodsId = (int)obj[0];
        RefreshUi();
    }

    private void RefreshImage()
    {
        _imageRefreshCount++;
        BG.sprite = bg;
        HightLightImage.sprite = hightlightimage;
    }

    public void RefreshUi()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        propimage.sprite = ResUtil.GetItemBigIconById(_purchaseItem.icon);

        // When the item is not in storage, info stays this fresh PropInfo, so propnum and the
        // click event carry an empty instance rather than null.
        PropInfo info = new PropInfo();
        if (StorageManager.Instance.consumableDict.ContainsKey(_purchaseItem.item1_id))
        {
            StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.item1_id, out info);
            numbertext.text = string.Empty + info.count;
            numbertext.color = Color.white;
        }
        else
        {
            numbertext.text = "0";
            numbertext.color = Color.red;
        }

        propnum = info;
        flush();
    }

    /// <summary>
    /// Callers set IsLight and IsEquip, then call flush. An equipped slot shows the label and gray
    /// overlay and disables the Button on propimage.
    /// </summary>
    public void flush()
    {
        if (IsLight)
        {
            Hightimage.enabled = true;
        }
        else
        {
            Hightimage.enabled = false;
        }

        if (IsEquip)
        {
            equiptext.gameObject.SetActive(true);
            Gray.enabled = true;
            propimage.transform.GetComponent<Button>().interactable = false;
        }
        else
        {
            equiptext.gameObject.SetActive(false);
            Gray.enabled = false;
            propimage.transform.GetComponent<Button>().interactable = true;
        }
    }

    public void click()
    {
        // The sibling index tells listeners which slot in the parent was clicked.
        EventDispatcher.SendEvent("PropItem", _purchaseItem, transform.GetSiblingIndex(), propnum);
    }
}
