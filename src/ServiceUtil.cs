using System;
using System.Collections.Generic;
using Ixvovik;
using LitJson;

// Shared rules of the local "server" services: granting items to a player (currency, weapons, skills, aides,
// consumables, fragments, materials, decorations, loot packages), spending them, loot draws, achievement progress,
// and the "sync" payload ({"update": [{tbl, data}], "delete": [...]}) that DataStore writes to the player tables.
// Item ids 1000/1001/1011 are gold/diamond/energy; otherwise Props.type says where an item goes.
public class ServiceUtil
{
    static ServiceUtil _instance;
    public static ServiceUtil Instance
    {
        get { return _instance ?? (_instance = new ServiceUtil()); }
    }

    const int GoldId = 1000, DiamondId = 1001, EpId = 1011;
    const int TypeCurrency = 0, TypeWeapon = 1, TypeAide = 2, TypeConsumable = 3, TypeFragment = 4, TypeMaterial = 5, TypeDecoration = 8, TypeSkill = 12;
    // Achievement types whose progress is a state (count owned, best level) rather than a sum of events.
    static readonly int[] StateAchieveTypes = { Constant.achieve_weapon_collect_num, Constant.achieve_collect_decoration, Constant.achieve_weapon_level, Constant.achieve_actor_level, Constant.achieve_lans_level, Constant.achieve_challenge_score, Constant.achieve_to_challenge_level };
    // Types whose progress carries on into the next achievement of their chain (the rest start it at 0).
    static readonly int[] CarriedAchieveTypes = { Constant.achieve_bless, Constant.achieve_weapon_collect_num, Constant.achieve_headshot, Constant.achieve_kill_enemy, Constant.achieve_collect_decoration, Constant.achieve_challenge_score, Constant.achieve_actor_level, Constant.achieve_lans_level, Constant.achieve_weapon_level, Constant.achieve_to_challenge_level };
    static readonly Random Rng = new Random();
    int _lastWeaponId, _lastSkillId, _lastLansqId;

    #region items

