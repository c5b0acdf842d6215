/*
 * Fills Content with one weapon entry per item in StorageManager.Instance.weaponDict each time the
 * page is enabled, and destroys those entries when it closes or is disabled. While enabled it
 * handles three dispatcher events: one highlights a single entry by child index, and two close the
 * page, either at once or after sliding trans to sm.MoveX. The static IsChangeWeapon and pos let
 * other code ask for an entry to be highlighted on the next enable, and that request is used once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StageWeaponPage : MonoBehaviour
{
    //显示武器的预设体
    public GameObject WeaponShow;
    //内容器
    public  RectTransform Content;
    //武器列表的水平组件
    public GridLayoutGroup glp;
    //武器列表的滚动组件
    public ScrollRect sr;
    //关闭按钮图片
    public Image CloseImage;
    //背景图
    public Sprite[] sprite;
    public SurvivalModePage sm;
    //内容区的高度
    private int height;
    //延续点击枪械的bool
    public static bool IsChangeWeapon = false;
    //武器选择的transform
    public Transform trans;
  
    public float n = 0;
    void Awake()
    {
        //获得内容区的高度
        height = (int)Content.sizeDelta.y;
    }
    void Start()
    {
        
    }
    void OnEnable()
    {

        Init();
        EventDispatcher.RegEvent("clickweapon", clickweapon);
        EventDispatcher.RegEvent("CloseStageWeapon", CloseStageWeapon);
        EventDispatcher.RegEvent("CloseStageWeaponBtn", CloseBtn);
        // Sent only after the handler is registered and Init has created the entries, so the
        // selection at pos reaches them. The flag is then cleared so later enables don't repeat
        // it.
        if (IsChangeWeapon)
        {
            EventDispatcher.SendEvent("clickweapon",  pos);
            IsChangeWeapon = false;
        }
    }
    void OnDisable()
    {
        EventDispatcher.UnRegEvent("clickweapon", clickweapon);
        EventDispatcher.UnRegEvent("CloseStageWeaponBtn", CloseBtn);
        EventDispatcher.UnRegEvent("CloseStageWeapon", CloseStageWeapon);
        // Destroy is deferred to the end of the frame, so childCount does not shrink during this
        // loop and every child is visited.
        for (int i = 0; i < Content.transform.childCount; i++)
        {
            Destroy(Content.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// 初始化关卡武器预设体并且计算能否形成滚动
    /// </summary>
    public void Init()
    {
        foreach (KeyValuePair<int,WeaponData> keyValue in StorageManager.Instance.weaponDict)
        {
            GameObject gb = Instantiate(WeaponShow);
            //挂载在内容区下
            gb.transform.SetParent(Content);
            gb.transform.localScale = Vector3.one;
            Vector3 v3 = gb.GetComponent<RectTransform>().localPosition;
            v3.z = 0;
            gb.GetComponent<RectTransform>().localPosition = v3;
            gb.GetComponent<Weaponshow>().init(keyValue.Value);
        }
        //把枪支数目向上补齐到偶数个计算内容区的大小
        int count = 0;
        if (StorageManager.Instance.weaponDict.Count % 2 == 0)
        {
            count = StorageManager.Instance.weaponDict.Count;
        }else
        {
            count = StorageManager.Instance.weaponDict.Count + 1;
        }
        // There are two entries per row, so rows = count / 2, and each row adds height / 2 plus
        // 25. With 5 weapons, count becomes 6 and there are 3 rows; if height were 400, the new
        // size is 3 * 200 + 3 * 25 = 675.
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, count / 2 * (height / 2) + 25 * (count / 2));
    }
    void Update()
    {

    }
    //直接关闭武器界面
    private object[] CloseBtn(bool hasCallback,params object[] options)
    {
        for (int i = 0; i < Content.transform.childCount; i++)
        {
            Destroy(Content.transform.GetChild(i).gameObject);
        }
        gameObject.SetActive(false);
        
        EventDispatcher.SendEvent("SurvivalLeftCtrl",-1);
        return null;

    }
    //关闭武器界面
    public void close()
    {
        trans.DOLocalMoveX(sm.MoveX, sm.MoveTime).OnComplete(delegate ()
         {
             for (int i = 0; i < Content.transform.childCount; i++)
             {
                 Destroy(Content.transform.GetChild(i).gameObject);
             }
             gameObject.SetActive(false);
         });
        // Sent at once, before the tween ends; the entries are destroyed and the page hidden only
        // in the OnComplete callback.
        EventDispatcher.SendEvent("SurvivalLeftCtrl", -1);
    }
    private object[] CloseStageWeapon(bool hasCallback, params object[] options)
    {
        close();
        return null;
    }
    //点击枪械
    private object[] clickweapon(bool hasCallback, params object[] options)
    {

        for (int i = 0; i < Content.childCount; i++)
        {
            // options[0] is the child index to select and every other entry is cleared, so an
            // index matching no child, such as the default pos of -1, deselects all.
            if (i == (int)options[0])
            {
                Content.GetChild(i).GetComponent<Weaponshow>().IsPitchOn = true;
            }
            else
            {
                Content.GetChild(i).GetComponent<Weaponshow>().IsPitchOn = false;
            }
            Content.GetChild(i).GetComponent<Weaponshow>().RefreshUi();
        }
        return null;
    }
    public static int pos = -1;
}
