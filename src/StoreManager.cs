// The in-game shop: shop lists, lock and money checks, and purchases through the local services
// (GetShopListService, ShopPurchaseService), which take the price from player_money and add the goods.
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;
using LitJson;

public class StoreManager : MonoBehaviour
{
    /// <summary>
    /// Carries only the isFree answer; FreeToday builds a fresh one for each call.
    /// </summary>
    public class FreeBuyInfo
    {
        public bool isFree;
    }

    /// <summary>
    /// Send passes this to fail when a gold purchase fails and the player's gold is below the
    /// recomputed cost; 105 is the same case for diamonds.
    /// </summary>
    public const int GoldNotEnough = 104;
    public const int DiamondNotEnough = 105;
    /// <summary>
    /// PlayerPrefs key for the purchase in flight, stored as "id|count|priceType|discount".
    /// Purchase writes it before Send and deletes it after, and RecoveryPurchese replays it.
    /// </summary>
    const string PendingKey = "StoreManager_PendingPurchase";

    public static StoreManager Instance
    {
        get { return GameRoot.Instance != null ? GameRoot.Instance.storeManager : null; }
    }

    public bool Init()
    {
        return true;
    }

    // ---- player and money ----

    /// <summary>The signed-in player's id, or the player database's own player before sign-in.</summary>
    public static int PlayerId()
    {
        UserRoleManager roles = UserRoleManager.Instance;
        // The server role's id comes first; the local player row is the fallback, and 0 is
        // returned when neither exists.
        if (roles != null && roles.userRoleInfo != null && roles.userRoleInfo.srvData != null) return roles.userRoleInfo.srvData.id;
        T_Player player = DAO<T_Player>.GetInfoWithSql("select * from player");
        return player == null ? 0 : player.id;
    }

    public static T_PlayerMoney PlayerMoney()
    {
        // Returns null when no money row matches; every caller here treats null as no money.
        return DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", PlayerId());
    }

    public static int Money(PriceType type)
    {
        T_PlayerMoney m = PlayerMoney();
        if (m == null) return 0;
        switch (type)
        {
            case PriceType.Gold: return m.Gold;
            case PriceType.Diamond: return m.Diamond;
            case PriceType.PKCoin: return m.Pvp_gold;
            case PriceType.ChlgCoin: return m.Clg_gold;
            // Unknown price types count as 0 money, so any positive price in them fails the
            // affordability check.
            default: return 0;
        }
    }

    public bool IsMoneyEnoughToPurchase(Currency price)
    {
        // A null price is never affordable. For example, a price of 100 gold against 80 gold gives
        // false.
        return price != null && Money(price.PriceType) >= price.Price;
    }

    public bool IsMoneyEnoughToPurchase(int purchaseId, int count = 1)
    {
        PurchaseItem item = DAO<PurchaseItem>.GetById(purchaseId);
        // Checks the total for count items; for example, price 50 with count 3 checks against 150.
        // An unknown purchase id gives false.
        return item != null && IsMoneyEnoughToPurchase(new Currency((PriceType)item.price_type, item.price * count));
    }

    /// <summary>True when the player can pay; otherwise shows the not-enough pop-up (leading to the store) and returns false.</summary>
    public bool PopNotEnoughMoneyView(Currency price)
    {
        if (IsMoneyEnoughToPurchase(price)) return true;
        // A null price shows the gold message.
        PopNotEnoughMoneyView(price == null ? PriceType.Gold : price.PriceType);
        return false;
    }

    public bool PopNotEnoughMoneyView(PriceType type)
    {
        // Any type other than Gold gets the diamond text and opens store tab 1.
        bool gold = type == PriceType.Gold;
        SimplePopPage.Options op = new SimplePopPage.Options();
        op.style = SimplePopPage.Style.OneBtn;
        op.title = string.Empty;
        op.content = Localization.Instance.GetText(gold ? "Equip009" : "Equip010");
        op.tipMBtn = Localization.Instance.GetText("Equip008");
        op.actionMBtn = () => { PageManager.Instance.GoPage("StorePageLS", gold ? 0 : 1); };
        HudManager.Instance.PopSimplePopView(op);
        // Always false, so a caller can return this result directly.
        return false;
    }