    // item = {prop id, count, rev id}; the changed rows land in the dictionaries (keyed by prop id, or by the new
    // row id for weapons, skills and aides) and varChangedMap notes money and energy changes.
    public void addItem(T_Player player, T_PlayerMoney money, Dictionary<string, T_PlayerConsumable> consumableDic,
        Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic,
        Dictionary<string, T_PlayerWeapon> weaponDic, int[] item, int playerId, Dictionary<string, bool> varChangedMap,
        Dictionary<string, T_PlayerSkill> skillDic, Dictionary<string, T_PlayerDecoration> decorationDic,
        Dictionary<string, T_PlayerLansq> lansqDic, Dictionary<string, T_PlayerLansqForce> lansqForceDic)
    {
        int propId = item[0], count = item[1], revId = item.Length > 2 ? item[2] : 0;
        if (count <= 0)
        {
            return;
        }
        if (propId == GoldId || propId == DiamondId || propId == EpId)
        {
            if (propId == GoldId) money.Gold += count;
            else if (propId == DiamondId) money.Diamond += count;
            else player.ep += count;
            varChangedMap[propId == GoldId ? Constant.addGold : propId == DiamondId ? Constant.addDiamond : Constant.addEp] = true;
            return;
        }
        Props prop = DAO<Props>.GetInfoWithCondition("Props", "id", propId);
        if (prop == null)
        {
            Log.E("[ServiceUtil] unknown item {0}", propId);
            return;
        }
        string key = propId.ToString();
        int type = prop.type;
        if (type == TypeWeapon || type == TypeSkill)
        {
            PropsRev rev = DAO<PropsRev>.GetInfoWithCondition("PropsRev", "id", revId > 0 ? revId : prop.rev_id);
            if (rev == null)
            {
                Log.E("[ServiceUtil] item {0}: no PropsRev {1}", propId, revId);
                return;
            }
            for (int i = 0; i < count; i++)
            {
                if (type == TypeWeapon)
                {
                    T_PlayerWeapon w = generateWeaponByWeaponIdAndPropsrev(playerId, propId, rev);
                    weaponDic[w.id.ToString()] = w;
                }
                else
                {
                    T_PlayerSkill s = generateSkillBySkillIdAndPropsrev(playerId, propId, rev);
                    skillDic[s.id.ToString()] = s;
                }
            }
        }
        else if (type == TypeAide)
        {
            for (int i = 0; i < count; i++)
            {
                T_PlayerLansq l = new T_PlayerLansq { id = NextId("player_lansq", ref _lastLansqId), Player_id = playerId, Lansq_id = propId };
                lansqDic[l.id.ToString()] = l;
                lansqForceDic[l.id.ToString()] = new T_PlayerLansqForce { PlayerLansqId = l.id, PlayerId = playerId, PrimaryWeapon = Constant.defultLansqWeapon };
            }
        }
        else if (type == TypeConsumable)
        {
            T_PlayerConsumable c = Row(consumableDic, key, Constant.tbl_player_consumable, playerId, propId);
            if (c == null) consumableDic[key] = c = new T_PlayerConsumable { Player_id = playerId, Prop_id = propId };
            c.Count += count;
        }
        else if (type == TypeFragment)
        {
            T_PlayerFragment f = Row(fragmentDic, key, Constant.tbl_player_fragment, playerId, propId);
            if (f == null) fragmentDic[key] = f = new T_PlayerFragment { Player_id = playerId, Prop_id = propId };
            f.Count += count;
        }
        else if (type == TypeMaterial)
        {
            T_PlayerMaterial m = Row(materialDic, key, Constant.tbl_player_material, playerId, propId);
            if (m == null) materialDic[key] = m = new T_PlayerMaterial { Player_id = playerId, Prop_id = propId };
            m.Count += count;
        }
        else if (type == TypeDecoration)
        {
            T_PlayerDecoration d = Row(decorationDic, key, Constant.tbl_player_decoration, playerId, propId);
            if (d == null) decorationDic[key] = d = new T_PlayerDecoration { Player_id = playerId, Prop_id = propId };
            d.Count += count;
        }
        else if (type == Constant.random_widget || type == Constant.random_equipment)
        {
            int randomId = RewardEndService.Instance.getRandomId(type, prop.color);
            if (randomId != -1)
            {
                addItem(player, money, consumableDic, materialDic, fragmentDic, weaponDic, new[] { randomId, count, 0 }, playerId, varChangedMap, skillDic, decorationDic, lansqDic, lansqForceDic);
            }
        }
        else if (type == Constant.random_weapon_from_lootItem)
        {
            foreach (LootItem loot in getRateLootitem(propId))
            {
                addItem(player, money, consumableDic, materialDic, fragmentDic, weaponDic, new[] { loot.item_id, count, loot.item_rev_id }, playerId, varChangedMap, skillDic, decorationDic, lansqDic, lansqForceDic);
            }
        }
        else
        {
            Log.E("[ServiceUtil] item {0} of type {1} can't be granted", propId, type);
        }
    }

    // The row already in this request's dictionary, else the stored one (put in the dictionary), else null.
    static T Row<T>(Dictionary<string, T> dic, string key, string table, int playerId, int propId) where T : SqlDataBase, new()
    {
        T row;
        if (!dic.TryGetValue(key, out row))
        {
            row = DAO<T>.GetInfoWithCondition(table, "player_id", playerId, "prop_id", propId);
            if (row != null) dic[key] = row;
        }
        return row;
    }

    // A new row id: above every stored one and every one handed out before (new rows are stored only on sync).
    int NextId(string table, ref int last)
    {
        int stored = 0;
        List<Dictionary<string, object>> r = DBManager.Instance.execute("select max(id) as m from " + table);
        if (r != null && r.Count > 0 && r[0]["m"] != null)
        {
            stored = Convert.ToInt32(r[0]["m"]);
        }
        last = Math.Max(stored, last) + 1;
        return last;
    }

