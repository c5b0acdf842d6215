/*
 * Weapon selection list plus two small UI pieces. WidgetScrollRect reads every row of
 * player_weapon, spawns a WeponInBag widget per row, marks the one matching the role's primary
 * weapon, and sizes the scroll content. A click on an unselected item marks it and broadcasts
 * UI_CWE_WeaponSelected; the list handles this by clearing the old selection and storing the new
 * one. buttonRed sends background events on click, and textgaoliang tints text vertices with a
 * vertical two-colour gradient.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;
using UnityEngine.UI;
public class WeponInBag : WidgetBase
{ 

    public Image _qualty_fram;//品质框
    public Label _fire_value;    //智力数值
    public Label _weapon_name;  //武器名称
    public Image _gun_img;   //武器图标
    public Image _gun_type_img;  //武器类型
    public Label _Grad_value;    //武器品质
    public Label _weapon_lv;  //武器等级
    public Image _weapon_selected;  //武器选中标记

    private WeaponData _weapondata;
    private bool IsSelected= false;
    private Dictionary<string, object> weapon = new Dictionary<string, object>();
    /// <summary>
    /// options must be, in order, the WeaponData, the database row and the selected flag; the casts
    /// fail for any other order.
    /// </summary>
    public override void Init(params object[] options)
    {
       _weapondata = (WeaponData)options[0];
       weapon = (Dictionary<string, object>)options[1];
       IsSelected = (bool)options[2];
        RefreshUI();
    }



    private void RefreshUI()
    { 
        _fire_value.Text = "" + _weapondata.power.Desc();
        _weapon_lv.Text = "LV." + _weapondata.Level;
        _weapon_name.Key = _weapondata.name;
        _gun_img.overrideSprite = Ixvovik.ResUtil.GetPropIconByIconName(_weapondata.propsCfg.icon);
        _gun_img.rectTransform.localScale = new Vector3(0.8f, 0.8f, 1);
        _qualty_fram.color = Ixvovik.ResUtil.GetWeaponColorByPropColor(_weapondata.appraise);
        _weapon_selected.gameObject.SetActive(IsSelected);
    }
    public void WeaponChangeOKClick()
    {
        // Change info is sent on every click, even on the already selected item; only a click on
        // an unselected item announces the selection.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_ChangeWeapon_info, _weapondata, weapon);
        if (IsSelected == false)
        {
            IsSelected = true;
            EventDispatcher.SendEvent(UIEventKeyDef.UI_CWE_WeaponSelected, weapon);   
            RefreshUI();
        }
    }

    /// <summary>
    /// Only hides the mark; the list calls this on the previous selection.
    /// </summary>
    public void CancleSelected()
    {
        IsSelected = false;
        _weapon_selected.gameObject.SetActive(IsSelected);
    }

}

/// <summary>
/// 写这个类是为了当列表个数大于总cell个数的一半时，滑动右边隐藏
/// </summary>
public class WidgetScrollRect : WidgetBase
{
    [SerializeField]
    WeponInBag _wib;
    public RectTransform ContentTrans;
    public GridLayoutGroup ContentGrid;
    private WeaponData _weaponData;

    //每页显示item个数
    private int cellNUm;
    //根据size， 切换scroll-rect的background
    private List<int> _stageLevelList;

    //克隆出来的武器数量
    private List<GameObject> _weaponClone = new List<GameObject>();    
    //武器个数
    private List<Dictionary<string, object>> weapon = new List<Dictionary<string, object>>();
    //武器Widget集合
    private Dictionary<int, WeponInBag> weaponWidgetDict = new Dictionary<int, WeponInBag>();

    private int _weaponID;

    private int _id;

    public GameObject Conten;


    void OnEnable()
    {
        AttachEvent();
    }

    void OnDisable()
    {
        DetachEvent();
    }
    void OnDestroy()
    {
        DetachEvent();
    }

    private void AttachEvent()
    {
        // Registered while enabled and removed on disable or destroy, so a hidden list ignores
        // selection changes.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_CWE_WeaponSelected, Cancl);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_CWE_WeaponSelected, Cancl);
    }

    //InBag初始化即为进入界面的默认参数设置
    public override void Init(params object[] options)
    {      

        // Old clones are destroyed first; otherwise a second Init would stack duplicate items.
        DestroyWeapon();
        RefreData();
        RefreshUI();

    }

    void RefreData()
    {
        weapon = DataStore.Instance.Query("select * from player_weapon as pw", new object[0]);
        cellNUm = weapon.Count;
    }
    //循环实例化Item（武器）
    void RefreshUI()
    {
        weaponWidgetDict.Clear();
        for (int i = 0; i < weapon.Count; i++)
        {
            // Each row gets a fresh prefab instance, parented without keeping world position so
            // the grid layout places it.
            GameObject go = (GameObject)GameObject.Instantiate(ResManager.GetInstance().Load("prefabs/UI/NewWidget/Weapon"));
            RectTransform goRect = go.GetComponent<RectTransform>();
            goRect.SetParent(ContentTrans, false);
            go.SetActive(true);
            WeaponSrvData srvData = new WeaponSrvData();
            srvData.InitWithDB(weapon[i]);
            // WeaponData is looked up in the stored weapon dictionary by the id parsed from the
            // row.
            StorageManager.Instance.weaponDict.TryGetValue(srvData.id, out _weaponData);           

            WeponInBag wib = goRect.GetComponent<WeponInBag>();
            go.name += "_" + _weaponData.weaponInfo.id;
            if ((int)weapon[i]["id"] == UserRoleManager.Instance.userRoleInfo.srvData.primary)//判断当前的武器ID和当前武器ID相等
            {
                go.name += "_selected";
                wib.Init(_weaponData,weapon[i],true);
                // _wib holds the currently selected widget so Cancl can unmark it.
                _wib = wib;
            }
            else
            {
                wib.Init(_weaponData,weapon[i],false);
            }

            // Keyed by row id; Dictionary.Add throws if two rows share an id.
            weaponWidgetDict.Add((int)weapon[i]["id"], wib);
            _weaponClone.Add(go);
        }

        float contentSize = 0;
        if (cellNUm > 4)
        {
            // Width for two rows of cells: the column count is count/2 + 1 with integer division.
            // For example, 7 weapons with cell 100 and spacing 10 give 110 × 4 = 440. Four or
            // fewer weapons leave the width at 0.
            contentSize = (ContentGrid.cellSize.x + ContentGrid.spacing.x) * (cellNUm / 2 + 1);
        }
        float minSize = contentSize;
        ContentTrans.sizeDelta = new Vector2(contentSize, 0);
        // The x offset is set to the same value as the width.
        ContentTrans.anchoredPosition = new Vector2(minSize, ContentTrans.anchoredPosition.y);

    }


    public void OnReplace()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_WIS_ItemSelected);
    }

    public void DestroyWeapon()
    {
        if (_weaponClone.Count != 0)
        {
            for (int i = 0; i < _weaponClone.Count; i++)
            {
                GameObject.Destroy(_weaponClone[i].gameObject);
            }
            _weaponClone.Clear();
        }
    }

    /// <summary>
    /// Runs after the clicked item has already marked itself: unmarks the previous _wib, then looks
    /// up the newly selected row's widget by id.
    /// </summary>
    private object[] Cancl(bool hasCallback, object[] options)
    {
        Dictionary<string, object> weapon = (Dictionary<string, object>)options[0];
        _wib.CancleSelected();
        _wib = weaponWidgetDict[(int)weapon["id"]];
        return null;
    }
}









public class buttonRed: WidgetBase
{
    private WeaponData _ImgRed;
    private bool IsSele= false;
    private Dictionary<string, object> wea = new Dictionary<string, object>();

    public void WeaponBg()
    {
        
        EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponBg,_ImgRed,wea);
        // IsSele is never cleared here, so the second event goes out only on the first click.
        if (IsSele == false)
        {
            IsSele = true;
            EventDispatcher.SendEvent(UIEventKeyDef.UI_ChangeWeaponBg,wea);     
        }
    }
}


public class textgaoliang : BaseMeshEffect
{

    public Color c = Color.white;
    public Color b =Color.black;

    public textgaoliang()
    {
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.IsActive())
        {
            return;
        }

        int count = vh.currentVertCount;
        if (count == 0)
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        for (int i = 0; i < count; i++)
        {
            UIVertex vertex = new UIVertex();
            vh.PopulateUIVertex(ref vertex,i);
            vertexList.Add(vertex);
        }

        // Scans for the highest and lowest vertex y to get the element's height.
        float topY = vertexList[0].position.y;
        float bottomY = vertexList[0].position.y; 
        for (int i = 0; i < count; i++)
        {
            float y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y<bottomY)
            {
                bottomY = y;
            }
        }


        float uiElementHeight = topY-bottomY;  
        for (int i = 0; i < count; i++)
        {
            UIVertex uiVertex = vertexList[i];
            // t runs from 0 at the bottom to 1 at the top, so the bottom gets c and the top gets
            // b. For example, with height 40, a vertex 10 above the bottom gets a quarter of the
            // way.
            UnityEngine.Color32 cT = UnityEngine.Color32.Lerp(c, b, (uiVertex.position.y - bottomY) / uiElementHeight);//插值混合色值运算体  
            uiVertex.color = cT;
             
            vh.SetUIVertex(uiVertex,i);
        }
    }
}
