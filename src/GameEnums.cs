// The game's small enums and constant sets that their callers name (states, shop and task kinds, window kinds).

public enum RewardState { Unlock, Ready, Timer, Over }

/// <summary>Achievement kinds whose description is shown without the param1 format.</summary>
public enum EAchieveType { VipLevel = 1, RolePower = 2 }

/// <summary>Equipment slots; they start at 1 and are stored at index type - 1 of srvData.equips.</summary>
public enum EquipmentType { Helmet = 1, Vest, Uniform, Boot, Glove }

public enum RoleType { Player, Lansquenet }

public enum MallShopType { Weapon = 1 }

public enum PayType { Gold = 1, Diamond = 2 }

public enum SystemTaskEventType { PVP_GAME_TOTAL_SKILL = 1, AT2_SKILL_ALL = 2 }

public enum UIWinType { Normal, Pop, Flash }

/// <summary>Store-side unlock kinds: PurchaseLock.UnlockType (an UnLockType) and PurchaseItem.unlock_type compare with these.</summary>
public static class StoreUnlockType
{
    public const UnLockType NoLock = UnLockType.NoType;
    public const UnLockType NeedTip = (UnLockType)5;
}