    public T_PlayerWeapon generateWeaponByWeaponIdAndPropsrev(int playerId, int weaponId, PropsRev rev)
    {
        int now = ToolUtil.getTimeNow();
        return new T_PlayerWeapon
        {
            id = NextId(Constant.tbl_player_weapon, ref _lastWeaponId), playerId = playerId, weaponId = weaponId,
            star = rev.star, appraise = rev.appraise, revId = rev.id, level = 1, createTime = now,
            lvCrit = 1, lvRof = 1, lvAmmo = 1, lvPrecise = 1, lvPenetrate = 1, lvRecoil = 1,   // parts start at level 1 (WeaponPartInfo level-1 rows)
            expire = rev.lease > 0 ? now + rev.lease : 0
        };
    }

    public T_PlayerSkill generateSkillBySkillIdAndPropsrev(int playerId, int skillId, PropsRev rev)
    {
        return new T_PlayerSkill { id = NextId(Constant.tbl_player_skill, ref _lastSkillId), playerId = playerId, skillId = skillId, star = rev.star, appraise = rev.appraise };
    }

    // {"update": [...]} with every row addItem touched, the player row when energy changed and the money row
    // when gold or diamonds changed.
    public JsonData getItemInfoSyncMap(T_Player player, T_PlayerMoney money, Dictionary<string, T_PlayerConsumable> consumableDic,
        Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic,
        Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic,
        Dictionary<string, T_PlayerDecoration> decorationDic, Dictionary<string, T_PlayerLansq> lansqDic,
        Dictionary<string, T_PlayerLansqForce> lansqForceDic, Dictionary<string, bool> varChangedMap)
    {
        JsonData sync = new JsonData();
        bool changed;
        if (varChangedMap.TryGetValue(Constant.addEp, out changed) && changed) AddToSync(sync, "update", Constant.tbl_player, player);
        if ((varChangedMap.TryGetValue(Constant.addGold, out changed) && changed) || (varChangedMap.TryGetValue(Constant.addDiamond, out changed) && changed))
        {
            AddToSync(sync, "update", Constant.tbl_player_money, money);
        }
        AddAll(sync, Constant.tbl_player_consumable, consumableDic.Values);
        AddAll(sync, Constant.tbl_player_material, materialDic.Values);
        AddAll(sync, Constant.tbl_player_fragment, fragmentDic.Values);
        AddAll(sync, Constant.tbl_player_weapon, weaponDic.Values);
        AddAll(sync, Constant.tbl_player_skill, skillDic.Values);
        AddAll(sync, Constant.tbl_player_decoration, decorationDic.Values);
        AddAll(sync, Constant.tbl_player_lansq, lansqDic.Values);
        AddAll(sync, Constant.tbl_player_lansq_force, lansqForceDic.Values);
        if (!sync.ContainsKey("update"))
        {
            sync["update"] = NewArray();
        }
        return sync;
    }

    static void AddAll<T>(JsonData sync, string table, IEnumerable<T> rows) where T : SqlDataBase
    {
        foreach (T row in rows) AddToSync(sync, "update", table, row);
    }

    static JsonData NewArray()
    {
        JsonData a = new JsonData();
        a.SetJsonType(JsonType.Array);
        return a;
    }

    static void AddToSync(JsonData sync, string op, string table, SqlDataBase row)
    {
        if (!sync.ContainsKey(op))
        {
            sync[op] = NewArray();
        }
        JsonData entry = new JsonData();
        entry["tbl"] = table;
        entry["data"] = row.ToString();
        sync[op].Add(entry);
    }

    public void addPlayerAchiveToSync(T_PlayerAchivement achive, JsonData sync)
    {
        AddToSync(sync, "update", Constant.tbl_player_achivement, achive);
    }

    public void addPlayerDailyTaskToSync(T_PlayerDailyTask task, JsonData sync)
    {
        AddToSync(sync, "update", Constant.tbl_player_daily_task, task);
    }

    // A spent stack: updated while some remain, deleted at zero.
    public void addMinusConsumeToSync(T_PlayerConsumable consumable, JsonData sync)
    {
        AddToSync(sync, consumable.Count > 0 ? "update" : "delete", Constant.tbl_player_consumable, consumable);
    }

