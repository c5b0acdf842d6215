// Whether a shop item is locked (StoreManager.IsLockPurchase): islock, the unlock condition's kind and its parameter (a stage or achievement id).
public class PurchaseLock
{
    public bool islock;
    public UnLockType UnlockType;
    public int num;
}
