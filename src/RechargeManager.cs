/*
 * A lazily created singleton for store recharges that keeps a product dictionary and an order id.
 * It posts purchase proofs to the recharge verification endpoint and turns the server's reply into
 * a sound and a floating message.
 */
using LitJson;
using Ixvovik;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RechargeItemData
{
	public string productId;
	public string title;
	public string description;
	public string price;
}

public class RechargeManager
{
	private static RechargeManager _instance = null;

	public Dictionary<string, RechargeItemData> RechargeItemDict;

	private bool _bInitSuccess = false;

	public static RechargeManager Instance
	{
		get
		{
			// Created on first access; the private constructor makes this the only way to get an
			// instance.
			if (_instance == null)
			{
				_instance = new RechargeManager();
			}
			return _instance;
		}
	}

	RechargeManager()//禁用RechargeManager rm=new RechargeManager();
	{
        
	}

	private void OnDestroy()
	{
	}

	private string _orderId = string.Empty;

	public void Init()
	{
	}

	public void OnUnexpectedStoreError(int ec)
	{
		HudManager.Instance.HideWaitViewDelay(1f, Localization.Instance.GetText("float034"));
	}

	private Recharge _currentRechargeInfo = null;
	private Action _finishCallback;

	/// <summary>
	/// Sends the product id and up to four proof strings as POST fields in the background. On
	/// success it clears any stored order id, plays the diamond sound and shows float035; both
	/// failure callbacks show float034 after a one-second delay.
	/// </summary>
	private void verify(string prid, string p1, string p2 = "", string p3 = "", string p4 = "")
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["id"] = prid;
		dic["p1"] = p1;
		dic["p2"] = p2;
		dic["p3"] = p3;
		dic["p4"] = p4;
		HttpManager.Instance.SendInBackground(UIURLDefs.RechargeVerify, "post", dic, json =>
		{
			if (_orderId != string.Empty)
			{
				_orderId = string.Empty;
			}

			//show success info
			UIAudioManager.Instance.PlayEffect(UIAudioDefs.huode_zuanshi, 1);
			HudManager.Instance.HideWaitViewDelay(1f, Localization.Instance.GetText("float035"));
		}, ec =>
		{
			HudManager.Instance.HideWaitViewDelay(1f, Localization.Instance.GetText("float034"));
		}, ec =>
		{
			HudManager.Instance.HideWaitViewDelay(1f, Localization.Instance.GetText("float034"));
		});
	}

    /// <summary>
    /// 点击购买东西
    /// </summary>
    /// <param name="id"></param>
	public void BuyAction(int id)
	{
	}

	private void Buy(int id)
	{
	}
   
}
