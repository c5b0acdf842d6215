/*
 * Shows a friend's avatar and VIP badge in the friend list: Refresh passes the icon to
 * PlayerIconWidget with -1 and shows the badge only for a positive vip.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;
//好友列表里面玩家头像信息控件
public class FriendInfoWidget : MonoBehaviour
{
    public PlayerIconWidget _playerIconWidget;  //头像控件
    public Text _vipTxt;                        //Vip文字
    public Image _vipBg;                        //Vip背景
    public void Refresh(string icon, int vip)
    {
        _playerIconWidget.Refresh(icon, -1);
        //vip为0时 就是玩家则不显示Vip
        if (vip > 0)
        {
            _vipBg.gameObject.SetActive(true);
            // The vip value is the format argument for the localized "charge008" text.
            _vipTxt.text = string.Format(Localization.Instance.GetText("charge008"), vip);
        }
        else
        {
            _vipBg.gameObject.SetActive(false);
        }
    }
}
