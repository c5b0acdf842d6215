/*
 * Runs countdowns counted in whole seconds, whose end times are stored on the server as player
 * module status values keyed by id. TimeManager keeps UpdateTime entries in both a list and a
 * dictionary keyed by TimeID. Each frame it ticks them, and when one reaches its end it writes 0
 * back for that id and drops the entry. A stored 0 means no countdown: SaveTime then starts one
 * from the current UTC second plus cd, and otherwise it resumes the stored end time. When the app
 * resumes from pause, each entry's clock is reloaded from UTC, and the weapon-part and advertising
 * managers are reset too.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;


/// <summary>
/// 刷新时间
/// </summary>
public class UpdateTime
{   
	public int TimeID;
	public int CurrentTime;
	public int CompleteTime;
	public TimeState timeState;
    /// <summary>
    /// Fraction of a second accumulated from frame deltas.
    /// </summary>
    private float time = 0;
	
	public UpdateTime()
	{ 
	}

	public void Init(int ID)
	{
		TimeID = ID;
	}

	public void SaveTime(int cd)
	{
		CurrentTime = ToolUtil.getNowUtcSeconds();
		// Example: with nothing stored, now 1000 and cd 86400, the end time is 87400 and is
		// written back. If 87400 is stored and now is 90000, the entry starts as Complete.
		if(TimeManager.Instance.GetTime(TimeID) == 0){
			CompleteTime = CurrentTime + cd;
			TimeManager.Instance.SetTime(TimeID,CompleteTime);
			timeState = TimeState.Update;
		}
		else{
			CompleteTime = TimeManager.Instance.GetTime(TimeID);
			// The comparison is strict, so now equal to the end time still starts as Update; the
			// first Update call then marks it Complete.
			if(CurrentTime > CompleteTime){
				timeState = TimeState.Complete;
			}
			else{
				timeState = TimeState.Update;
			}
		}
	}

	public int GetOverTime()
	{
		return CompleteTime - CurrentTime;
	}

	public void Complete()
	{
		TimeManager.Instance.SetTime(TimeID,0);
	}

	public void Update()
	{
        if (timeState == TimeState.Update)
        {
            if (time >= 1)
            {
                time = 0;
                // Any fraction past one second is discarded, so CurrentTime can fall behind the
                // wall clock until ReSaveTime reloads it.
                CurrentTime++;
				EventDispatcher.SendEvent(UIEventKeyDef.UI_Time_Show, new object[] {TimeID,CurrentTime});
            }
            else
            {
                time += Time.deltaTime;
            }
            if (CurrentTime >= CompleteTime)
            {
                timeState = TimeState.Complete;
            }
        }
	}

    public void ReSaveTime()
    {
        CurrentTime = ToolUtil.getNowUtcSeconds();
    }
}

public class TimeManager : MonoBehaviour {

    public static TimeManager Instance
	{
		get
        {
            if(GameRoot.Instance != null)
                return GameRoot.Instance.timeManager;
            else
                return null;
		}
    }

    public List<UpdateTime> UpdateTimelist = new List<UpdateTime>();

    public Dictionary<int,UpdateTime> UpdateTimeDict = new Dictionary<int,UpdateTime>();

    // Use this for initialization
	public void Init () {
	}

    public void InitTime()
    {
        // cd is added to UTC seconds, so 86400 is a 24-hour span. CheckResetUpdate only resumes an
        // id that already has a stored end time.
        int cd= 86400;
        CheckResetUpdate(601,cd);
    }

	public void SetTimeUpdate(int ID,int cd)
	{
        UpdateTime t = new UpdateTime();
        t.Init(ID);
        t.SaveTime(cd);
        AddTimeObject(t);
	}

    public UpdateTime GetUpdateTime(int timeID)
    {
        if (UpdateTimeDict.ContainsKey(timeID))
        {
            return UpdateTimeDict[timeID];
        }
        return null;
    }

    void CheckResetUpdate(int ID, int cd)
    {
        if (GetTime(ID) == 0)
        {
            return;
        }
        else
        {
            SetTimeUpdate(ID,cd);
        }
    }

    void AddTimeObject(UpdateTime updateTime)
    {
        UpdateTimelist.Add(updateTime);
        // A TimeID can be registered only once at a time, because Dictionary.Add throws on a
        // duplicate key.
        UpdateTimeDict.Add(updateTime.TimeID,updateTime);
    }

    void RemoveTimeObject(UpdateTime updateTime)
    {
        UpdateTimelist.Remove(updateTime);
        UpdateTimeDict.Remove(updateTime.TimeID);
    }
	// Update is called once per frame
	void Update () 
    {
        if (UpdateTimelist.Count > 0)
        {
            for (int i = 0; i < UpdateTimelist.Count; i++)
            {
                UpdateTimelist[i].Update();
                if (UpdateTimelist[i].timeState == TimeState.Complete)
                {
                    // Writing 0 marks the id as free, so a later SaveTime starts a new countdown.
                    UpdateTimelist[i].Complete();
                    RemoveTimeObject(UpdateTimelist[i]);
                }
            }
        }
	}

    void ResetTime()
    {
        for (int i = 0; i < UpdateTimelist.Count; i++)
        {
            UpdateTimelist[i].ReSaveTime();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            // Frame ticking only counts frame time, so on resume every clock is reset to the
            // current UTC second.
            ResetTime();
            WeaponPartUpgradeManager.Instance.ResetTime();
            AdvertisingManager.Instance.ResetTime();
        }
    }

    public int GetTime(int timeID)
    {
        PlayerModuleStatus m = UserRoleManager.Instance.GetPlayerModuleStatus(timeID);
        if (m != null)
        {
            // Returns 0 when the player has no module status for the id, which callers treat as
            // "no countdown".
            return m.int1;
        }
        else
        {
            return 0;
        }
    }

    public void SetTime(int timeID, int TimeValue)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        dic.Add("type", timeID.ToString());
        // Only Int_1 carries the value; the other slots are sent as 0, and the completion callback
        // does nothing.
        dic.Add("Int_1", TimeValue.ToString());
        dic.Add("Int_2", "0");
        dic.Add("Int_3", "0");
        dic.Add("Int_4", "0");
        dic.Add("Int_5", "0");
        dic.Add("Int_6", "0");

        module_state.Instance.UpdateModule_State(dic, p =>
        {

        }, null, null);
    }
}
