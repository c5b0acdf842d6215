/*
 * Records a tutorial step. It reads the player, tutorial and phase values from the request, finds
 * a stored tutorial row by tutorial id, and returns a sync update carrying that row with the new
 * phase. When no row exists, a new one is built in memory from the two ids; otherwise the found
 * row's fields are overwritten. Both branches answer through DataManager.handleData with "ec" set
 * to 0, while a missing parameter answers with common_1.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

public class TutorialService
{
	/// <summary>
	/// Set lazily by Instance on first read.
	/// </summary>
	private static TutorialService _instance;

	public TutorialService()
    {
    }

	public static TutorialService Instance
    {
		get
		{
			if (_instance == null)
			{
				_instance = new TutorialService ();
			}
			return _instance;
		}

	}

    public void RecordTutorial(System.Collections.Generic.Dictionary<string, string> requestParam, 
        System.Action<LitJson.JsonData> succ, System.Action<int> fail = null, System.Action<int> sysFail = null)
    {
        LitJson.JsonData data = new LitJson.JsonData();

        // 接收参数
        string playeridStr, tutorialidStr, phaseidStr;
        requestParam.TryGetValue("", out playeridStr);
        requestParam.TryGetValue("", out tutorialidStr);
        requestParam.TryGetValue("", out phaseidStr);
        //参数验证
        if (string.IsNullOrEmpty(playeridStr) || string.IsNullOrEmpty(tutorialidStr) || string.IsNullOrEmpty(phaseidStr))
        {
            data["ec"] = (int)ErrorCode.common_1;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // Each value must be numeric text, or Convert.ToInt32 throws before any lookup.
        int playerid = Convert.ToInt32(playeridStr);
        int tutorialid = Convert.ToInt32(tutorialidStr);
        int phaseid = Convert.ToInt32(phaseidStr);


        // The lookup filters on tutorial_id alone.
        T_PlayerTutorial ptutorial = DAO<T_PlayerTutorial>.GetInfoWithCondition("player_Tutorial", "tutorial_id", tutorialid);
        if (ptutorial == null)
        {
            data["ec"] = 0;
            JsonData sync = new JsonData();
            JsonData update = new JsonData();
            // A new row gets only the two ids set here; its other fields keep their defaults.
            ptutorial = new T_PlayerTutorial();
            ptutorial.tutorial_id = tutorialid;
            ptutorial.tutorialphase_id = phaseid;
            update.Add(ptutorial);
            sync["update"] = update;
            data["sync"] = sync;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        data["ec"] = 0;
        JsonData sync1 = new JsonData();
        JsonData update1 = new JsonData();
        // tutorial_id is reassigned the value it was matched on, so only tutorialphase_id actually
        // changes.
        ptutorial.tutorial_id = tutorialid;
        ptutorial.tutorialphase_id = phaseid;
        update1.Add(ptutorial);
        sync1["update"] = update1;
        data["sync"] = sync1;
        DataManager.Instance.handleData(data, true, false, succ);
    }
}
