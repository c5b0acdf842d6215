/*
 * Sends tracking events through AdjustEventKey, each as an event key, its token and a value
 * string. The per-user methods send once per device: they compare a PlayerPrefs string stored
 * under the event key with SystemInfo.deviceUniqueIdentifier and store the id after sending. The
 * other methods send on every call.
 */
using UnityEngine;


namespace SDK
{
	public class AdjustManager
	{
		#region Pay
		/// <summary>
		/// 应用调用此接口付款（支付）付款事件
		/// </summary>
		public void Pay(string currencyName, string Eventvalue,double Value)
		{
			// currencyName and Eventvalue are not used: the event always reports USD with Value as
			// text, and PayEvent then counts the payment.
			AdjustEventKey.PaySendEvent(AdjustEventKey.iap,AdjustEventKey.iapToken,Value,"USD", Value.ToString());
			PayEvent("USD", Value.ToString(), Value);
		}

		/// <summary>
		/// 付款次数
		/// </summary>
		public void PayEvent(string currencyName, string Eventvalue, double Value)
		{
			// Sends the fixed value 1 on each call, whatever the arguments are.
			AdjustEventKey.DirectSendEvent(AdjustEventKey.iapevent, AdjustEventKey.iapeventToken, "1");
		}

		/// <summary>
		/// IAP付款用户数
		/// </summary>
		public void PayUser(string currencyName, double Value)
		{
			// Skips the send when the stored id matches the current device id; a new or changed id
			// sends again and is stored.
			if (PlayerPrefs.GetString(AdjustEventKey.iapuser) != SystemInfo.deviceUniqueIdentifier)
			{
				AdjustEventKey.DirectSendEvent(AdjustEventKey.iapuser,AdjustEventKey.iapuserToken,SystemInfo.deviceUniqueIdentifier);

				PlayerPrefs.SetString(AdjustEventKey.iapuser,SystemInfo.deviceUniqueIdentifier);
			}
		}
		#endregion

		#region Launch
		/// <summary>
		///  Launch Event 第一次进入游戏
		/// </summary>
		public void LaunchEvent()
		{
			AdjustEventKey.DirectSendEvent(AdjustEventKey.LaunchEvent,AdjustEventKey.LaunchEventToken,"1");
		}
		public void LaunchUser()
		{
			// Same once-per-device check as PayUser, keyed by LaunchUser.
			if (PlayerPrefs.GetString(AdjustEventKey.LaunchUser) != SystemInfo.deviceUniqueIdentifier)
			{
				AdjustEventKey.DirectSendEvent(AdjustEventKey.LaunchUser, AdjustEventKey.LaunchUserToken, SystemInfo.deviceUniqueIdentifier);

				PlayerPrefs.SetString(AdjustEventKey.LaunchUser, SystemInfo.deviceUniqueIdentifier);
			}
		}
		#endregion

		#region Common
		/// <summary>
		/// 玩家点击“完成”关卡。
		/// </summary>
		public void Tutorials()
		{
			AdjustEventKey.DirectSendEvent(AdjustEventKey.Tutorials,AdjustEventKey.TutorialsToken,SystemInfo.deviceUniqueIdentifier);
		}
		public void Login3DaysEvent()
		{
			AdjustEventKey.DirectSendEvent(AdjustEventKey.Login3DaysEvent,AdjustEventKey.Login3DaysEventToken,SystemInfo.deviceUniqueIdentifier);
		}
		#endregion

		#region Ads
		/// <summary>
		/// 观看视频
		/// </summary>
		public void RewardVideo()
		{
			AdjustEventKey.DirectSendEvent(AdjustEventKey.RewardVideo,AdjustEventKey.RewardVideoToken,SystemInfo.deviceUniqueIdentifier);
		}
		public void RewardVideoUser()
		{
			if (PlayerPrefs.GetString(AdjustEventKey.RewardVideoUser) != SystemInfo.deviceUniqueIdentifier)
			{
				AdjustEventKey.DirectSendEvent(AdjustEventKey.RewardVideoUser,AdjustEventKey.RewardVideoUserToken,SystemInfo.deviceUniqueIdentifier);

				PlayerPrefs.SetString(AdjustEventKey.RewardVideoUser, SystemInfo.deviceUniqueIdentifier);
			}
		}
		#endregion

		#region Social
		/// <summary>
		/// 玩家点击“FB分享”按钮。
		/// </summary>
		public void ShareFB()
		{
			// The value is the device id with the literal +1 appended.
			AdjustEventKey.DirectSendEvent(AdjustEventKey.ShareFB,AdjustEventKey.ShareFBToken,SystemInfo.deviceUniqueIdentifier + "+1");
		}
		#endregion
	}
}
