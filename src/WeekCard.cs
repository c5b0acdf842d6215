/*
 * A VIP card whose constructor takes its gold and energy factors from static values and its SKU
 * from the first Recharge row with type 4 and group 1. It also listens for the billing SDK's
 * subscription completion. When a completion names this SKU, it switches VipController to this
 * card and asks the store to grant the current chapter's first weapon with s_type 3 if the player
 * lacks it. It then requests an EP update that fires "ShowLevelEP".
 */
using FrameWork.Commercialization;
using LitJson;
using Ixvovik;
using SDK;
using System.Collections.Generic;
using UnityEngine;

public class WeekCard : VipCardBase
{
    public WeekCard(VipType type) : base(type)
    {
        // A static value of 0.2 gives goldPromote 1.2, while the same value for energy below gives
        // energyPromote 0.8.
        goldPromote = StaticValueManager.Instance.GetStaticValue(StaticType.GoldAccelerate) + 1;

        energyPromote = 1.0f - StaticValueManager.Instance.GetStaticValue(StaticType.EnegyAccelerate);

        energyMax = StaticValueManager.Instance.GetStaticValue(StaticType.EnegyVipMax);

        skuID = DAO<Recharge>.GetAllInfos("Recharge").Find(recharge => (recharge.type == 4) && (recharge.group == 1)).google_play;
        // Every constructed card adds its own handler, so each one hears every completion, and the
        // SKU check below decides which card acts.
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OnSubscriptionComplete += OnSubScriptionComplete;
    }
    public override void Subscribe()
    {
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Subscription(skuID);
    }

    private void OnSubScriptionComplete(string obj)
    {
        if (obj == skuID)
        {
            VipController.Instance.SendMessageToController(type);
            //当前章节最新id的神器碎片
            int curChapterId = StageManager.Instance.GetNewestChapterUnLocked();
            List<WeaponInfo> list = DAO<WeaponInfo>.GetAllInfos("WeaponInfo");
            WeaponInfo info = null;
            for (int i = 0; i < list.Count; i++)
            {
                if ((list[i].s_type == 3) && (list[i].chapter_id == curChapterId))
                {
                    info = list[i];
                    break;
                }
            }
            if (info != null && !StorageManager.Instance.weaponDict.ContainsKey(info.id))
            {
                StoreManager.Instance.ReqPurchaseGoods(info.id, true);
            }
            Dictionary<string, string> field = new Dictionary<string, string>();
            field["pid"] = UserRoleManager.Instance.userRoleInfo.srvData.id.ToString();
            AddAndSubEpService.Instance.AddEpCallBack(field, (data) =>
            {
                EventDispatcher.SendEvent("ShowLevelEP");
            });
        }
    }
}
