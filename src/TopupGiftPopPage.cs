/*
 * Popup that downloads an image for the current language and shows it with close and buy buttons
 * once the download ends. Awake hides everything, Start shows a loading image and requests the
 * file, and the finish callback shows the image only on success while revealing the buttons in
 * either case. The pending task id is kept so the task can be removed on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopupGiftPopPage : PopPageBase
{
    public Image _imgContent;
    public Image _imgLoad;
    public Button _btnClose;
    public Button _btnBuy;


    int _taskId;

    void Awake()
    {
        _imgLoad.gameObject.SetActive(false);
        _imgContent.gameObject.SetActive(false);
        _btnClose.gameObject.SetActive(false);
        _btnBuy.gameObject.SetActive(false);
    }

    void Start()
    {
        Refresh();
    }

    void OnDestroy()
    {
        ClearTask();
    }

    void Refresh()
    {
        _imgLoad.gameObject.SetActive(true);

        // A positive id means a download task was created; the earlier task is removed before its
        // id is replaced.
        int taskId = Ixvovik.ImageCacheManager.Instance.GetADVImagePng(Ixvovik.HttpManager.Instance.CdnBase + string.Format("/event/recharge/first_award_{0}.png", Ixvovik.Localization.Instance.CurLanguage), OnGetAdImgFinish);
        if (taskId > 0)
        {
            ClearTask();
            _taskId = taskId;
        }
    }

    void OnGetAdImgFinish(Ixvovik.GetImageErrCode ec, Sprite sp)
    {

        // Both a success code and a non-null sprite are needed for the image to be shown.
        if (ec == Ixvovik.GetImageErrCode.Success && sp != null)
        {
            _imgContent.overrideSprite = sp;

            _imgContent.gameObject.SetActive(true);
        }
        else
        {
            _imgContent.gameObject.SetActive(false);
        }

        _btnClose.gameObject.SetActive(true);
        _btnBuy.gameObject.SetActive(true);
        _imgLoad.gameObject.SetActive(false);
    }

    void ClearTask()
    {
        if (_taskId > 0)
        {
            Ixvovik.ImageCacheManager.Instance.RemoveDownloadTask(_taskId);
        }
    }

    public void OnClickGo()
    {

    }

    public void OnClickClose()
    {
        Close();
    }
}
