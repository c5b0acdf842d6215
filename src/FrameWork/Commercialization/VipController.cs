/*
 * Holds the VIP card the player currently has and announces changes to it. InitVip creates one
 * card per VipType by reflection and asks the billing SDK whether each card's SKU is subscribed.
 * It keeps the last subscribed card as current, or falls back to the None card, then asks the
 * server to add EP and runs the callback when the server answers. Subscribe starts a purchase on
 * one card, and SendMessageToController switches the current card and raises OnVipChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork.Commercialization
{

    public class VipController : MonoBehaviour
    {
        public event Action<VipCardBase> OnVipChanged;

        public static VipController Instance
        {
            get
            {
                if (GameRoot.Instance != null)
                {
                    return GameRoot.Instance.vipController;
                }
                else
                {
                    return null;
                }
            }
        }

        public VipCardBase currentCard { get; private set; }

        /// <summary>
        /// currentCard is null until InitVip sets it, and null is not a NoneCard, so this reads
        /// true before initialisation.
        /// </summary>
        public bool isVip { get { return !(currentCard is NoneCard); } }
        private Dictionary<VipType, VipCardBase> vipDic = new Dictionary<VipType, VipCardBase>();


        //目前测试卡是否买下来的标志
        public bool hasSubTestVip
        {
            get
            {
                return module_state.Instance.GetPlayerModule(701);
            }
            set
            {
                // The assigned value is ignored; any assignment records 1 for module 701.
                module_state.Instance.Record(701, 1);
            }
        }

        public bool Init()
        {
            return true;
        }

        public void InitVip(Action callback)
        {
            // Indices are cast back to VipType, which assumes its members run from 0 to n-1. Each
            // member name plus "Card" must name a type with a VipType constructor that
            // Type.GetType can find.
            for (int i = 0; i < Enum.GetNames(typeof(VipType)).Length; i++)
            {
                string typeName = ((VipType)(i)) + "Card";
                VipCardBase card = Activator.CreateInstance(Type.GetType(typeName), ((VipType)(i))) as VipCardBase;
                // Add throws on a key already present, so InitVip can run only once per
                // controller.
                vipDic.Add(((VipType)(i)), card);
                if (!String.IsNullOrEmpty(card.skuID))
                {
                    try
                    {
                        if (SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.QuerySubscription(card.skuID))
                        {
                            // A subscribed card later in enum order overwrites an earlier one.
                            currentCard = card;
                            if (card.skuID == "sniper.honor.real3d.shooter.assassin.free.android.vip7")
                            {
                                module_state.Instance.Record(701, 1);
                            }
                            Debug.Log(card.skuID + " is true");
                        }
                        else
                        {
                            Debug.Log(card.skuID + " is false");
                        }
                    }
                    catch (Exception e)
                    {
                        // A billing error on one card is logged, and the loop goes on to the
                        // remaining cards.
                        Debug.Log(e);
                    }
                }
            }
            Dictionary<string, string> field = new Dictionary<string, string>();
            field.Add("pid", (UserRoleManager.Instance.userRoleInfo.srvData.id).ToString());
            if (currentCard == null)
            {
                currentCard = vipDic[VipType.None];
            }
            Debug.Log("Card is Inited");
            AddAndSubEpService.Instance.AddTotalEp(field, delegate (LitJson.JsonData data)
             {
                 if (callback != null)
                 {
                     callback();
                 }
             });
        }

        public VipCardBase Get(VipType type)
        {
            return vipDic[type];
        }

        public void Subscribe(VipType type)
        {
            vipDic[type].Subscribe();
        }

        /// <summary>
        /// 发消息给controller
        /// </summary>
        /// <param name="type"></param>
        public void SendMessageToController(VipType type)
        {
            currentCard = vipDic[type];
            if (OnVipChanged != null)
            {
                OnVipChanged(currentCard);
            }
        }

    }
}
