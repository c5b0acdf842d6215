/*
 * Central dispatcher for the ec-coded responses that the services build locally. handleData reads
 * ec. On 0 it applies any sync block through DataStore, parses any event block, then calls succ
 * with the data block or with null. Codes 99 and 10001 show a stop-server or kicked notice and
 * return. Any other code can pop a localized error dialog and then calls fail. handleDataOnlyForDB
 * follows the same path but writes sync through a different DataStore method.
 */
using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;
using Ixvovik;

public class DataManager 
{
    public static DataManager Instance
    {
        get
        {
            if (_instance == null) {
                _instance = new DataManager ();
            }
            return _instance;
        }
    }

    private static DataManager _instance = null;

	public void handleData(JsonData data, bool autoPopErrView, bool isBackground, Action<JsonData> succ, Action<int> fail = null)
    {
		// ec must be set before the call, and the explicit cast reads it as an int.
		int ec = (int)data ["ec"];
		if ( ec == 0) 
        {
			//操作成功
			if (data.ContainsKey("sync")) 
            {
				// Counts up on every successful response that carries sync, not only the first
				// one.
				GameRoot.first_Ingame ++;   //"update"做了第一次访问的标志
				// Sync is applied before succ runs, so a callback that reads DataStore sees the
				// updated rows.
				Ixvovik.DataStore.Instance.handleDataSync(data["sync"]);
			}
			if (data.ContainsKey("event")) 
            {
                ServerEventManager.Instance.ParseEvent(data["event"]);
			}
			if (succ != null) 
            {
				if (data.ContainsKey("data")) 
                {
					succ (data ["data"]);
				} 
                else 
                {
					// succ still fires when there is no data block, as with the equipment upgrade
					// and GAddService responses, so callbacks must accept null.
					succ (null);
				}
			}
		} 
        else 
        {
            // 99 and 10001 end handling with a notice and skip both the error popup and fail, so a
            // caller waiting on fail gets no callback for these codes.
            if (ec == 99)
            {
                HudManager.Instance.PopStopServerNotice();
                return;
            }
            else if (ec == 10001)
            {
                HudManager.Instance.PopBeKickedNotice();
                return;
            }

            //操作失败
            if(autoPopErrView)
            {
                ErrorPopViewType type;
                // The dictionary has no entries, so TryGetValue is false for every code and the
                // dialog shows whenever autoPopErrView is true.
                if (!_errorPopViewDic.TryGetValue(ec, out type))
                {
                    // The message is the localization entry keyed by the numeric code as text. For
                    // example, code 5 looks up "5".
                    PopErrorMsg(ec, Localization.Instance.GetText(ec.ToString()));
                }
            }

            if (fail != null) 
            {
				fail (ec);
			}
		}
	}

    /// <summary>
    /// 专门用作 将sync中的值写入数据库中
    /// </summary>
    /// <param name="data"></param>
    public void handleDataOnlyForDB(JsonData data, bool autoPopErrView, bool isBackground, Action<JsonData> succ, Action<int> fail = null)
    {
        int ec = (int)data["ec"];
        if (ec == 0)
        {
            //操作成功
            if (data.ContainsKey("sync"))
            {
                GameRoot.first_Ingame++;   //"update"做了第一次访问的标志
                // Calls DataStore's NotRefresh variant instead of handleDataSync. The rest of this
                // method matches handleData step for step, including the 99 and 10001 early
                // returns.
                Ixvovik.DataStore.Instance.NotRefreshhandleDataSync(data["sync"]);
            }
            if (data.ContainsKey("event"))
            {
                ServerEventManager.Instance.ParseEvent(data["event"]);
            }
            if (succ != null)
            {
                if (data.ContainsKey("data"))
                {
                    succ(data["data"]);
                }
                else
                {
                    succ(null);
                }
            }
        }
        else
        {
            if (ec == 99)
            {
                HudManager.Instance.PopStopServerNotice();
                return;
            }
            else if (ec == 10001)
            {
                HudManager.Instance.PopBeKickedNotice();
                return;
            }

            //操作失败
            if (autoPopErrView)
            {
                ErrorPopViewType type;
                if (!_errorPopViewDic.TryGetValue(ec, out type))
                {
                    PopErrorMsg(ec, Localization.Instance.GetText(ec.ToString()));
                }
            }

            if (fail != null)
            {
                fail(ec);
            }
        }
    }


    /// <summary>
    /// 错误描述信息弹出框
    /// </summary>
    /// <param name="ec"></param>
    /// <param name="msg"></param>
    private void PopErrorMsg(int ec, string msg)
    {
        // Builds a one-button dialog. The title and button labels come from fixed localization
        // keys, and the body is msg.
        var p = new SimplePopPage.Options();
        p.style = SimplePopPage.Style.OneBtn;
        p.title = Localization.Instance.GetText("warn001");
        p.content = msg;
        p.tipMBtn = Localization.Instance.GetText("Equip014");
        HudManager.Instance.PopSimplePopView(p);
    }



    /// <summary>
    /// Maps an error code to a popup style, and a code found here skips the default dialog. It is
    /// initialized with no entries.
    /// </summary>
    private Dictionary<int, ErrorPopViewType> _errorPopViewDic = new Dictionary<int, ErrorPopViewType>{
		
	};

    private bool _isDebug = true;
    private enum ErrorPopViewType{
		NoPop,
		FloatPop,
	}

    

    /// <summary>
    /// Builds sample sync-style JsonData and a nested object, serializes them with ToJson, parses
    /// one back with JsonMapper.ToObject, and logs the results as errors.
    /// </summary>
    public void testData()
    {
        PropLimit purchaseIte = DAO<PropLimit>.GetById(3031);
        JsonData data = new JsonData();
        data["tbl"] = "player_stage_level";
        data["data"] = "1532150|11010|0||0|0|193|0|0";
        JsonData data1 = new JsonData();
        data1["tbl"] = "player_module_status";
        data1["data"] = "1532150|2|0|11010|0|0|0|0";
        JsonData data2 = new JsonData();
        data2.Add(data1);
        data2.Add(data);
        string hh = data2.ToJson();
        Debug.LogError("=====data=======" + hh);
        JsonData data3 = new JsonData();
        data3["name"] = "tester";
        data3["info"] = new JsonData();
        data3["info"]["sex"] = "male";
        data3["info"]["age"] = "28";
        string hh1 = data3.ToJson();
        Debug.LogError("=====data4=======" + hh1);
        JsonData data4 = LitJson.JsonMapper.ToObject(hh1);
        Debug.LogError("name:" + data4["name"] + ",age:" + data4["info"]["age"]);
    
        
    }

}
