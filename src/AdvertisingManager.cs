/*
 * Runs the game's ad flow. Init loads the Advertising table into adDict keyed by id, preloads a
 * rewarded video, wires AdReward to RewardEvent and rebuilds delay entries for types with a
 * nonzero PlayerPrefs flag, which Update then ticks. Interstitials take two steps:
 * PlayAdvertisement and InsertAdvertisement roll a chance and store a pending show, and
 * ExcuteInsertAdvertisement later runs it and restarts that type's delay. Rewarded videos go
 * through ShowVideo, whose completion callback reports analytics and pays gold and gem through
 * AdReward. Init must run before any lookup or reward, and IsPlayVideo must run before
 * PlayVideoAdvertisiment because it fills the shared pms field.
 */
using System.Collections.Generic;
using SDK;
using UnityEngine;
using LitJson;
using Ixvovik;

public class AdvertisingManager : MonoBehaviour
{
    /// <summary>
    /// Shared module-status row for Constant.Advertisement. IsPlayVideo overwrites it, and
    /// PlayVideoAdvertisiment reads its int1 as the view count so far.
    /// </summary>
    private PlayerModuleStatus pms = new PlayerModuleStatus();
    /// <summary>
    /// Advertising rows keyed by row id, which lines up with the integer value of
    /// AdvertisementType. Filled once in Init; Add throws on a repeated key.
    /// </summary>
    private Dictionary<int,Ixvovik.Advertising> adDict = new Dictionary<int,Ixvovik.Advertising>();
    /// <summary>
    /// getAdvertisingDelay returns the first entry per type, so ExcuteInsertAdvertisement and
    /// PlayRefreshVideoAdvertisiment reuse an existing entry before adding a new one.
    /// </summary>
    private List<AdvertisingDelay> AdvertisingDelaylist = new List<AdvertisingDelay>();
    /// <summary>
    ////////跳转间隔时长
    /// </summary>
    public float DealtaTime;
    /// <summary>
    /// One-shot callback that Update invokes on the main loop once SDKAction has set isExcuteEvent,
    /// then clears.
    /// </summary>
    public System.Action AdThreat;
    /// <summary>
    /// 激励视频播放完毕回调委托
    /// </summary>
    /// <param name="gold">Gold.</param>
    /// <param name="gem">Gem.</param>
    /// <param name="callback">Callback.</param>
    delegate void AdEvent(int gold, int gem, System.Action<AddMoney> callback);
    /// <summary>
    /// Bound to RewardEvent in Init; every reward path invokes it, and invoking a null delegate
    /// throws, so Init must come first.
    /// </summary>
    AdEvent AdReward;
    /// <summary>
    /// Roll drawn in WelfareAdvertising and compared again with ad.random in
    /// PlayOtherVideoAdvertisiment for TaskPageRandom, so the side paid after the video is the side
    /// rolled before it.
    /// </summary>
    private float RandomReward;
    public bool isExcuteEvent;
    public bool IsInvalidate;
    /// <summary>
    /// Seconds since the stored welfare time: set in Start, then advanced by frame time in Update.
    /// </summary>
    public float TimeLimit;
    public bool PassTask;
    public bool ControlCloseWaitHud = false;
    private System.Action InsertAdvertisementCallBack;
    /// <summary>
    /// Type passed to the last PlayAdvertisement call. ExcuteInsertAdvertisement restarts the delay
    /// for it, and several video methods drop a pending interstitial when it is NotClickAd.
    /// </summary>
    private AdvertisementType _AdvertisementType;
    /// <summary>
    /// Reached through GameRoot rather than a static field, so it is null whenever
    /// GameRoot.Instance is null.
    /// </summary>
    public static AdvertisingManager Instance
    {
        get
        {
            if(GameRoot.Instance !=null)
                return GameRoot.Instance.advertisingManager;
            else
                return null;
        }
    }
    /// <summary>
    /// 广告数据 用于显示说明 例如：时间间隔  每天播放次数 观看视频以后的奖励数 表Advertisement
    /// </summary>
    public void Init()
    {
        List<Ixvovik.Advertising> AdList = new List<Ixvovik.Advertising>();
        // The DAO result replaces the empty list created on the line above.
        AdList = DAO<Ixvovik.Advertising>.GetAllInfos("Advertising");
        for (int i = 0; i < AdList.Count; i++)
        {
            // A repeated id, or a second Init call on a filled dictionary, throws here because Add
            // rejects existing keys.
            adDict.Add(AdList[i].id, AdList[i]);
        }
        SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.loadADRewardVideo();
        AdReward += RewardEvent;
        for (int i = 0; i < AdList.Count; i++)
        {
            // Concatenating an enum with a string uses its member name (or its number if
            // undefined), so EPPop gives the key AdvertisementTypeEPPop; any nonzero stored int
            // rebuilds a delay entry for that type.
            if(PlayerPrefs.GetInt("AdvertisementType"+ (AdvertisementType)AdList[i].id)!= 0)
            {
                AdvertisingDelay tmp = new AdvertisingDelay();
                tmp.Start((AdvertisementType)AdList[i].id);
                AdvertisingDelaylist.Add(tmp);
            }            
        }
    }
    /// <summary>
    /// 每一个广告详情数据  类型：AdvertisementType
    /// </summary>
    public Ixvovik.Advertising GetAdvertisingObj(AdvertisementType adtype)
    {
        Ixvovik.Advertising advertising = new Ixvovik.Advertising(); 
        // TryGetValue sets the out value to its default on a miss, so an unknown type returns
        // null, not the empty object made above.
        adDict.TryGetValue((int)adtype, out advertising);
        return advertising;
    }
    // Use this for initialization
    void Start()
    {
        //初始化福利时间
        if (PlayerPrefs.GetString("GetLibaoTime_AdvertisingManager", string.Empty) == string.Empty)
        {
            // The first launch stores the current local time as text, so TimeLimit starts near
            // zero.
            PlayerPrefs.SetString("GetLibaoTime_AdvertisingManager", System.DateTime.Now.ToString());
        }
        System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0);
        // The epoch is subtracted from both sides and cancels out, leaving the seconds between the
        // stored time and now; a time stored 90 seconds ago gives 90. DateTime.Parse reads the
        // string with the current culture, the same culture ToString used to write it.
        TimeLimit = (float)((System.DateTime.Now - dt).TotalSeconds - (System.DateTime.Parse(PlayerPrefs.GetString("GetLibaoTime_AdvertisingManager")) - dt).TotalSeconds);
    }
    public void InitInsertInvalidate()
    {
        // Module 401 with int1 equal to 1 is the record InvalidateInsertAdvertising writes after a
        // purchase; it turns off the interstitial path but not rewarded videos.
        PlayerModuleStatus pms = UserRoleManager.Instance.GetPlayerModuleStatus(401);
        if (pms == null || pms.int1 != 1)
        {
            IsInvalidate = false;
            Debug.Log("IS IsInvalidate" + IsInvalidate);
        }
        else if (pms.int1 == 1)
        {
            IsInvalidate = true;
            Debug.Log("IS IsInvalidate" + IsInvalidate);
        }
    }
    /// <summary>
    /// 福利视频
    /// </summary>
    public void WelfareAdvertising()
    {
        // Needs PassTask and TutorialPhase above 10; PassTask is cleared whether or not the popup
        // shows, so each pass gets one try.
        if(PassTask && (int)GlobalMiscData.TutorialPhase > 10)
        {
            // This roll is separate from RandomReward; it only decides whether the popup appears.
            if (IsRandomVideoAdvertisement(AdvertisementType.TaskPageRandom))
            {
                Ixvovik.Advertising AdTask = new Ixvovik.Advertising();
                adDict.TryGetValue(9, out AdTask);
                // Random.Range with floats includes both ends. A roll at or above ad.random pays
                // gold only, and a lower roll pays gem only: with random 0.3, a roll of 0.5 pays
                // gold.
                RandomReward = Random.Range(0f, 1f);
                int gold = 0;
                int gem = 0;
                if (RandomReward >= AdTask.random)
                {
                    gold = AdTask.gold;
                }
                else
                {
                    gem = AdTask.gem;
                }
                int RewardGlod = StaticVoidCtrl.MaxChapterAwardInt(gold);
                PageManager.Instance.PopPage("VideoRandomPopPage", RewardGlod, gem);
            }
            PassTask = false;
        }
    }
    /// <summary>
    /// </summary>
    /// <param name="advertisementType">
    /// 广告类型
    /// </param>
    public void PlayAdvertisement(AdvertisementType advertisementType)
    {
        // Interstitials need TutorialPhase above 7 and no purchase flag.
        if((int)GlobalMiscData.TutorialPhase > 7 && !IsInvalidate)
        {
            Ixvovik.Advertising ad = new Ixvovik.Advertising();
            // Recorded before any check passes, so later code works with the last type passed even
            // if this call queued nothing.
            _AdvertisementType = advertisementType;
            adDict.TryGetValue((int)advertisementType, out ad);
            AdvertisingDelay _AdvertisingDelay = getAdvertisingDelay(_AdvertisementType);
            if (ad != null)
            {
                // Only rows whose type is 1 go down the interstitial path.
                if (ad.type == 1)
                {
                    // Goes on when the type has no delay entry yet or its entry's isStart is true;
                    // entries with isStart false are the ones Update ticks.
                    if (_AdvertisingDelay == null || _AdvertisingDelay.isStart == true)
                    InsertAdvertisement(ad);
                }
            }
        }
    }
    /// <summary>
    /// 商店插屏广告
    /// </summary>
    /// <param name="ad">Ad.</param>
    private void InsertAdvertisement(Ixvovik.Advertising ad)
    {
        // trigger acts as a probability: with 0.25, about one call in four loads an interstitial;
        // 0 never does, and 1 or more always does.
        float random = Random.Range(0f, 1f);
        if (random < ad.trigger && !IsInvalidate)
        {
            SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.loadADInterstitialVideo();
            // Loading starts now, but the show waits for ExcuteInsertAdvertisement. A successful
            // roll replaces any earlier pending show, and a failed roll leaves it in place.
            InsertAdvertisementCallBack = () =>
                    {
                        SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.ShowInterstitial();
                    };
        }
    }
    public void ExcuteInsertAdvertisement()
    {
        // Runs the pending show once, then starts or restarts the delay entry for
        // _AdvertisementType, and clears the callback so it cannot fire twice.
        if (InsertAdvertisementCallBack != null && !IsInvalidate)
        {
            InsertAdvertisementCallBack();
            AdvertisingDelay _AdvertisingDelay = getAdvertisingDelay(_AdvertisementType);
            if (_AdvertisingDelay == null)
            {
                _AdvertisingDelay = new AdvertisingDelay();
                _AdvertisingDelay.Start(_AdvertisementType);
                AdvertisingDelaylist.Add(_AdvertisingDelay);
            }
            else
                _AdvertisingDelay.Start(_AdvertisementType);
            InsertAdvertisementCallBack = null;
        }
    }
    /// <summary>
    /// 福利视频 是否显示按钮
    /// </summary>
    /// <param name="advertisementType">Advertisement type.</param>
    public bool IsRandomVideoAdvertisement(AdvertisementType advertisementType)
    {
        Ixvovik.Advertising ad = new Ixvovik.Advertising();
        adDict.TryGetValue((int)advertisementType, out ad);
        int randomInt = Random.Range(0, 100);
        // Random.Range with ints excludes 100, so the value runs from 0.00 to 0.99: trigger 1
        // always passes and trigger 0 never does. rewardVideoEnable must also be true.
        float random = randomInt * 0.01f;
        if (random < ad.trigger && (int)GlobalMiscData.TutorialPhase > 7 && SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.rewardVideoEnable())
        {
            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// 判断能不能弹出视频广告的窗口
    /// </summary>
    /// <returns><c>true</c> if this instance is play video the specified ad; otherwise, <c>false</c>.</returns>
    /// <param name="ad">Ad.</param>
    public bool IsPlayVideo(Ixvovik.Advertising ad)
    {
        // Overwrites the shared pms that PlayVideoAdvertisiment reads afterwards.
        pms = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.Advertisement);
        if (pms != null)
        {
            // int1 counts views so far; with viewnum 5, counts 0 to 4 allow one more video.
            if (pms.int1 < ad.viewnum && SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.rewardVideoEnable())
                return true;
            else
                return false;
        }
        // With no status row yet, it asks module_state to add one and reports false for this call.
        module_state.Instance.AddModule_State(Constant.Advertisement);
        return false;
    }

    public bool IsRefreshVideoAdvertisiment(AdvertisementType _AdvertisementType)
    {
        AdvertisingDelay _AdvertisingDelay = getAdvertisingDelay(_AdvertisementType);

        if (SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.rewardVideoEnable())
        {
            // Allowed when rewardVideoEnable is true and the type either has no delay entry or its
            // entry's isStart is true.
            if (_AdvertisingDelay != null)
            {
                return _AdvertisingDelay.isStart;
            }
            else
                return true;
        }
        else
            return false;
    }

    public bool IsEpVideoAdvertisiment()
    {
        // Offered only when the server-side ep is exactly 0.
        if (UserRoleManager.Instance.userRoleInfo.srvData.ep == 0 && SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.rewardVideoEnable())
        {
            return true;
        }
        return false;
    }

    public bool IsLoadedAdvertisiment()
    {
        if (SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.rewardVideoEnable())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 普通的视频 而且增加次数递增
    /// </summary>
    /// <param name="advertisementType">Advertisement type.</param>
    /// <param name="callback">Callback.</param>
    public void PlayVideoAdvertisiment(AdvertisementType advertisementType, System.Action<AddMoney> callback = null)
    {
        // Next count is the cached int1 plus one, so 2 becomes 3; pms must already be set by
        // IsPlayVideo.
        int viewnum = pms.int1 + 1;
        Dictionary<string, string> dicThing = new Dictionary<string, string>();
        dicThing.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        dicThing.Add("type", Constant.Advertisement.ToString());
        dicThing.Add("Int_1", viewnum.ToString());
        dicThing.Add("Int_2", "0");
        dicThing.Add("Int_3", "0");
        dicThing.Add("Int_4", "0");
        dicThing.Add("Int_5", "0");
        dicThing.Add("Int_6", "0");
        // The video is shown only inside the reply callback, so the new count is sent before the
        // ad plays; without a reply, no video shows.
        module_state.Instance.UpdateModule_State(dicThing, (JsonData date) =>
        {
            SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.ShowVideo(() =>
            {
                SDK.SniperSDKMgr.GetInstance().gaManager.AdvertismentComplete(advertisementType);
                Ixvovik.Advertising ad = new Ixvovik.Advertising();
                // The reward row is looked up after the video ends; a missing row logs an error
                // and pays nothing.
                adDict.TryGetValue((int)advertisementType, out ad);
                if (ad != null)
                { 
                    AdReward(ad.gold, ad.gem, (AddMoney money) => 
                    {
                        if (callback != null)
                        {
                            callback(money);
                        }
                    });
                }
                else
                {
                    Debug.LogError("ADdb is Error Or AdType is Error");
                }
            }, advertisementType);
        }, null);
    }
    public void PlayRefreshVideoAdvertisiment(AdvertisementType _AdvertisementType, System.Action<AddMoney> callback = null)
    {
        // The delay entry is created or restarted before ShowVideo is called, whatever the video's
        // outcome.
        AdvertisingDelay _AdvertisingDelay = getAdvertisingDelay(_AdvertisementType);
        if (_AdvertisingDelay == null)
        {
            _AdvertisingDelay = new AdvertisingDelay();
            _AdvertisingDelay.Start(_AdvertisementType);
            AdvertisingDelaylist.Add(_AdvertisingDelay);
        }
        else
            _AdvertisingDelay.Start(_AdvertisementType);
        if (_AdvertisingDelay.ad.cd > 0)
        {
            // The notification is scheduled cd plus 100 in the same units, so cd 600 gives 700; a
            // cd of zero or less schedules nothing.
            long LocalPushTime = (long)(_AdvertisingDelay.ad.cd + 100);
            SDK.SniperSDKMgr.GetInstance().MyOneSignalSDK.PostNotification(SDK.Lan.lan_en, Ixvovik.Localization.Instance.GetText("Push001"), LocalPushTime);
        }
        SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.ShowVideo(() =>
        {
            // Analytics records MainPageExcitation here, whatever type was passed.
            SDK.SniperSDKMgr.GetInstance().gaManager.AdvertismentComplete(AdvertisementType.MainPageExcitation);
            // The reward comes from the delay entry's ad row, not from adDict.
            AdReward(_AdvertisingDelay.ad.gold, _AdvertisingDelay.ad.gem, (AddMoney money) =>
            {
                if (callback != null)
                {
                    callback(money);
                }
            });
        }, _AdvertisementType);
        // Sent straight after ShowVideo is called, not from its completion callback.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI);
    }
    /// <summary>
    /// 其他的类型可以观看视频
    /// </summary>
    /// <param name="advertisementType">Advertisement type.</param>
    /// <param name="callback">Callback.</param>
    public void PlayOtherVideoAdvertisiment(AdvertisementType advertisementType, System.Action<AddMoney> callback = null, System.Action<LitJson.JsonData> callEpback = null)
    {
        // If the last interstitial request was NotClickAd, the pending interstitial is dropped so
        // it cannot run after this video.
        if (_AdvertisementType == AdvertisementType.NotClickAd)
        {
            InsertAdvertisementCallBack = null;
        }
        SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.ShowVideo(() =>
        {
            Ixvovik.Advertising ad = new Ixvovik.Advertising();
            adDict.TryGetValue((int)advertisementType, out ad);
            SDK.SniperSDKMgr.GetInstance().gaManager.AdvertismentComplete(advertisementType);
            if (advertisementType == AdvertisementType.EPPop)
            {//没有体力弹窗
                Dictionary<string, string> dicThing = new Dictionary<string, string>();
                // EPPop sends the row's power as num; types other than EPPop and TaskPageRandom
                // get analytics but no reward.
                dicThing.Add("num", ad.power.ToString());
                dicThing.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
                AddAndSubEpService.Instance.AddAndSubEp(dicThing, (JsonData succ) =>
                {
                    if (callEpback != null)
                    {
                        callEpback(succ);
                    }
                });
            }
            else if (advertisementType == AdvertisementType.TaskPageRandom)
            {//福利视频
                int gold = 0;
                int gem = 0;
                // Reuses the RandomReward from WelfareAdvertising, so the side paid matches the
                // side rolled there.
                if(RandomReward >= ad.random)
                {
                    gold = ad.gold;
                }
                else
                {
                    gem = ad.gem;
                }
                AdReward(gold, gem, (AddMoney money) =>
                {
                    if (callback != null)
                    {
                        callback(money);
                    }
                });
            }
        }, advertisementType);
    }
    /// <summary>
    /// 战斗结算的gold*2
    /// </summary>
    /// <param name="gold">Gold.</param>
    /// <param name="callback">Callback.</param>
    public void RandomPlayVideoAdvertisiment(int gold, System.Action<AddMoney> callback = null)
    {
        if (_AdvertisementType == AdvertisementType.NotClickAd)
        {
            InsertAdvertisementCallBack = null;
        }
        SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.ShowVideo(() =>
        {
            SDK.SniperSDKMgr.GetInstance().gaManager.AdvertismentComplete(AdvertisementType.DoubleReward);
            // Pays exactly the gold argument with no gem; the amount is set by the caller.
            AdReward(gold, 0, (AddMoney money) =>
            {
                if (callback != null)
                {
                    callback(money);
                }
            });
        },AdvertisementType.DoubleReward);
    }
    // A rewarded video that grants gold and gem once watched.
    public void AutoVideoAdvertisiment(int gold, int gem, AdvertisementType advertisementType, System.Action<AddMoney> callback = null)
    {
        SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.ShowVideo(() =>
        {
            SDK.SniperSDKMgr.GetInstance().gaManager.AdvertismentComplete(advertisementType);
            AdReward(gold, gem, (AddMoney money) =>
            {
                if (callback != null)
                {
                    callback(money);
                }
            });
        }, advertisementType);
    }

    /// <summary>
    /// 观看视频金币不足增加金币
    /// </summary>
    /// <param name="gold">Gold.</param>
    /// <param name="callback">Callback.</param>
    public void CoinNotEnoughVideoAdvertisiment(int gold, System.Action<AddMoney> callback = null)
    {
        if (_AdvertisementType == AdvertisementType.NotClickAd)
        {
            InsertAdvertisementCallBack = null;
        }
        SDK.SniperSDKMgr.GetInstance().MyAdmobSDK.ShowVideo(() =>
        {
            SDK.SniperSDKMgr.GetInstance().gaManager.AdvertismentComplete(AdvertisementType.CoinNotEnough);
            AdReward(gold, 0, (AddMoney money) =>
            {
                if (callback != null)
                {
                    callback(money);
                }
            });
        }, AdvertisementType.CoinNotEnough);
    }

    void Update()
    {
        // Only entries whose isStart is false are ticked; this class never removes entries from
        // the list.
        if (AdvertisingDelaylist.Count > 0)
        {
            for (int i = 0; i < AdvertisingDelaylist.Count; i++)
            {
                if (!AdvertisingDelaylist[i].isStart)
                {
                    AdvertisingDelaylist[i].Update();
                }
            }
        }

        // The flag hides the wait view on the next frame and resets itself.
        if (ControlCloseWaitHud == true)
        {
            ControlCloseWaitHud = false;
            HideWait();
        }
        TimeLimit += Time.deltaTime;
        // SDKAction only sets the flag, and the work runs here. Both the flag and a non-null
        // AdThreat are needed; with no AdThreat the flag stays set until one is assigned. Each run
        // also adds 1 to the Advertisement daily task.
        if (AdThreat != null && isExcuteEvent)
        {
            isExcuteEvent = false;
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Advertisement, 1, (JsonData jason) =>
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });
            Debug.Log("执行视频播放完毕回调------");
            AdThreat();
            AdThreat = null;
        }
    }

    void RewardEvent(int gold, int gem, System.Action<AddMoney> callback)
    {
        // Adds gold and gem through DGAddService and passes the resulting AddMoney on to the
        // caller's callback.
        DGAddService.Instance.AddReward(gold, gem, (AddMoney money) =>
        {
            if (callback != null)
            {
                callback(money);
            }
        });
    }
    public void SDKAction()
    {
        isExcuteEvent = true;
    }
    /// <summary>
    /// 判断商城免费购买是否开启
    /// </summary>
    /// <returns></returns>
    public bool IsHaveFreeStoreVideo()
    {
        // Checks row 12 and then row 11 against the same Advertisement view count; either one
        // under its viewnum turns the free store item on.
        if (AdvertisingManager.Instance.IsPlayVideo(DAO<Ixvovik.Advertising>.GetById(12)))
        {
            return true;
        }
        if (AdvertisingManager.Instance.IsPlayVideo(DAO<Ixvovik.Advertising>.GetById(11)))
        {
            return true;
        }
        return false;
    }
    public void StartWait()
    {
        HudManager.Instance.HideWaitViewDelayFull(30f);
    }
    public void HideWait()
    {
        HudManager.Instance.HideWaitViewFull();
    }
    /// <summary>
    /// 广告时间控制
    /// </summary>
    /// <returns>The advertising delay.</returns>
    /// <param name="_advertisementType">Advertisement type.</param>
    AdvertisingDelay getAdvertisingDelay(AdvertisementType _advertisementType)
    {
        // Linear search returning the first entry for the type, or null when there is none.
        for (int i = 0; i < AdvertisingDelaylist.Count; i++)
        {
            if (AdvertisingDelaylist[i].advertisementType == _advertisementType)
            {
                return AdvertisingDelaylist[i];
            }
        }
        return null;
    }

    public float getAdvertisingDelayTime(AdvertisementType _advertisementType)
    {
        for (int i = 0; i < AdvertisingDelaylist.Count; i++)
        {
            if (AdvertisingDelaylist[i].advertisementType == _advertisementType)
            {
                return AdvertisingDelaylist[i].GetCurrentTime();
            }
        }
        // Zero when the type has no delay entry.
        return 0f;
    }

    public void ResetTime()
    {
        if (AdvertisingDelaylist.Count > 0)
        {
            for (int i = 0; i < AdvertisingDelaylist.Count; i++)
            {
                // Resets only entries whose isStart is false, the same set Update ticks.
                if (!AdvertisingDelaylist[i].isStart)
                {
                    AdvertisingDelaylist[i].ResetTime();
                }
            }
        }
    }

    public void InvalidateInsertAdvertising(string sku, System.Action callback)
    {
        // The status write happens only inside the purchase success callback.
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(sku, () =>
        {
            Dictionary<string, string> dicThing = new Dictionary<string, string>();
            dicThing.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            dicThing.Add("type", "401");
            // Type 401 with Int_1 set to 1 is the record InitInsertInvalidate reads in later
            // sessions.
            dicThing.Add("Int_1", "1");
            dicThing.Add("Int_2", "0");
            dicThing.Add("Int_3", "0");
            dicThing.Add("Int_4", "0");
            dicThing.Add("Int_5", "0");
            dicThing.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(dicThing, (JsonData date) =>
            {
                if (callback != null)
                {
                    // The callback runs before IsInvalidate is set, so it still sees false.
                    callback();
                }
                IsInvalidate = true;
            }, null, null);
        });
    }
}
