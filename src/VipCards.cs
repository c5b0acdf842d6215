using FrameWork.Commercialization;
using SDK;

// The cards are in the global namespace: VipController.InitVip finds them with Type.GetType(VipType + "Card").

/// <summary>No card: no sku, normal gold, energy recovery and energy cap.</summary>
public class NoneCard : VipCardBase
{
    public NoneCard(VipType type) : base(type)
    {
        energyMax = StaticValueManager.Instance.GetStaticValue(StaticType.EnergyMax);
    }
}

/// <summary>The free trial week (Recharge subscription group 0); once paid, the player has had the trial.</summary>
public class TestCard : WeekCard
{
    public TestCard(VipType type) : base(type)
    {
        skuID = SubscriptionSku(0);
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OnSubscriptionComplete += sku =>
        {
            if (sku == skuID)
            {
                VipController.Instance.hasSubTestVip = true;
            }
        };
    }
}

/// <summary>The month card (Recharge subscription group 2): the week card's gifts under its own sku.</summary>
public class MonthCard : WeekCard
{
    public MonthCard(VipType type) : base(type)
    {
        skuID = SubscriptionSku(2);
    }
}
