/*
 * Builds a shop page with gold, diamond, gift and video-ad tabs from the Recharge table. Init
 * sorts the rows by type and clones a cell prefab into the matching container for each row. It may
 * also add reward-video cells, then opens a tab through Show. Named EventDispatcher events switch
 * tabs, hide the video cells or open a purchase popup, but only while the page is enabled.
 */
using System.Collections.Generic;
using DG.Tweening;
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 商店页面
/// </summary>
public class StorePageLS : PageBase
{
    public GameObject COIN;//金币
    public GameObject Domin;//宝石
    public GameObject Libao;//礼包
    public GameObject _Video;
    /// <summary>
    /// Tab buttons use the same index as Show's argument: entry k is highlighted when tab k is
    /// shown.
    /// </summary>
    public btngroup[] _btngroup;
    public GameObject _goldcell;
    public GameObject _dimondcell;
    public GameObject _libaocell;
    public GameObject  newachi;
    public TopMenu _losetop;


    /// <summary>
    /// Tracks every reward-video cell that Init creates, so RefashVideoobj can hide them all
    /// together.
    /// </summary>
    public List<GameObject> VideoObj = new List<GameObject>();
    /// <summary>
    /// Holds Recharge rows keyed by id; when ids repeat, the first row read is kept.
    /// </summary>
    private Dictionary<int, Recharge> _Recharge = new Dictionary<int, Recharge>();
    public void GoVip()
    {
        PageManager.Instance.PopPage(
               "VIPGameClubPage",
               new object[0]);
    }

    
    void OnEnable()
    {
        // OnDisable undoes each of these registrations with the same name and handler.
        EventDispatcher.RegEvent("StorePageLS_PlayJewel", PlayJewel);
        EventDispatcher.RegEvent("StorePageLS_PlayCoin", PlayCoin);
        EventDispatcher.RegEvent("StorePageLS_OpenPopPage", OpenPopPage);
        EventDispatcher.RegEvent("StorePageLS_FalseVideo", RefashVideoobj);
    }
    void OnDisable()
    {
        EventDispatcher.UnRegEvent("StorePageLS_PlayJewel", PlayJewel);
        EventDispatcher.UnRegEvent("StorePageLS_PlayCoin", PlayCoin);
        EventDispatcher.UnRegEvent("StorePageLS_OpenPopPage", OpenPopPage);
        EventDispatcher.UnRegEvent("StorePageLS_FalseVideo",RefashVideoobj);
    }

    public override void Init(params object[] options)
    {
        // The caller's options are not passed to the base; they are read below to choose the
        // opening tab.
        base.Init(new object[0]);
        _Recharge.Clear();
        var temp = DAO<Recharge>.GetAllInfos("Recharge");
        for (var i = 0; i < temp.Count; i++)
        {
            Recharge re = temp[i];
            if (!_Recharge.ContainsKey(re.id))
            {
                _Recharge.Add(re.id, temp[i]);
            }
            re = null;
        }

        List<Recharge> GoldShop = new List<Recharge>();
        List<Recharge> DomiShop = new List<Recharge>();
        List<Recharge> Libaoshop = new List<Recharge>();

        // Type 1 rows go to gold and type 2 rows to diamonds. Type 3 rows go to gifts only when
        // promotion is non-zero, and any other type gets no cell.
        foreach (var item in _Recharge)
        {
            if (item.Value.type == 1)
            {
                GoldShop.Add(item.Value);
            }
            else if (item.Value.type == 2)
            {
                DomiShop.Add(item.Value);
            }
            else if (item.Value.type == 3&& item.Value.promotion!=0)
            {
                Libaoshop.Add(item.Value);
            }
        }

        // This runs only when the gold video is refreshable and the object is not named exactly
        // StorePageLS. Advertising row 12 matches StoreExcitationGold; one cell goes to the coin
        // tab and a copy goes to the video tab.
        if (AdvertisingManager.Instance.IsRefreshVideoAdvertisiment(AdvertisementType.StoreExcitationGold) && this.transform.name != "StorePageLS")
        {

            var CL = Instantiate(_goldcell);
            CL.transform.SetParent(COIN.transform);
            CL.transform.localScale = new Vector3(1, 1, 1);
            CL.transform.localPosition = Vector3.zero;
            CL.GetComponent<StoreItemCell>().RefashVideo(DAO<Advertising>.GetById(12).gold, false);
            VideoObj.Add(CL);

            var CL2 = Instantiate(_goldcell);
            CL2.transform.SetParent(_Video.transform);
            CL2.transform.localScale = new Vector3(1, 1, 1);
            CL2.transform.localPosition = Vector3.zero;
            CL2.GetComponent<StoreItemCell>().RefashVideo(DAO<Advertising>.GetById(12).gold, false);
            VideoObj.Add(CL2);

            var t2 = COIN.GetComponent<RectTransform>();
            // Widens the coin container by 350 to fit the added cell, so a width of 1000 becomes
            // 1350.
            t2.sizeDelta = new Vector2(t2.sizeDelta.x+350, t2.sizeDelta.y);
        }

        // Diamonds follow the same pattern, using Advertising row 11, which matches
        // StoreExcitationGem, with the flag passed as true.
        if (AdvertisingManager.Instance.IsRefreshVideoAdvertisiment(AdvertisementType.StoreExcitationGem) && this.transform.name != "StorePageLS")
        {
            var zuan2 = Instantiate(_dimondcell);
            zuan2.transform.SetParent(Domin.transform);
            zuan2.transform.localScale = new Vector3(1, 1, 1);
            zuan2.transform.localPosition = Vector3.zero;
            zuan2.GetComponent<StoreItemCell>().RefashVideo(DAO<Advertising>.GetById(11).gem,true);
            VideoObj.Add(zuan2);

            var zuan3 = Instantiate(_dimondcell);
            zuan3.transform.SetParent(_Video.transform);
            zuan3.transform.localScale = new Vector3(1, 1, 1);
            zuan3.transform.localPosition = Vector3.zero;
            zuan3.GetComponent<StoreItemCell>().RefashVideo(DAO<Advertising>.GetById(11).gem, true);
            VideoObj.Add(zuan3);

            var t1 = Domin.GetComponent<RectTransform>();
            t1.sizeDelta = new Vector2(t1.sizeDelta.x + 350, t1.sizeDelta.y);
        }


        // After parenting, each cell is reset to unit scale and zero local position, then
        // StoreItemCell.Init fills it from its row.
        for (var j = 0; j < GoldShop.Count; j++)
        {
            var gold = Instantiate(_goldcell);
            gold.transform.SetParent(COIN.transform);
            gold.transform.localScale = new Vector3(1, 1, 1);
            gold.transform.localPosition = Vector3.zero;
            gold.GetComponent<StoreItemCell>().Init(GoldShop[j]);
        }
        for (var j = 0; j < DomiShop.Count; j++)
        {
            var zuan = Instantiate(_dimondcell);
            zuan.transform.SetParent(Domin.transform);
            zuan.transform.localScale = new Vector3(1, 1, 1);
            zuan.transform.localPosition = Vector3.zero;
            zuan.GetComponent<StoreItemCell>().Init(DomiShop[j]);
        }
        for (var j = 0; j < Libaoshop.Count; j++)
        {
            var libao = Instantiate(_libaocell);
            libao.transform.SetParent(Libao.transform);
            libao.transform.localScale = new Vector3(1, 1, 1);
            libao.transform.localPosition = Vector3.zero;
            // The gift cell receives the row's promotion as GiftID before Init runs; only rows
            // with a non-zero promotion reach this point.
            libao.GetComponent<StoreItemCell>().GiftID = Libaoshop[j].promotion;
            libao.GetComponent<StoreItemCell>().Init(Libaoshop[j]);
        }
        // The first option, cast to int, selects the opening tab; with no options, the diamond tab
        // (1) opens.
        if (options.Length > 0)

           Show((int)options[0]);
        else {

            Show(1);
        }

        if (_losetop != null)
        {
            _losetop.Init();
        }


    }

