/*
 * Returns the item id and the player's current purchase count under its limit for each shop item
 * of one store type, across one or more shop types. shopList defaults missing type and stype to
 * "0", splits stype on commas, and queries PurchaseItem for each shop type. It then looks up the
 * record for each limited item and clears records whose buy time falls outside the item's start
 * and end window. The resulting array of [id, count] pairs goes to handleData.
 */
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using System;

public class GetShopListService
{
	public static GetShopListService Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GetShopListService();
			}
			return _instance;
		}
	}

	public void shopList(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
	{
		JsonData response = new JsonData();
		string get_pid;
		requestParam.TryGetValue("pid", out get_pid);
		// A missing type or stype falls back to "0", so only pid can trigger the empty-parameter
		// error.
		string get_type = requestParam.ContainsKey("type") ? requestParam["type"] : "0";
		string get_stype = requestParam.ContainsKey("stype") ? requestParam["stype"] : "0";
		if (ToolUtil.isEmpty(get_pid) || ToolUtil.isEmpty(get_type) || ToolUtil.isEmpty(get_stype))
		{
			response["ec"] = ErrorType.prama_is_null;
			DataManager.Instance.handleData(response, true, false, succ);
			return;
		}
		int storeType;
		if (!int.TryParse(get_type, out storeType))
		{
			response["ec"] = ErrorType.prama_is_null;
			DataManager.Instance.handleData(response, true, false, succ);
			return;
		}
		// int.Parse throws on a non-numeric pid, whereas type was checked with TryParse.
		int pid = int.Parse(get_pid);
        
		// 角色信息
		T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", pid);
		if (player == null)
		{
			response["ec"] = ErrorType.object_is_null;
			DataManager.Instance.handleData(response, true, false, succ);
			return;
		}
		
		response["ec"] = ErrorType.success;
		response["em"] = string.Empty;
		JsonData jsondatas = new JsonData();
		List<PurchaseItem> purchaseItemins = new List<PurchaseItem>();
		// For example, stype "1,2,x" queries shop types 1 and 2 and skips "x". Items are appended
		// in that order, and a repeated shop type adds its items twice.
		string[] shopType = get_stype.Split(',');
		foreach (string stype in shopType)
		{
			int shopTypeId;
			if (!int.TryParse(stype, out shopTypeId))
			{
				continue;
			}
			List<PurchaseItem> purchaseItemins1 = DAO<PurchaseItem>.GetInfosWithSql("select * from PurchaseItem where store_type=" + storeType + " and shop_type=" + shopTypeId);
			purchaseItemins.AddRange(purchaseItemins1);   
		}
		foreach (PurchaseItem purchaseItemin in purchaseItemins)   
		{
			JsonData jdata = new JsonData();
			// A limit of 0 means no record is consulted and the count is reported as 0.
			if (purchaseItemin.limit != 0)
			{
				T_PlayerPuchaseLimitRecord palrs = DAO<T_PlayerPuchaseLimitRecord>.GetInfoWithCondition("player_puchase_limit_record", "player_id", pid, "prop_id", purchaseItemin.id);
				if (palrs != null)
				{
                   
					// The window applies only when both start and end are nonzero. It is
					// start-inclusive and end-exclusive: with start 100 and end 200, buyTime 150
					// keeps its count, while 200 resets it.
					if (purchaseItemin.start != 0 && purchaseItemin.end != 0)
					{


						if (palrs.buyTime >= purchaseItemin.start && palrs.buyTime < purchaseItemin.end)
						{
							jdata.Add(purchaseItemin.id);
							jdata.Add(palrs.totalNum);
						}
						else
						{
                            
							// Outside the window the record is deleted, so the limit counts
							// afresh, and 0 is reported for this item.
							DataStoreSinge.Instance.excuteSql("delete from player_puchase_limit_record where player_id=" + pid + " and prop_id=" + purchaseItemin.id);
							jdata.Add(purchaseItemin.id);
							jdata.Add(0);
						}


					}
					else
					{
						jdata.Add(purchaseItemin.id);
						jdata.Add(palrs.totalNum);
					}
				}
				else
				{
					jdata.Add(purchaseItemin.id);
					jdata.Add(0);
				}
			}
			else
			{
				jdata.Add(purchaseItemin.id);
				jdata.Add(0);
			}
			// Each entry is a two-element array of item id and purchase count.
			jsondatas.Add(jdata);
		}
		response["data"] = jsondatas;

		DataManager.Instance.handleData(response, true, false, succ);
	}

	private static GetShopListService _instance = null;
}
