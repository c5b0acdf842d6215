// The player's inventory, read from the player database: weapons, sub-weapon skills, consumables, fragments, decorations;
// equipping goes through the local services (ChangeItmeSkillService, ChangeWeaponService).
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;
using LitJson;

public class StorageManager : MonoBehaviour
{
    /// <summary>The code a failed request reports (the service has already shown its own error).</summary>
    public const int RequestFailed = 10000;

    public enum EquipmentEnoughFlag { OK, MaxLevel, NotEnoughGold }

    // Static so that FrameWork.Singleton<StorageManager>.Instance sees the same inventory as StorageManager.Instance.
    static Dictionary<int, WeaponData> _weaponDict = new Dictionary<int, WeaponData>();
    static Dictionary<int, WeaponSkillData> _weaponSkillDict = new Dictionary<int, WeaponSkillData>();
    static Dictionary<int, PropInfo> _consumableDict = new Dictionary<int, PropInfo>();
    static Dictionary<int, PropInfo> _fragmentDict = new Dictionary<int, PropInfo>();
    static Dictionary<int, int> _decorationDict = new Dictionary<int, int>();
    static WeaponModleControler _weaponModleController;

    public static StorageManager Instance
    {
        get { return GameRoot.Instance != null ? GameRoot.Instance.storageManager : null; }
    }

    /// <summary>Owned weapons by player_weapon row id (as srvData.primary holds it).</summary>
    public Dictionary<int, WeaponData> weaponDict { get { return _weaponDict; } }
    /// <summary>Owned sub-weapon skills by player_skill row id.</summary>
    public Dictionary<int, WeaponSkillData> weaponSkillDict { get { return _weaponSkillDict; } }
    /// <summary>Owned consumables by prop id.</summary>
    public Dictionary<int, PropInfo> consumableDict { get { return _consumableDict; } }
    /// <summary>Owned fragments by prop id.</summary>
    public Dictionary<int, PropInfo> fragmentDict { get { return _fragmentDict; } }

    /// <summary>Made on first use: it loads the part models of every weapon.</summary>
    public WeaponModleControler weaponModleController
    {
        get
        {
            if (_weaponModleController == null) _weaponModleController = new WeaponModleControler();
            return _weaponModleController;
        }
    }

    static readonly PlayerDBTableNameIndex[] Tables = {
        PlayerDBTableNameIndex.player_weapon, PlayerDBTableNameIndex.player_skill, PlayerDBTableNameIndex.player_consumable,
        PlayerDBTableNameIndex.player_fragment, PlayerDBTableNameIndex.player_decoration };

