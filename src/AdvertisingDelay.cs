/*
 * Counts down a cooldown for one advertisement type in whole UTC seconds, saving the deadline in
 * PlayerPrefs so it survives restarts. Start loads or creates the deadline, Update advances the
 * count each unscaled second and broadcasts this object every frame until the deadline passes,
 * then deletes the saved key.
 */
using UnityEngine;
public class AdvertisingDelay
{
     
    /// <summary>
    /// 下次广告时间
    /// </summary>
    public int RefreshTime;
    /// <summary>
    /// 广告类型
    /// </summary>
    public AdvertisementType advertisementType;
    /// <summary>
    /// 广告对象
    /// </summary>
    public Ixvovik.Advertising ad;
    /// <summary>
    /// 是否启动
    /// </summary>
    public bool isStart;
    /// <summary>
    /// 当前时间
    /// </summary>
    public int CurrentTime;
    /// <summary>
    /// 记录时间差
    /// </summary>
    private float deltaTime;
  
     //设置下次广告时间
     public void Start(AdvertisementType _AdvertisementType)
     {
        advertisementType = _AdvertisementType;
        ad = AdvertisingManager.Instance.GetAdvertisingObj(advertisementType);
        CurrentTime = ToolUtil.getNowUtcSeconds();

       
        // A stored 0 means no saved deadline, so a new one is made from the ad's cd.
        if(PlayerPrefs.GetInt("AdvertisementType"+_AdvertisementType,0)==0)
        {
            RefreshTime = (int)(CurrentTime+ ad.cd);
            PlayerPrefs.SetInt("AdvertisementType" + _AdvertisementType, RefreshTime);
        }
        else
        {
            RefreshTime = PlayerPrefs.GetInt("AdvertisementType" + _AdvertisementType,0);
        }

        isStart = false;


      
     
     }


    public void Update()
    {
        if (!isStart)
        {
            // Unscaled time keeps counting while Time.timeScale is zero; any fraction past one
            // second is dropped.
            deltaTime += Time.unscaledDeltaTime;
            if (deltaTime >= 1)
            {
                deltaTime = 1;
                CurrentTime++;
                deltaTime = 0;
            }

      
            if (CurrentTime >= RefreshTime)
            {
                isStart = true;
                // With the key gone, the next Start creates a fresh deadline.
                PlayerPrefs.DeleteKey("AdvertisementType" + advertisementType);
             
            }
            EventDispatcher.SendEvent(UIEventKeyDef.UI_Advertising_Time_Show, this);

        }
    }
    public float GetCurrentTime()
    {
        // Seconds left, e.g. 1000 - 970 = 30.
        return RefreshTime - CurrentTime;
    }

    public void ResetTime()
    {
        // Snaps the frame-counted clock back to real UTC time.
        CurrentTime = ToolUtil.getNowUtcSeconds();
    } 
}
