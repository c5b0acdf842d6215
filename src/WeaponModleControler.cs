/*
 * Builds and pools weapon part models for two displays, a UI preview and an in-battle view.
 * Prefabs are loaded per part record from a base path followed by the weapon id, part type and
 * part id. Each one is instantiated inactive under the GameRoot object and cached by part id: the
 * constructor does this for every record, and SelectWeaponModleLoad does it for one weapon's
 * parts. The load methods turn a list of part ids into active models parented under a given
 * object. ReturnObj moves a model back under GameRoot and deactivates it. WeaponCurrentPart keeps
 * the last battle set so that ReleaseWeaponPartDict can return it.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixvovik;

public class WeaponModleControler
{
    /// <summary>
    /// GameRoot doubles as the pool: a model parented directly under it counts as returned.
    /// </summary>
    private GameObject pool;
    public Dictionary<int, GameObject> WeaponPartModleDic = new Dictionary<int, GameObject>();                   //缓存界面Uiprewiw 渲染对象
    public Dictionary<int, GameObject> WeaponPartInGameModleDic = new Dictionary<int, GameObject>();             //缓存界面InGame 渲染对象
    public Dictionary<int, GameObject> CurentweaponPoolModel = new Dictionary<int, GameObject>();     //缓存当前游戏枪支标识
    private Dictionary<int, GameObject> WeaponCurrentPart = new Dictionary<int, GameObject>();           //当前游戏配件列表
    private List<WeaponPartInfo> weaponpartinfolist;

    public WeaponModleControler()
    {
        // This needs a GameRoot object in the loaded scene when the controller is constructed.
        pool = GameObject.Find("GameRoot");
        weaponpartinfolist = DAO<WeaponPartInfo>.GetAllInfos("WeaponPartInfo");
        if (weaponpartinfolist.Count > 0)
        {
            for (int i = 0; i < weaponpartinfolist.Count; i++)
            {
                GameObject TempUiGameObj = ResManager.GetInstance().Load(Constant.UIGunPreViewPath + weaponpartinfolist[i].weapon_id.ToString() + "/" + weaponpartinfolist[i].type.ToString() + "/" + weaponpartinfolist[i].id) as GameObject;
                // A missing prefab makes the as-cast null and the Unity bool test false, so that
                // part is skipped. For a duplicate part id the first instance is kept.
                if (TempUiGameObj && !WeaponPartModleDic.ContainsKey(weaponpartinfolist[i].id))
                {
                    GameObject TempUiWeaponObj = GameObject.Instantiate(TempUiGameObj, new Vector3(0, 0, 0), Quaternion.identity);
                    TempUiWeaponObj.name = weaponpartinfolist[i].id.ToString();
                    TempUiWeaponObj.transform.parent = pool.transform;
                    TempUiWeaponObj.SetActive(false);
                    WeaponPartModleDic.Add(weaponpartinfolist[i].id, TempUiWeaponObj);
                }

                GameObject TempBattleUiGameObj = ResManager.GetInstance().Load(Constant.BattleGunPreViewPath + weaponpartinfolist[i].weapon_id.ToString() + "/" + weaponpartinfolist[i].type.ToString() + "/" + weaponpartinfolist[i].id) as GameObject;
                if (TempBattleUiGameObj && !WeaponPartInGameModleDic.ContainsKey(weaponpartinfolist[i].id))
                {
                    GameObject TempBattleUiWeaponObj = GameObject.Instantiate(TempBattleUiGameObj, new Vector3(0, 0, 0), Quaternion.identity);
                    TempBattleUiWeaponObj.name = weaponpartinfolist[i].id.ToString() + "  inBattle";
                    TempBattleUiWeaponObj.transform.parent = pool.transform;
                    TempBattleUiWeaponObj.SetActive(false);
                    WeaponPartInGameModleDic.Add(weaponpartinfolist[i].id, TempBattleUiWeaponObj);
                }
            }
        }
    }

    /// <summary>
    /// 得到枪体渲染对象
    /// </summary>
    private void GetWeaponModlebyPartLevel(List<int> Levels, GameObject pos)
    {
        for (int j = 0; j < Levels.Count; j++)
        {
            // This assumes a part's previous level has an id one lower. For id 321, the cached
            // model 320, if any, goes back to the pool before 321 is shown.
            if (WeaponPartModleDic.ContainsKey(Levels[j] - 1))
            {
                ReturnObj(WeaponPartModleDic[Levels[j] - 1].gameObject);
            }

            if (WeaponPartModleDic.ContainsKey(Levels[j]))
            {
                WeaponPartModleDic[Levels[j]].gameObject.SetActive(true);
                WeaponPartModleDic[Levels[j]].gameObject.transform.parent = pos.transform;
                WeaponPartModleDic[Levels[j]].gameObject.transform.localEulerAngles = new Vector3(270, 0, 0);
                WeaponPartModleDic[Levels[j]].gameObject.transform.localPosition = new Vector3(0, 0f, -0.35f);
                // The WeponPartSelect on the target learns which slot this model fills, using the
                // type read from the part record for this id.
                WeponPartSelect ChangType = pos.GetComponent<WeponPartSelect>();
                if (ChangType != null)
                {
                    ChangType.InitPartGameObj((wpPartShow)(DAO<WeaponPartInfo>.GetById(Levels[j]).type), WeaponPartModleDic[Levels[j]].gameObject);
                }
            }
        }
    }
    /// <summary>
    /// 配件自动显示
    /// </summary>
    public void LoadWaponPartModel(int id, GameObject pos, int type = 0)
    {
        WeaponData TempWeaponData = null;
        StorageManager.Instance.weaponDict.TryGetValue(id, out TempWeaponData);
        if (TempWeaponData != null)
        {
            List<int> TempLevel = new List<int>();
            // CurrentWeaponDataPartInfoDict is read by integer keys 0 to Count-1, so its keys must
            // run contiguously from 0.
            for (int i = 0; i < TempWeaponData.weaponDataPartInfo.CurrentWeaponDataPartInfoDict.Count; i++)
            {
                TempLevel.Add(TempWeaponData.weaponDataPartInfo.CurrentWeaponDataPartInfoDict[i].id);
            }
            // A type of 0 rebuilds every part. Any other value swaps only the slot at position
            // type in the list.
            if (type == 0)
            {
                GetWeaponModlebyPartLevel(TempLevel, pos);
            }
            else
            {
                UpdateWeaponPartChangModel(TempLevel, type, pos);
            }
        }
        else
        {
            List<int> TempLevel = new List<int>();
            // Without stored weapon data, five default ids are built. For id 3 they are 311, 321,
            // 331, 341 and 351.
            for (int i = 0; i < 5; i++)
            {
                TempLevel.Add(id * 100 + (i + 1) * 10 + 1);
            }
            if (type == 0)
            {
                GetWeaponModlebyPartLevel(TempLevel, pos);
            }
            else
            {
                UpdateWeaponPartChangModel(TempLevel, type, pos);
            }
        }
    }
    /// <summary>
    /// 更换某部件
    /// </summary>
    public void UpdateWeaponPartChangModel(List<int> Levels, int type, GameObject pos)
    {
        // type is a 1-based position in Levels, so it must lie between 1 and Levels.Count. For the
        // default list of weapon 3 and type 2, model 320 is returned and 321 is shown. The current
        // id must already be cached, because the indexer below is used without a check.
        int TempLastID = Levels[type - 1] - 1;
        int TempCurrentID = Levels[type - 1];
        if (WeaponPartModleDic.ContainsKey(TempLastID))
        {
            ReturnObj(WeaponPartModleDic[TempLastID]);
        }
        WeaponPartModleDic[TempCurrentID].gameObject.SetActive(true);
        WeaponPartModleDic[TempCurrentID].gameObject.transform.parent = pos.transform;
        WeaponPartModleDic[TempCurrentID].gameObject.transform.localEulerAngles = new Vector3(270, 0, 0);
        WeaponPartModleDic[TempCurrentID].gameObject.transform.localPosition = new Vector3(0, 0f, -0.35f);
        WeponPartSelect ChangType = pos.GetComponent<WeponPartSelect>();
        if (ChangType != null)
        {
            // Here the slot is the type argument itself, not the type from the part record.
            ChangType.InitPartGameObj((wpPartShow)type, WeaponPartModleDic[TempCurrentID].gameObject);
        }
    }
    /// <summary>
    /// 显示枪械在战斗页面
    /// </summary>
    public Dictionary<int, GameObject> LoadBattleWaponPartModel(int id, GameObject pos, WeaponData wd)
    {
        if (wd != null)
        {
            List<int> TempLevel = new List<int>();
            for (int i = 0; i < wd.weaponDataPartInfo.CurrentWeaponDataPartInfoDict.Count; i++)
            {
                TempLevel.Add(wd.weaponDataPartInfo.CurrentWeaponDataPartInfoDict[i].id);
            }
            // The result is kept so ReleaseWeaponPartDict can return these models to the pool
            // later.
            WeaponCurrentPart = InGameModleInit(TempLevel, pos);
            return WeaponCurrentPart;
        }
        return null;
    }

    public void ReleaseWeaponPartDict()
    {
        if (WeaponCurrentPart.Count > 0)
        {
            foreach (KeyValuePair<int, GameObject> each in WeaponCurrentPart)
            {
                ReturnObj(each.Value);
            }
            WeaponCurrentPart.Clear();
        }
        // Root objects registered through GameMainPageModel are returned too, but that dictionary
        // keeps its entries.
        if (CurentweaponPoolModel.Count > 0)
        {
            foreach (KeyValuePair<int, GameObject> each in CurentweaponPoolModel)
            {
                ReturnObj(each.Value);
            }
        }
    }
    /// <summary>
    /// 得到InGame枪体渲染对象
    /// </summary>
    private Dictionary<int, GameObject> InGameModleInit(List<int> Levels, GameObject pos)
    {
        Dictionary<int, GameObject> TempDic = new Dictionary<int, GameObject>();
        Transform itemModelRoot = null;
        for (int j = 0; j < Levels.Count; j++)
        {
            if (WeaponPartInGameModleDic.ContainsKey(Levels[j]))
            {
                // A type 3 part hangs under a bone found on a type 2 part, so it is skipped unless
                // a type 2 part came earlier in Levels.
                if (DAO<WeaponPartInfo>.GetById(Levels[j]).type == 3)
                {
                    if (itemModelRoot != null)
                    {
                        WeaponPartInGameModleDic[Levels[j]].gameObject.SetActive(true);
                        // Parenting to pos and zeroing the local position puts the part at pos's
                        // origin. The reparent to the bone then keeps that world position.
                        WeaponPartInGameModleDic[Levels[j]].gameObject.transform.parent = pos.transform;
                        WeaponPartInGameModleDic[Levels[j]].gameObject.transform.localPosition = new Vector3(0, 0f, 0f);
                        WeaponPartInGameModleDic[Levels[j]].gameObject.transform.parent = itemModelRoot;
                        WeaponPartInGameModleDic[Levels[j]].gameObject.transform.localEulerAngles = new Vector3(3.4f, 89.9f, 270f);
                        // Dictionary.Add throws if Levels holds the same id twice.
                        TempDic.Add(Levels[j], WeaponPartInGameModleDic[Levels[j]].gameObject);
                    }
                }
                else
                {
                    WeaponPartInGameModleDic[Levels[j]].gameObject.SetActive(true);
                    WeaponPartInGameModleDic[Levels[j]].gameObject.transform.parent = pos.transform;
                    WeaponPartInGameModleDic[Levels[j]].gameObject.transform.localEulerAngles = new Vector3(270, 0, 0);
                    WeaponPartInGameModleDic[Levels[j]].gameObject.transform.localPosition = new Vector3(0, 0f, 0f);
                    TempDic.Add(Levels[j], WeaponPartInGameModleDic[Levels[j]].gameObject);
                    if (DAO<WeaponPartInfo>.GetById(Levels[j]).type == 2)
                    {
                        // The bone is looked up under Dummy_gun001 first and then under Dummy_gun.
                        // It stays null if neither path exists.
                        itemModelRoot = WeaponPartInGameModleDic[Levels[j]].transform.FindChild("Dummy_gun001/Bone003");

                        if (itemModelRoot == null)
                        {
                            itemModelRoot = WeaponPartInGameModleDic[Levels[j]].transform.FindChild("Dummy_gun/Bone003");
                        }
                    }
                }

            }
        }
        return TempDic;
    }

    /// <summary>
    /// 模型缓冲池回收
    /// </summary>
    public void ReturnObj(GameObject obj)
    {
        // Objects already under GameRoot are left as they are, so a second return changes nothing.
        // A returned object also gets its scale reset to one.
        if (obj.transform.parent != pool.transform)
        {
            obj.transform.parent = pool.transform;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(false);
        }
    }
    /// <summary>
    /// 模型渲染入口
    /// </summary>
    public void GameMainPageModel(int id, GameObject go, int wtype)
    {
        // This works through the StorageManager's controller, not through this instance. The first
        // go registered for an id is kept, and later ones are not stored.
        if (!StorageManager.Instance.weaponModleController.CurentweaponPoolModel.ContainsKey(id))
        {
            StorageManager.Instance.weaponModleController.CurentweaponPoolModel.Add(id, go);
        }
        StorageManager.Instance.weaponModleController.LoadWaponPartModel(id, go, wtype);
    }

    /// <summary>
    /// 模型清掉
    /// </summary>
    public void DeletModel()
    {
        // Each registered root object goes back under GameRoot and is deactivated. The registry
        // itself is not emptied.
        foreach (KeyValuePair<int, GameObject> each in StorageManager.Instance.weaponModleController.CurentweaponPoolModel)
        {
            StorageManager.Instance.weaponModleController.ReturnObj(each.Value);
        }
    }

    /// <summary>
    /// 选择枪时 把枪体加载进来
    /// </summary>
    public void SelectWeaponModleLoad(int weaponID)
    {
        // GameRoot is looked up again when the cached reference compares equal to null, as a
        // destroyed Unity object does.
        if (pool == null)
        {
            pool = GameObject.Find("GameRoot");
        }
        List<WeaponPartInfo> allPartInfos = DAO<WeaponPartInfo>.GetAllInfos("WeaponPartInfo");
        List<WeaponPartInfo> TempPart = new List<WeaponPartInfo>();
        // Only this weapon's part records are loaded, and ids already cached in either dictionary
        // are not loaded again.
        TempPart = allPartInfos.FindAll(o => o.weapon_id == weaponID);
        if (TempPart.Count > 0)
        {
            for (int i = 0; i < TempPart.Count; i++)
            {
                GameObject TempUiGameObj = ResManager.GetInstance().Load(Constant.UIGunPreViewPath + TempPart[i].weapon_id.ToString() + "/" + TempPart[i].type.ToString() + "/" + TempPart[i].id) as GameObject;
                if (TempUiGameObj && !WeaponPartModleDic.ContainsKey(TempPart[i].id))
                {
                    GameObject TempUiWeaponObj = GameObject.Instantiate(TempUiGameObj, new Vector3(0, 0, 0), Quaternion.identity);
                    TempUiWeaponObj.name = TempPart[i].id.ToString();
                    TempUiWeaponObj.transform.parent = pool.transform;
                    TempUiWeaponObj.SetActive(false);
                    WeaponPartModleDic.Add(TempPart[i].id, TempUiWeaponObj);
                }


                GameObject TempBattleUiGameObj = ResManager.GetInstance().Load(Constant.BattleGunPreViewPath + TempPart[i].weapon_id.ToString() + "/" + TempPart[i].type.ToString() + "/" + TempPart[i].id) as GameObject;
                if (TempBattleUiGameObj && !WeaponPartInGameModleDic.ContainsKey(TempPart[i].id))
                {
                    GameObject TempBattleUiWeaponObj = GameObject.Instantiate(TempBattleUiGameObj, new Vector3(0, 0, 0), Quaternion.identity);
                    TempBattleUiWeaponObj.name = TempPart[i].id.ToString() + "   inBattle";
                    TempBattleUiWeaponObj.transform.parent = pool.transform;
                    TempBattleUiWeaponObj.SetActive(false);
                    WeaponPartInGameModleDic.Add(TempPart[i].id, TempBattleUiWeaponObj);
                }
            }
        }
    }
}
