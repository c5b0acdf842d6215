/*
 * Shows the connection type and the last reported ping. The label, ping color and signal icon are
 * chosen by the device's reachability and by ping buckets. Refresh stores the ping and redraws;
 * Start draws once with whatever ping is stored. Before any Refresh, that ping is 0, so on Wi-Fi
 * the widget first shows "0ms" in green with the strongest Wi-Fi icon.
 */
using UnityEngine;
using UnityEngine.UI;

using Ixvovik;

public class NetworkWidget : MonoBehaviour {

    public Image _imgNetIcon;
    public Label _lbNet;
    public Label _lbPing;
    private int _currentPing;

	// Use this for initialization
	void Start () {
        RefreshUI();
	}

    /// <summary>
    /// The reachability is read again on every redraw, so the type shown follows the device even
    /// when the ping is unchanged.
    /// </summary>
    public void Refresh(int ping)
    {
        _currentPing = ping;
        RefreshUI();
    }

    private void RefreshUI()
    {
        int ping = _currentPing;
        // The three branches cover all three Unity reachability values, so every state sets the
        // label, color and icon.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // 无网络
            // 无连接文本显示黄色
            _lbNet.Key = "mp020";
            // While offline, the stored ping is ignored and "0ms" is shown.
            _lbPing.Text = "0ms";
            _lbPing.OriginalText.color = new Color(0xD2 / 255.0f, 0xE1 / 255.0f, 0xEB / 255.0f, 1.0f);

            _imgNetIcon.overrideSprite = ImageCache.Instance.GetSpriteByPath(ResUtil.GetCommonPath(ResUtil.CommonPathType.up_bar) + "icon_cellular_1");
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            // 使用Wifi
            _lbNet.Key = "mp011";
            _lbPing.Text = ping.ToString() + "ms";
            // Wi-Fi buckets: below 100 ms gives icon 4, 100 to 199 gives icon 3, and 200 or more
            // gives icon 2. For example, a ping of 150 shows icon_wifi_3 in orange.
            if(ping < 100)
            {
                // 1x绿色
                _lbPing.OriginalText.color = new Color(0x00 / 255.0f, 0xFF / 255.0f, 0x80 / 255.0f, 1.0f);
                _imgNetIcon.overrideSprite = ImageCache.Instance.GetSpriteByPath(ResUtil.GetCommonPath(ResUtil.CommonPathType.up_bar) + "icon_wifi_4");
            }
            else if (ping >= 100 && ping < 200)
            {
                // 1-2x橙色
                _lbPing.OriginalText.color = new Color(0xFF / 255.0f, 0xD3 / 255.0f, 0x4E / 255.0f, 1.0f);
                _imgNetIcon.overrideSprite = ImageCache.Instance.GetSpriteByPath(ResUtil.GetCommonPath(ResUtil.CommonPathType.up_bar) + "icon_wifi_3");
            }
            else
            {
                // 2x白色
                _lbPing.OriginalText.color = new Color(0xFF / 255.0f, 0xFF / 255.0f, 0xFF / 255.0f, 1.0f);
                _imgNetIcon.overrideSprite = ImageCache.Instance.GetSpriteByPath(ResUtil.GetCommonPath(ResUtil.CommonPathType.up_bar) + "icon_wifi_2");
            }
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            // 使用移动网络
            _lbNet.Key = "mp012";
            _lbPing.Text = ping.ToString() + "ms";
            // Same thresholds and colors as the Wi-Fi branch, but with the cellular icon set.
            if (ping < 100)
            {
                // 1x绿色
                _lbPing.OriginalText.color = new Color(0x00 / 255.0f, 0xFF / 255.0f, 0x80 / 255.0f, 1.0f);
                _imgNetIcon.overrideSprite = ImageCache.Instance.GetSpriteByPath(ResUtil.GetCommonPath(ResUtil.CommonPathType.up_bar) + "icon_cellular_4");
            }
            else if (ping >= 100 && ping < 200)
            {
                // 1-2x橙色
                _lbPing.OriginalText.color = new Color(0xFF / 255.0f, 0xD3 / 255.0f, 0x4E / 255.0f, 1.0f);
                _imgNetIcon.overrideSprite = ImageCache.Instance.GetSpriteByPath(ResUtil.GetCommonPath(ResUtil.CommonPathType.up_bar) + "icon_cellular_3");
            }
            else
            {
                // 2x白色
                _lbPing.OriginalText.color = new Color(0xFF / 255.0f, 0xFF / 255.0f, 0xFF / 255.0f, 1.0f);
                _imgNetIcon.overrideSprite = ImageCache.Instance.GetSpriteByPath(ResUtil.GetCommonPath(ResUtil.CommonPathType.up_bar) + "icon_cellular_2");
            }
        }
    }
}
