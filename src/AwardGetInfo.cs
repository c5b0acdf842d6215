//提示获得信息   签到.cs

using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AwardGetInfo : PopPageBase {

    /// <summary>
    /// Reward slot widgets; slot i reads the triplet at AwardList positions i*3, i*3+1 and i*3+2.
    /// </summary>
    public AllGameAwardItemWidgets[] alaiw;

    /// <summary>
    /// Looked up by name in Start; it stays null when no object named Sign7PopPage exists, which
    /// OnClickCancel checks.
    /// </summary>
    GameObject sign7Page;
    Dictionary<string, object> PropsShow = new Dictionary<string, object>();
    Dictionary<string, object> AwardItem = new Dictionary<string, object>();
    Ixvovik.NewbieSignAward _nsa;

    /// <summary>
    /// Flat list of 18 ints in (id, rev_id, num) order for each of the six items, rebuilt by every
    /// Init.
    /// </summary>
    List<int> AwardList = new List<int>();

    public GameObject Jewel;
    public GameObject Coin;
    /// <summary>
    /// Seconds left before Image_bla becomes clickable; it counts down from 1 and Init does not
    /// reset it.
    /// </summary>
    float time = 1f;
    public Button Image_bla;

    void Start()
    {
        sign7Page = GameObject.Find("Sign7PopPage");
    }

    void Update()
    {
        // Example: at 60 fps each frame removes about 0.0167, so the button is enabled after about
        // 60 frames.
        time -= Time.deltaTime;
        if (time <= 0)
        {
            Image_bla.interactable = true;
        }
    }



    /// <summary>
    /// Expects options[0] to be a NewbieSignAward, and flattens its six items so RefreshUI can
    /// index them by slot.
    /// </summary>
    public override void Init(params object[] options)
    {
        Ixvovik.NewbieSignAward nsa = (Ixvovik.NewbieSignAward)options[0];
        _nsa = nsa;
        // Cleared first so that repeated Init calls do not append past the 18 entries that slot
        // indexing assumes.
        AwardList.Clear();
        AwardList.Add(_nsa.item1_id);
        AwardList.Add(_nsa.item1_rev_id);
        AwardList.Add(_nsa.item1_num);
        AwardList.Add(_nsa.item2_id);
        AwardList.Add(_nsa.item2_rev_id);
        AwardList.Add(_nsa.item2_num);
        AwardList.Add(_nsa.item3_id);
        AwardList.Add(_nsa.item3_rev_id);
        AwardList.Add(_nsa.item3_num);
        AwardList.Add(_nsa.item4_id);
        AwardList.Add(_nsa.item4_rev_id);
        AwardList.Add(_nsa.item4_num);
        AwardList.Add(_nsa.item5_id);
        AwardList.Add(_nsa.item5_rev_id);
        AwardList.Add(_nsa.item5_num);
        AwardList.Add(_nsa.item6_id);
        AwardList.Add(_nsa.item6_rev_id);
        AwardList.Add(_nsa.item6_num);
        RefreshUI();

    }
    /// <summary>
    /// Shows a slot only when its item id is nonzero, and passes that item's id, rev id and count
    /// to the widget.
    /// </summary>
    private void RefreshUI()
    {
        if (alaiw.Length < 1)
        {
            return;
        }

        for (int i = 0; i < alaiw.Length; i++)
        {
            if (AwardList[i * 3] != 0)//物品id不为零则设置显示
            {
                alaiw[i].gameObject.SetActive(true);
                // Example: slot 1 reads AwardList[3], [4] and [5], which are the second item's id,
                // rev id and count.
                alaiw[i].init(AwardList[i * 3], AwardList[i * 3 + 1], AwardList[i * 3 + 2]);


                // Coin and Jewel are only switched on in this method, so once shown they stay
                // shown across later Init calls.
                if (AwardList[i * 3] == 900001)
                {
                    Coin.SetActive(true);
                }
                if (AwardList[i * 3] == 900002)
                {
                    Jewel.SetActive(true);
                }

            }
            else
            {
                alaiw[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Sends the close event to the sign-in page only if that page was found in Start, then closes
    /// this popup.
    /// </summary>
    public void OnClickCancel()
    {
        //通知签到界面关闭时拿取今日
        if (sign7Page != null)
        {
            EventDispatcher.SendEvent("Sign7PopPage_ClosePage");
            Debug.Log("  EventDispatcher.SendEvent(Sign7PopPage_ClosePage);");
        }

        this.Close();
    }
    public void OnClickClose7()
    {
        Debug.Log("  sign7Page.SetActive(false);;");
        sign7Page.SetActive(false);

    }
}