    /// <summary>
    /// Handles StorePageLS_FalseVideo by deactivating every tracked video cell without destroying
    /// it or shrinking the containers.
    /// </summary>
    private object[] RefashVideoobj(bool b, params object[] o)
    {
        for (int i = 0; i < VideoObj.Count; i++)
        {
            VideoObj[i].SetActive(false);
        }
        return null;
    } 


    public void AddItem(Dictionary<int, Recharge> dic)
    {
        List<Recharge> GoldShop = new List<Recharge>();
        List<Recharge> DomiShop = new List<Recharge>();
        foreach (var item in dic)
        {
            if (item.Value.type == 1)
            {
                GoldShop.Add(item.Value);
            }
            else if (item.Value.type == 2)
            {
                DomiShop.Add(item.Value);
            }
        }
    }

    /// <summary>
    /// Tab codes are 0 for coins, 1 for diamonds and 3 for video; any other value, including 2,
    /// shows gifts. Button k is then framed and all others are unframed, so Show(5) with four
    /// buttons shows gifts with no frame lit.
    /// </summary>
    public void Show(int k)
    {
        if (k == 0)
        {
            COIN.gameObject.SetActive(true);
            Domin.gameObject.SetActive(false);
            Libao.SetActive(false);
            _Video.SetActive(false);


        }
        else if (k == 1)
        {

            COIN.gameObject.SetActive(false);
            Domin.gameObject.SetActive(true);
            Libao.SetActive(false);
            _Video.SetActive(false);


        }
        else if (k == 3)
        {
            COIN.gameObject.SetActive(false);
            Domin.gameObject.SetActive(false);
            Libao.SetActive(false);
            _Video.SetActive(true);

        }
        else
        {
            COIN.gameObject.SetActive(false);
            Domin.gameObject.SetActive(false);
            Libao.SetActive(true);
            _Video.SetActive(false);

        }


        for (int i = 0; i < _btngroup.Length; i++)
        {
            if (i == k)
                _btngroup[i].Showfram();
            else
                _btngroup[i].Hidefram();
        }

    }

    object[] PlayJewel(bool hasCallback, object[] options)
    {
        Show(1);
        return null;
    }

    object[] PlayCoin(bool hasCallback, object[] options)
    {
        Show(0);
        return null;
    }



    public void PlayAudio()
    {
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click);
    }

    public override void Close()
    {
        // Under a parent named LosePage(Clone) the page is only hidden; with any other parent, the
        // base Close runs.
        if (this.transform.parent.name == "LosePage(Clone)")
        {
            gameObject.SetActive(false);
        }
        else
            base.Close();
    }




    /// <summary>
    /// options[0] must be a Recharge. If newachi is assigned, that panel is shown and filled in
    /// place. Otherwise NewAchievementsPopPage is popped, and showguide is read from options[1]
    /// only when exactly two options arrive.
    /// </summary>
    private object[] OpenPopPage(bool hasCallback, object[] options)
    {
        var item = (Recharge)options[0];
        if (newachi != null)
        {
            newachi.gameObject.SetActive(true);
            newachi.GetComponent<AchievementsPopPage>().Init(item);
        }
        else
        {
            bool showguide = false;
            if (options.Length == 2)
            {
                showguide = (bool)options[1];
            }
            PageManager.Instance.PopPage("NewAchievementsPopPage", item, showguide);

        }
        return null;
    }



}