    // ---- locks ----

    /// <summary>islock is true when the item's unlock condition is met (or it has none); UnlockType and num are the condition.</summary>
    public PurchaseLock IsLockPurchase(int purchaseId)
    {
        PurchaseItem item = DAO<PurchaseItem>.GetById(purchaseId);
        PurchaseLock result = new PurchaseLock();
        // An unknown item returns the new PurchaseLock without any condition fields set.
        if (item == null) return result;
        result.UnlockType = (UnLockType)item.unlock_type;
        result.num = item.unlock_num;
        // islock true means the condition is met: NoType counts as met, and any unlisted type
        // counts as not met.
        switch (result.UnlockType)
        {
            case UnLockType.NoType: result.islock = true; break;
            case UnLockType.LockType_Stage: result.islock = StageManager.Instance.IsStageLevelWin(item.unlock_num); break;
            case UnLockType.LockType_VIP: result.islock = FrameWork.Commercialization.VipController.Instance.isVip; break;
            case UnLockType.LockType_Achievement:
                T_PlayerAchivement a = DAO<T_PlayerAchivement>.GetInfoWithCondition("player_achivement", "player_id", PlayerId(), "achive_id", item.unlock_num);
                // The achievement counts only when its row exists and its Status is above 0.
                result.islock = a != null && a.Status > 0;
                break;
            default: result.islock = false; break;
        }
        return result;
    }

    // ---- shop list ----

