/*
 * Shows a player avatar fetched through ImageCacheManager behind a loading indicator, plus an
 * optional VIP label and background.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class PlayerIconWidget : MonoBehaviour
{
    public Image _icon;
    public Image _loading;
    public Text _vip;
    public Image _vipBgImg;
    private int _taskId;
    private Label _vipLab;

    private void Awake()
    {
        _loading.gameObject.SetActive(false);
        if (_vip != null)
        {
            _vipLab = _vip.gameObject.GetComponent<Label>();
        }
    }

    /// <summary>
    /// Cancels a pending download when the widget is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        ClearTask();
    }

    /// <summary>
    /// A positive id means a download task started, so the previous task is cancelled first; vip
    /// above 0 shows the localized charge008 text and background, 0 hides the background, and the
    /// default -1 leaves them unchanged.
    /// </summary>
    public void Refresh(string url, int vip = -1)
    {
        _loading.gameObject.SetActive(true);
        int id = ImageCacheManager.Instance.GetPlayerIcon(url, OnGetIconFinish);
        if (id > 0)
        {
            ClearTask();
            _taskId = id;
        }
        if (vip > 0)
        {
            if (_vip != null)
            {
                _vip.text = string.Format(Localization.Instance.GetText("charge008"), vip);
            }
			if(_vipLab != null)
			{
				_vipLab.Text =_vip.text;
			}
            if (_vipBgImg != null)
            {
                _vipBgImg.gameObject.SetActive(true);
            }
        }
        else if (vip == 0)
        {
            if (_vipBgImg != null)
            {
                _vipBgImg.gameObject.SetActive(false);
            }
        }
    }

    private void ClearTask()
    {
        if (_taskId > 0)
        {
            ImageCacheManager.Instance.RemoveDownloadTask(_taskId);
        }
    }

    /// <summary>
    /// On failure or a null sprite, the default player icon is used if ImageCache exists; the
    /// loading indicator is hidden in every case.
    /// </summary>
    private void OnGetIconFinish(GetImageErrCode ec, Sprite sp)
    {
        if (ec == GetImageErrCode.Success && sp != null)
        {
            _icon.overrideSprite = sp;
        }
        else if (ImageCache.Instance != null)
        {
            _icon.overrideSprite = ImageCache.Instance.GetSpriteByPath(ResUtil.GetCommonPath(ResUtil.CommonPathType.frame_photo_and_equip) + "icon_default_player");
        }
        _loading.gameObject.SetActive(false);
    }
}
