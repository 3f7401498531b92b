/*
 * Holds daily mission definitions and their persisted clear state. The manager keeps a Hashtable
 * from mission id to 1 or 0 that is loaded from and saved to a JSON string. Each
 * DailyMissionDetail has two separate flags: its own clear field for the current level, and its
 * entry in the manager's table. onGameEnd logs missions not cleared in the table, then resets
 * every level flag, leaving the table untouched.
 */
using UnityEngine;
using System.Collections;
using UniParseJSON;

[System.Serializable]
public class DailyMissionConfig
{
	public int version;
	
	public DailyMissionDetail[] configData;
}

[System.Serializable]
public class DailyMissionDetail
{
	public string mid;
    public int    goal;
    public int    activePoint;
    public string reward;
	public string description;
	public bool	  clear;
	public int	  times;
    
	public DailyMissionDetail() { }

	/// <summary>
	/// Copies every field, including both clear and times.
	/// </summary>
	public DailyMissionDetail(DailyMissionDetail _detail)
	{
		mid = _detail.mid;
		goal = _detail.goal;
		activePoint = _detail.activePoint;
		reward = _detail.reward;
		description = _detail.description;
		clear = _detail.clear;
		times = _detail.times;
	}

	// set / check by level
	// for example level execute clear this mission success
	public virtual bool IsClearInLevel() 
	{
		return clear;
	}

	public virtual void SetClearInLevel(bool _clear)
	{
		clear = _clear;
	}

	// set / check in managet
	// for example player claim reward
    public virtual bool IsClear()
    {
        // null check mid
        if (mid == string.Empty) return false;
        
        // get dictionary instance
        DailyMissionManager dm = DailyMissionManager.Instance();

        // check mid valid
        if (dm.missionStateHash.ContainsKey(mid) == false) return false;

        // return clear state mapping to mission mid
        return System.Convert.ToDouble(dm.missionStateHash[mid]) == 1;
    }

    public virtual void SetClear(bool _clear)
    {
        if (_clear)
        {
            // update info
            DailyMissionManager.Instance().missionStateHash[mid] = 1;
            Debug.Log(string.Format("clear mission {0}", mid));
        }
        else
        {
            DailyMissionManager.Instance().missionStateHash[mid] = 0;
        }

        
        
    }
}

[System.Serializable]
public class DailyMissionManager : MonoBehaviour 
{
    [System.NonSerialized]
    static DailyMissionManager instance;

    public ObjectiveCompleteNotification objectiveNotice;

    /// <summary>
    /// Mission id mapped to 1 when cleared and 0 when not.
    /// </summary>
    public Hashtable missionStateHash;

    public DailyMissionDetail[] missionList;

    public static DailyMissionManager Instance()
    {
        if (instance == null) instance = FindObjectOfType(typeof(DailyMissionManager)) as DailyMissionManager;
        return instance;
    }

    // for daily mission sync
    // all clear state will load from platform function
    public virtual void LoadDailyMissionState(string _missionStr)
    {
        // If decoding throws, or the result is not a Hashtable, the exception is logged and any
        // earlier table is kept. The finally block only supplies an empty table when none exists.
        try
        {
            missionStateHash = (Hashtable)UniParseJSON.JSONHelper.JsonDecode(_missionStr);
        }
        catch(System.Exception ex)
        {
            Debug.LogWarning(ex.ToString());
        }
        finally
        {
            if (missionStateHash == null)
            {
                missionStateHash = new Hashtable();
            }
        }
    }

    public virtual void ResetMissionStateHash()
    {
        missionStateHash = new Hashtable();
    }

    public virtual string SaveDailyMissionState()
    {
        // Creates an empty table if needed, so saving before any load yields an encoded empty
        // object.
        if (missionStateHash == null) missionStateHash = new Hashtable();
        return UniParseJSON.JSONHelper.JsonEncode(missionStateHash);
    }

    public virtual void OnGameStart()
    {
        objectiveNotice.ingame = true;
    }

    public virtual void onGameEnd()
    {
        // Per-mission level flags are reset here, while the persisted table keeps its values.
        foreach (DailyMissionDetail _mission in missionList)
		{
            if (_mission.IsClear() == false)
            {
                Debug.Log(string.Format("mission {0} failed", _mission.mid));
            }

            _mission.SetClearInLevel(false);
		}   
        
        objectiveNotice.ingame = false;
    }
    
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

}
