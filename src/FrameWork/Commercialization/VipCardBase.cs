using Ixvovik;
using SDK;

namespace FrameWork.Commercialization
{
    /// <summary>A VIP card: its subscription sku and what it gives (gold factor, energy recovery factor, energy cap).</summary>
    public class VipCardBase
    {
        public VipType type { get; private set; }
        public string skuID;
        public float goldPromote = 1f;
        public float energyPromote = 1f;
        public float energyMax;

        public VipCardBase(VipType type)
        {
            this.type = type;
        }

        public virtual void Subscribe()
        {
            if (!string.IsNullOrEmpty(skuID))
            {
                SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Subscription(skuID);
            }
        }

        /// <summary>The sku of the subscription row (Recharge type 4) of that group, or null.</summary>
        protected static string SubscriptionSku(int group)
        {
            Recharge recharge = DAO<Recharge>.GetAllInfos("Recharge").Find(r => r.type == 4 && r.group == group);
            return recharge == null ? null : recharge.google_play;
        }
    }
}