    #endregion

    #region spending

    // need: prop id -> count; have: the player's stacks by prop id.
    public bool checkNumEnough(Dictionary<string, string> need, Dictionary<string, T_PlayerConsumable> have)
    {
        foreach (KeyValuePair<string, string> kv in need)
        {
            T_PlayerConsumable c;
            if (!have.TryGetValue(kv.Key, out c) || c.Count < Convert.ToInt32(kv.Value))
            {
                return false;
            }
        }
        return true;
    }

    public void minusConsumabe(Dictionary<string, string> need, Dictionary<string, T_PlayerConsumable> have)
    {
        foreach (KeyValuePair<string, string> kv in need)
        {
            T_PlayerConsumable c;
            if (have.TryGetValue(kv.Key, out c))
            {
                c.Count = Math.Max(0, c.Count - Convert.ToInt32(kv.Value));
                c.EquipedCount = Math.Min(c.EquipedCount, c.Count);
            }
        }
    }

    // The player's stack less count (not stored yet); null when the player has none.
    public T_PlayerConsumable minusConsume(int playerId, int count, int propId)
    {
        T_PlayerConsumable c = DAO<T_PlayerConsumable>.GetInfoWithCondition(Constant.tbl_player_consumable, "player_id", playerId, "prop_id", propId);
        if (c != null)
        {
            c.Count = Math.Max(0, c.Count - count);
            c.EquipedCount = Math.Min(c.EquipedCount, c.Count);
        }
        return c;
    }

