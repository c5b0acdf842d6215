/// <summary>
/// 广告类型
/// </summary>
public enum AdvertisementType
{
    /// <summary>
    /// None is 0, so a default or unset AdvertisementType means no ad.
    /// </summary>
    None = 0,
    FirstPass = 1,                      //1.首次完成关卡获取钻石广告
    NotClickAd = 2,                     //2.非点击获取钻石广告
    RewardPass = 3,                     //3.奖章通行证奖励钻石广告
    BlackPass = 4,                      //4.黑卡通行证奖励钻石广告
    BattleLose = 5,                     //5.战斗失败增加钻石广告
    MainPageExcitation = 6,             //6.战术中心主城页面钻石激励广告
    TaskPageExcitation = 7,             //7.任务页面钻石激励广告
    EPPop = 8,                          //8.广告界面弹窗类广告
    TaskPageRandom = 9,                 //9.任务界面随机广告
    DoubleReward = 10,                  //10.双倍总结报告广告
    /// <summary>
    /// These two values double as the Advertising record ids that StorePageLS reads for gem and
    /// gold videos.
    /// </summary>
    StoreExcitationGem = 11,            //11.钻石视频
    StoreExcitationGold = 12,           //12.金币视频
    CoinNotEnough = 13,                 //13.金币不足视频
}