    /// <summary>The goods of a shop as [purchase id, bought count] pairs.</summary>
    public void ReqShopGoodsList(StoreType storeType, SubStoreType subType, Action<List<int[]>> succ, Action<int, string> fail = null, int page = 0, object arg1 = null, object arg2 = null)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args["pid"] = PlayerId().ToString();
        args["type"] = ((int)storeType).ToString();
        args["stype"] = ((int)subType).ToString();
        bool done = false;
        // done is checked right after shopList returns, so only a callback made during that call
        // counts as success.
        GetShopListService.Instance.shopList(args, data =>
        {
            done = true;
            List<int[]> list = new List<int[]>();
            // Each element is read as a two-item array of [purchase id, bought count]. When the
            // data is not an array, succ still runs with an empty list.
            if (data != null && data.IsArray)
                for (int i = 0; i < data.Count; i++)
                    list.Add(new int[] { (int)data[i][0], (int)data[i][1] });
            if (succ != null) succ(list);
        });
        if (!done && fail != null) fail(StorageManager.RequestFailed, string.Empty);
    }

    // ---- purchases ----

    public void ReqPurchaseGoods(int purchaseId, bool isFree, int count = 1, Action<List<AwardData>> succ = null, Action<int, string> fail = null)
    {
        PurchaseItem item = DAO<PurchaseItem>.GetById(purchaseId);
        // When the item is missing, gold is used as the price type.
        Purchase(purchaseId, count, isFree, item == null ? (int)PriceType.Gold : item.price_type, 1f, succ, fail);
    }

    public void ReqPurchaseGoodswithCount(int purchaseId, int count, bool isFree, int priceType, Action<List<AwardData>> succ, Action<int, string> fail = null)
    {
        Purchase(purchaseId, count, isFree, priceType, 1f, succ, fail);
    }

    public void ReqPurchaseGoodswithCount(int purchaseId, int count, bool isFree, int priceType, float discount, Action<List<AwardData>> succ, Action<int, string> fail = null)
    {
        Purchase(purchaseId, count, isFree, priceType, discount, succ, fail);
    }

    /// <summary>Buys count of the item at price × count × discount in gold (1) or diamonds (2); a free item costs nothing.
    /// On success the inventory is reloaded and succ gets the goods added; otherwise fail gets 104/105 when money was short.</summary>
    void Purchase(int purchaseId, int count, bool isFree, int priceType, float discount, Action<List<AwardData>> succ, Action<int, string> fail)
    {
        // A free purchase sends a discount of 0, so its cost works out to 0.
        float dis = isFree ? 0f : discount;
        // The invariant culture keeps '.' as the decimal point, so RecoveryPurchese's invariant
        // float.Parse can read the value back, as in "12|2|1|0.5". The record survives only if the
        // game stops while Send is running.
        PlayerPrefs.SetString(PendingKey, string.Join("|", purchaseId, count, priceType, dis.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        Send(purchaseId, count, priceType, dis, succ, fail);
        PlayerPrefs.DeleteKey(PendingKey);
    }

    void Send(int purchaseId, int count, int priceType, float dis, Action<List<AwardData>> succ, Action<int, string> fail)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        // A count below 1 is sent as 1; the id goes as "id=count", for example "12=3".
        args["id"] = purchaseId + "=" + Math.Max(1, count);
        args["pid"] = PlayerId().ToString();
        args["Type"] = priceType.ToString();
        args["discount"] = dis.ToString(System.Globalization.CultureInfo.InvariantCulture);
        bool done = false;
        List<AwardData> awards = new List<AwardData>();
        ShopPurchaseService.Instance.shopPurchase(args, data =>
        {
            done = true;
            if (data != null && data.IsArray)
                for (int i = 0; i < data.Count; i++)
                    awards.Add(new AwardData { id = (int)data[i]["id"], count = (int)data[i]["count"], rev = (int)data[i]["rev"] });
        });
        // A purchase can add any kind of goods, so success reloads all five inventory caches
        // before succ receives the awards.
        if (done)
        {
            StorageManager storage = StorageManager.Instance;
            if (storage != null)
            {
                storage.InitWeaponData();
                storage.InitSkillData();
                storage.InitConsumableData();
                storage.InitFragmentData();
                storage.InitDecorationDB();
            }
            if (succ != null) succ(awards);
            return;
        }
        if (fail == null) return;
        PurchaseItem item = DAO<PurchaseItem>.GetById(purchaseId);
        // The cost is recomputed the way Purchase describes it: for example, price 100 with count
        // 2 and discount 0.5 gives 100, truncated to an int. This value decides whether fail gets
        // 104, 105 or RequestFailed.
        int cost = item == null ? 0 : (int)(item.price * Math.Max(1, count) * dis);
        if (priceType == (int)PriceType.Gold && Money(PriceType.Gold) < cost) fail(GoldNotEnough, string.Empty);
        else if (priceType == (int)PriceType.Diamond && Money(PriceType.Diamond) < cost) fail(DiamondNotEnough, string.Empty);
        else fail(StorageManager.RequestFailed, string.Empty);
    }

    /// <summary>Finishes a purchase that was under way when the game last stopped.</summary>
    public void RecoveryPurchese()
    {
        string pending = PlayerPrefs.GetString(PendingKey, string.Empty);
        if (string.IsNullOrEmpty(pending)) return;
        // The key is removed before resending, so a stop during recovery does not replay the
        // purchase again.
        PlayerPrefs.DeleteKey(PendingKey);
        string[] p = pending.Split('|');
        if (p.Length < 4) return;
        // The purchase is resent with no callbacks. A success shows only through the reloaded
        // inventory, and a failure is dropped.
        Send(int.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2]), float.Parse(p[3], System.Globalization.CultureInfo.InvariantCulture), null, null);
    }

    // ---- daily free draw (old store page) ----

    static FreeBuyInfo FreeToday(string key)
    {
        // The draw is free whenever the stored string differs from today's local date in
        // yyyy-MM-dd form, which includes an empty or older value.
        return new FreeBuyInfo { isFree = PlayerPrefs.GetString(key, string.Empty) != DateTime.Now.ToString("yyyy-MM-dd") };
    }

    /// <summary>
    /// Gold and diamond draws use separate keys, so each one tracks its own day.
    /// </summary>
    public FreeBuyInfo IsFreeGoldBuyOne() { return FreeToday("StoreManager_FreeGold"); }

    public FreeBuyInfo IsFreeDiamondBuyOne() { return FreeToday("StoreManager_FreeDiamond"); }
}