    public bool Init()
    {
        foreach (PlayerDBTableNameIndex t in Tables)
            EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(t), OnTableChange);
        return true;
    }

    void OnDestroy()
    {
        foreach (PlayerDBTableNameIndex t in Tables)
            EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(t), OnTableChange);
    }

    /// <summary>A synced player table row changed: reload that table's cache from the database.</summary>
    object[] OnTableChange(bool hasCallback, object[] options)
    {
        string table = options != null && options.Length > 0 ? options[0] as string : null;
        Reload(table);
        return null;
    }

    void Reload(string table)
    {
        if (table == null || table == "player_weapon") InitWeaponData();
        if (table == null || table == "player_skill") InitSkillData();
        if (table == null || table == "player_consumable") InitConsumableData();
        if (table == null || table == "player_fragment") InitFragmentData();
        if (table == null || table == "player_decoration") InitDecorationDB();
    }

    public void Clear()
    {
        _weaponDict.Clear();
        _weaponSkillDict.Clear();
        _consumableDict.Clear();
        _fragmentDict.Clear();
        _decorationDict.Clear();
        if (_weaponModleController != null) _weaponModleController.ReleaseWeaponPartDict();
    }

    // ---- loading ----

    static List<Dictionary<string, object>> Query(string sql)
    {
        return DataStore.Instance.Query(sql) ?? new List<Dictionary<string, object>>();
    }

    /// <summary>Warms the Props table cache.</summary>
    public void InitPropsCache()
    {
        DAO<Props>.GetById(0);
    }

    public void InitWeaponData()
    {
        _weaponDict.Clear();
        foreach (Dictionary<string, object> row in Query("select * from player_weapon"))
        {
            WeaponSrvData srv = new WeaponSrvData();
            srv.InitWithDB(row);
            WeaponData data = new WeaponData();
            data.Init(srv);
            _weaponDict[srv.id] = data;
        }
    }

    public void InitSkillData()
    {
        _weaponSkillDict.Clear();
        foreach (Dictionary<string, object> row in Query("select * from player_skill"))
        {
            SkillSrvData srv = new SkillSrvData();
            srv.InitWithDB(row);
            WeaponSkillData data = new WeaponSkillData();
            data.Init(srv);
            _weaponSkillDict[srv.id] = data;
        }
    }

    public void InitConsumableData()
    {
        _consumableDict.Clear();
        List<T_PlayerConsumable> rows = DAO<T_PlayerConsumable>.GetInfosWithSql("select * from player_consumable");
        if (rows == null) return;
        foreach (T_PlayerConsumable r in rows)
        {
            if (r.Count <= 0) continue;
            _consumableDict[r.Prop_id] = new PropInfo { id = r.Prop_id, count = r.Count, equiped = r.Equiped, equipedCount = r.EquipedCount, propCfg = GetProps(r.Prop_id) };
        }
    }

    public void InitFragmentData()
    {
        _fragmentDict.Clear();
        List<T_PlayerFragment> rows = DAO<T_PlayerFragment>.GetInfosWithSql("select * from player_fragment");
        if (rows == null) return;
        foreach (T_PlayerFragment r in rows)
        {
            if (r.Count <= 0) continue;
            _fragmentDict[r.Prop_id] = new PropInfo { id = r.Prop_id, count = r.Count, propCfg = GetProps(r.Prop_id) };
        }
    }

    public void InitDecorationDB()
    {
        _decorationDict.Clear();
        List<T_PlayerDecoration> rows = DAO<T_PlayerDecoration>.GetInfosWithSql("select * from player_decoration");
        if (rows == null) return;
        foreach (T_PlayerDecoration r in rows) _decorationDict[r.Prop_id] = r.Count;
    }

    // ---- queries ----

    public Props GetProps(int id)
    {
        return DAO<Props>.GetById(id);
    }

    /// <summary>By player_weapon row id (the force's primary), or by weapon id.</summary>
    public WeaponData GetWeaponData(int id)
    {
        WeaponData data;
        if (_weaponDict.TryGetValue(id, out data)) return data;
        foreach (WeaponData w in _weaponDict.Values)
            if (w.props != null && w.props.weapon_id == id) return w;
        return null;
    }

    public WeaponData heightPowerofPlayersWeapon()
    {
        WeaponData best = null;
        foreach (WeaponData w in _weaponDict.Values)
            if (w.power != null && (best == null || w.power.Value > best.power.Value)) best = w;
        return best;
    }

    /// <summary>Whether the next level of part partIndex (1-based) of an owned weapon exists and the player can pay for it.</summary>
    public bool PartRed(int weaponId, int partIndex)
    {
        WeaponData w = GetWeaponData(weaponId);
        int part = partIndex - 1;
        if (w == null || w.weaponInfo == null || w.props == null || w.props.widgets == null || part < 0 || part >= w.props.widgets.Length)
            return false;
        WeaponPartInfo next = DAO<WeaponPartInfo>.GetById(WeaponData.PartInfoId(w.weaponInfo.id, part, w.props.widgets[part] + 1));
        if (next == null) return false;
        T_PlayerMoney money = StoreManager.PlayerMoney();
        if (money == null) return false;
        return next.cost_type == (int)PayType.Diamond ? money.Diamond >= next.cost_gem : money.Gold >= next.cost_gold;
    }

    public int WeaponShowRedNum(int weaponId)
    {
        WeaponData w = GetWeaponData(weaponId);
        if (w == null || w.props == null || w.props.widgets == null) return 0;
        int n = 0;
        for (int i = 1; i <= w.props.widgets.Length; i++)
            if (PartRed(weaponId, i)) n++;
        return n;
    }

    public AvatarState GetStateByAvatarId(int avatarId)
    {
        T_Player player = DAO<T_Player>.GetInfoWithSql("select * from player");
        if (player != null && (player.skin == avatarId || player.hat == avatarId || player.mask == avatarId)) return AvatarState.InUse;
        int count;
        return _decorationDict.TryGetValue(avatarId, out count) && count > 0 ? AvatarState.Own : AvatarState.NotOwn;
    }

    /// <summary>The bounty mode's guide: its mode is open and the stage shown pays more than the player has.</summary>
    public bool FirstNoCoinReward(StageLevel stageLevel)
    {
        if (!StageManager.Instance.IsOpenTheMode(GlobalMiscData.GameMode.RewardMode)) return false;
        T_PlayerMoney money = StoreManager.PlayerMoney();
        return stageLevel == null || money == null || money.Gold < stageLevel.gold_base;
    }

    /// <summary>The blacklist guide: the mode is open and no blacklist stage has been played yet.</summary>
    public bool FirstEnter2LevelBlackList()
    {
        return StageManager.Instance.IsOpenTheMode(GlobalMiscData.GameMode.BlackList) && StageManager.Instance.BlackList.Count == 0;
    }

    /// <summary>Whether the player's equipment of that type can go one level up, by EquipUpgradeService's rules:
    /// below the player's level, a cost row for it, and the gold and diamonds to pay.</summary>
    public EquipmentEnoughFlag EquipmentIsEnough(RoleType roleType, int equipType, int roleId)
    {
        if (roleType != RoleType.Player || UserRoleManager.Instance.userRoleInfo == null) return EquipmentEnoughFlag.MaxLevel;
        int[] equips = UserRoleManager.Instance.userRoleInfo.srvData.equips;
        T_Player player = DAO<T_Player>.GetInfoWithSql("select * from player");
        if (player == null || equips == null || equipType < 1 || equipType > equips.Length) return EquipmentEnoughFlag.MaxLevel;
        int lv = equips[equipType - 1];
        if (lv >= player.Level) return EquipmentEnoughFlag.MaxLevel;
        int id = ServiceUtil.Instance.getEquipmentIDByParameter(EquipAttr.EQUIPMENT, equipType, lv);
        EquipmentUpgrade next = DAO<EquipmentUpgrade>.GetInfoWithSql(string.Format("select * from EquipmentUpgrade where id={0}", id));
        if (next == null) return EquipmentEnoughFlag.MaxLevel;
        T_PlayerMoney money = StoreManager.PlayerMoney();
        return money != null && money.Gold >= next.cost_gold && money.Diamond >= next.cost_diamond ? EquipmentEnoughFlag.OK : EquipmentEnoughFlag.NotEnoughGold;
    }

    // ---- requests ----

    void Run(Action<Action<JsonData>> call, Action succ, Action<int, string> fail, string table)
    {
        bool done = false;
        call(data => { done = true; });
        if (done)
        {
            Reload(table);
            if (succ != null) succ();
        }
        else if (fail != null)
        {
            fail(RequestFailed, string.Empty);
        }
    }

    /// <summary>Puts count of consumable propId into skill slot equiped (1..3); count 0 takes it out.</summary>
    public void ReqItemSkillChange(int propId, int pid, int equiped, int count, Action succ, Action<int, string> fail = null)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args["id"] = propId.ToString();
        args["pid"] = pid.ToString();
        args["equiped"] = equiped.ToString();
        args["equipedCount"] = count.ToString();
        Run(cb => ChangeItmeSkillService.Instance.ChangeSkill(args, cb), succ, fail, "player_consumable");
    }

    /// <summary>Equips the weapon (player_weapon id) in the slot; who 0 is the player.</summary>
    public void ReqEquipWeaponChange(int who, WeaponPosType pos, int weaponId, Action succ, Action<int, string> fail = null)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args["type"] = ((int)pos).ToString();
        args["who"] = who.ToString();
        args["id"] = weaponId.ToString();
        args["pid"] = StoreManager.PlayerId().ToString();
        Run(cb => ChangeWeaponService.Instance.changeWeapon(args, cb), succ, fail, "player_weapon");
    }
}