    public T_PlayerMaterial minusMaterial(int playerId, int count, int propId)
    {
        T_PlayerMaterial m = DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material, "player_id", playerId, "prop_id", propId);
        if (m != null)
        {
            m.Count = Math.Max(0, m.Count - count);
        }
        return m;
    }

    // Whether the player holds count of the prop, in the table of its type.
    public bool checkHasEoughPropNum(int playerId, int count, Props prop)
    {
        if (prop == null)
        {
            return false;
        }
        int have = 0;
        if (prop.type == TypeConsumable)
        {
            T_PlayerConsumable c = DAO<T_PlayerConsumable>.GetInfoWithCondition(Constant.tbl_player_consumable, "player_id", playerId, "prop_id", prop.id);
            have = c == null ? 0 : c.Count;
        }
        else if (prop.type == TypeMaterial)
        {
            T_PlayerMaterial m = DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material, "player_id", playerId, "prop_id", prop.id);
            have = m == null ? 0 : m.Count;
        }
        else if (prop.type == TypeFragment)
        {
            T_PlayerFragment f = DAO<T_PlayerFragment>.GetInfoWithCondition(Constant.tbl_player_fragment, "player_id", playerId, "prop_id", prop.id);
            have = f == null ? 0 : f.Count;
        }
        else if (prop.type == TypeDecoration)
        {
            T_PlayerDecoration d = DAO<T_PlayerDecoration>.GetInfoWithCondition(Constant.tbl_player_decoration, "player_id", playerId, "prop_id", prop.id);
            have = d == null ? 0 : d.Count;
        }
        return have >= count;
    }

    #endregion

    #region loot

    // A package prop opens its own loot package (pkg_id = prop id), once per item used.
    public List<int> getItemListFromPropsItem(Props prop, int id, int count)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < count && prop != null; i++)
        {
            list.Add(id);
        }
        return list;
    }

    // Draws every package of the list (a package listed twice draws twice). In a package, the rows of mode 1
    // give one item picked by weight (chance); the other rows drop each on their own with chance in thousandths.
    public List<LootItem> getpkgLootitem(List<int> pkgIds)
    {
        List<LootItem> result = new List<LootItem>();
        foreach (int pkgId in pkgIds)
        {
            List<LootItem> rows = DAO<LootItem>.GetInfosWithCondition("LootItem", "pkg_id", pkgId) ?? new List<LootItem>();
            LootItem picked = PickByWeight(rows.FindAll(r => r.mode == 1));
            if (picked != null)
            {
                result.Add(picked);
            }
            foreach (LootItem r in rows)
            {
                if (r.mode != 1 && Rng.Next(1000) < r.chance)
                {
                    result.Add(r);
                }
            }
        }
        return result;
    }

    // One row of the package, picked by weight (chance); empty when the package has none.
    public List<LootItem> getRateLootitem(int pkgId)
    {
        List<LootItem> result = new List<LootItem>();
        LootItem picked = PickByWeight(DAO<LootItem>.GetInfosWithCondition("LootItem", "pkg_id", pkgId));
        if (picked != null)
        {
            result.Add(picked);
        }
        return result;
    }

    static LootItem PickByWeight(List<LootItem> rows)
    {
        if (rows == null || rows.Count == 0)
        {
            return null;
        }
        int total = 0;
        foreach (LootItem r in rows) total += Math.Max(0, r.chance);
        if (total == 0)
        {
            return rows[Rng.Next(rows.Count)];
        }
        int roll = Rng.Next(total);
        foreach (LootItem r in rows)
        {
            roll -= Math.Max(0, r.chance);
            if (roll < 0) return r;
        }
        return rows[rows.Count - 1];
    }

    #endregion

    #region stages and equipment

    static int StarCount(string stars)
    {
        if (string.IsNullOrEmpty(stars))
        {
            return 0;
        }
        int n = 0;
        JsonData data = JsonMapper.ToObject(stars);
        if (data.IsObject)
        {
            foreach (string k in data.Keys) if (Convert.ToInt32(data[k].ToString()) == 1) n++;
        }
        return n;
    }

    // Stars the player earned over all stages (best run of each).
    public int computeStars(int playerId)
    {
        int total = 0;
        List<T_PlayerStageLevel> rows = DAO<T_PlayerStageLevel>.GetInfosWithCondition(Constant.tbl_stage_level, "player_id", playerId);
        if (rows != null)
        {
            foreach (T_PlayerStageLevel r in rows) total += StarCount(r.Stars);
        }
        return total;
    }

    // Whether every stage of the series is won with three stars.
    public bool checkHasFinishAllThreeStarPassLevelAchive(int playerId, int seriesId)
    {
        List<StageLevel> stages = DAO<StageLevel>.GetInfosWithCondition("StageLevel", "series_id", seriesId);
        if (stages == null || stages.Count == 0)
        {
            return false;
        }
        foreach (StageLevel s in stages)
        {
            T_PlayerStageLevel r = DAO<T_PlayerStageLevel>.GetInfoWithCondition(Constant.tbl_stage_level, "player_id", playerId, "stage_level_id", s.id);
            if (r == null || StarCount(r.Stars) < 3)
            {
                return false;
            }
        }
        return true;
    }

    // The EquipmentUpgrade row that raises an equipment slot (type) from level; -1 when none.
    public int getEquipmentIDByParameter(int attr, int type, int level)
    {
        EquipmentUpgrade row = DAO<EquipmentUpgrade>.GetInfoWithCondition("EquipmentUpgrade", "type", type, "level", level);
        return row == null ? -1 : row.id;
    }

    // The highest level a slot reaches: one above its last upgrade row.
    public int getMaxLvOfType(int attr, int type)
    {
        int max = 0;
        List<EquipmentUpgrade> rows = DAO<EquipmentUpgrade>.GetInfosWithCondition("EquipmentUpgrade", "type", type);
        if (rows != null)
        {
            foreach (EquipmentUpgrade r in rows) max = Math.Max(max, r.level + 1);
        }
        return max;
    }

    // The EquipmentUpgrade table names no materials (only gold and diamonds), so an upgrade needs none:
    // nothing is added to needMat and the check passes.
    public bool checkMaterialWhenEquipUpgrade(int playerId, EquipmentUpgrade upgrade, Dictionary<int, T_PlayerMaterial> haveMat, Dictionary<int, int> needMat)
    {
        return upgrade != null;
    }

    #endregion

    #region achievements

    // Adds value to (for state types: raises to value) the progress of the player's open achievements of the type (of the
    // series param2 when not 0); a finished one opens the achievement it unlocks. Changed rows go to changed.
    public void updateAchivement(int type, int value, int param2, int playerId, List<T_PlayerAchivement> changed)
    {
        List<Achivement> all = DAO<Achivement>.GetInfosWithCondition("Achivement", "type", type);
        if (all == null)
        {
            return;
        }
        bool isState = Array.IndexOf(StateAchieveTypes, type) >= 0;
        foreach (Achivement a in all)
        {
            if (param2 != 0 && a.param2 != param2)
            {
                continue;
            }
            T_PlayerAchivement row = Find(changed, playerId, a.id) ?? DAO<T_PlayerAchivement>.GetInfoWithCondition(Constant.tbl_player_achivement, "player_id", playerId, "achive_id", a.id);
            int add = value;
            if (row == null)
            {
                Achivement before = all.Find(x => x.unlock_id == a.id && x.id != a.id);
                T_PlayerAchivement prev = before == null ? null : Find(changed, playerId, before.id) ?? DAO<T_PlayerAchivement>.GetInfoWithCondition(Constant.tbl_player_achivement, "player_id", playerId, "achive_id", before.id);
                if (before != null && (prev == null || prev.Status < Constant.achieve_finish))
                {
                    continue;   // locked until the achievement that unlocks it (unlock_id) is finished
                }
                row = new T_PlayerAchivement { Player_id = playerId, Achive_id = a.id, Status = Constant.achieve_proceed };
                if (prev != null && Array.IndexOf(CarriedAchieveTypes, type) >= 0)
                {
                    row.Param1 = prev.Param1;
                    if (changed.Contains(prev)) add = 0;   // prev already counted this event
                }
            }
            if (row.Status != Constant.achieve_proceed)
            {
                continue;
            }
            row.Param1 = isState ? Math.Max(row.Param1, value) : row.Param1 + add;
            if (row.Param1 >= a.param1)
            {
                row.Status = Constant.achieve_finish;
            }
            if (!changed.Contains(row))
            {
                changed.Add(row);
            }
        }
    }

    // Achievements about what the player owns: weapons collected, decorations collected, best weapon level.
    public void updateItemRelatedAchive(Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic,
        Dictionary<string, T_PlayerDecoration> decorationDic, Dictionary<string, T_PlayerLansq> lansqDic, int playerId, List<T_PlayerAchivement> changed)
    {
        if (weaponDic.Count > 0)
        {
            HashSet<int> kinds = new HashSet<int>();
            int bestLevel = 0;
            List<T_PlayerWeapon> stored = DAO<T_PlayerWeapon>.GetInfosWithCondition(Constant.tbl_player_weapon, "player_id", playerId) ?? new List<T_PlayerWeapon>();
            stored.AddRange(weaponDic.Values);
            foreach (T_PlayerWeapon w in stored)
            {
                kinds.Add(w.weaponId);
                bestLevel = Math.Max(bestLevel, w.level);
            }
            updateAchivement(Constant.achieve_weapon_collect_num, kinds.Count, 0, playerId, changed);
            updateAchivement(Constant.achieve_weapon_level, bestLevel, 0, playerId, changed);
        }
        if (decorationDic.Count > 0)
        {
            HashSet<int> kinds = new HashSet<int>();
            List<T_PlayerDecoration> stored = DAO<T_PlayerDecoration>.GetInfosWithCondition(Constant.tbl_player_decoration, "player_id", playerId) ?? new List<T_PlayerDecoration>();
            stored.AddRange(decorationDic.Values);
            foreach (T_PlayerDecoration d in stored) if (d.Count > 0) kinds.Add(d.Prop_id);
            updateAchivement(Constant.achieve_collect_decoration, kinds.Count, 0, playerId, changed);
        }
    }

    static T_PlayerAchivement Find(List<T_PlayerAchivement> rows, int playerId, int achiveId)
    {
        return rows.Find(r => r.Player_id == playerId && r.Achive_id == achiveId);
    }

    #endregion
}
