/*
 * Binds the iOS build to Adjust tracking functions exported by native code linked into the app,
 * resolved through DllImport("__Internal"). Each method forwards to one native call, and the
 * overrides log before forwarding.
 */
using UnityEngine;
using System.Runtime.InteropServices;
namespace SDK
{
	public class AdjustSDKIOS : AdjustSDK
	{
		[DllImport("__Internal")]
		private static extern void adjust_TracePay(string token,double price,string currencyName);
		[DllImport("__Internal")]
		private static extern void adjust_TraceEvent(string eventName,string key,string value);
		[DllImport("__Internal")]
		private static extern void adjust_Init(string appToken , bool isDebug);
		public void Init(string appToken , bool isDebug)
		{
			adjust_Init (appToken , isDebug);
		}

		/// <summary>
		/// Only token, value and currency reach the native side. eventName and EventValue are not
		/// passed.
		/// </summary>
		public override void TracePay (string eventName,string token, double value ,string currencyName , string EventValue)
		{
			Debug.Log ("Unity Adjust TracePay");
			adjust_TracePay (token, value, currencyName);
		}
		
		public override void TraceEvent(string eventName,string token,string value)
		{
			Debug.Log ("Unity Adjust TraceEvent");
			adjust_TraceEvent(eventName,token,value);
		}

	}

}
