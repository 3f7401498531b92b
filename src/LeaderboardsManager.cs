/*
 * Submits scores to one fixed leaderboard through PlayGameServices and opens the leaderboard UI.
 * Instance finds the first LeaderboardsManager in the scene and caches it. OnEnable and OnDisable
 * add and remove the GPGManager score handlers, which only log results. When the player is not
 * signed in, ShowLeaderboards only starts authentication, so a later call is needed to show the
 * UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LeaderboardsManager : MonoBehaviour
{
	[NonSerialized]
	static LeaderboardsManager instance;
	/// <summary>
	/// Set once in the constructor and used by every SubmitScore call, so all scores go to this
	/// single board.
	/// </summary>
	string leaderboardsId;
	
	public LeaderboardsManager() {
		leaderboardsId = "YOUR_LEADERBOARD_ID";
	}
	
	public static LeaderboardsManager Instance()
	{
		// The scene is searched only while the cached reference is null. If no instance exists,
		// null is returned and the search repeats on the next call.
		if( instance == null) instance = GameObject.FindObjectOfType(typeof( LeaderboardsManager)) as LeaderboardsManager;
		return instance;
	}
	
	public virtual void OnEnable()
	{
		// listen for all sorts of events coming from the plugin
		GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
		GPGManager.loadScoresFailedEvent += loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
	}

	public virtual void OnDisable()
	{
		// remove all event handlers
		GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
		GPGManager.loadScoresFailedEvent -= loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
	}
	
	public virtual void Start() {
	}
	
	public virtual void Update() {
	}
	
	public virtual void ShowLeaderboards()
	{
		if (!PlayGameServices.isSignedIn())
		{
			GooglePlayServicesMgr.Instance().Authenticate();
		}
		else
		{
			List<GPGLeaderboardMetadata> lbMeta = PlayGameServices.getAllLeaderboardMetadata();
			DebugMgr.Log("PlayGameServices.showLeaderboards");
			PlayGameServices.showLeaderboards();
		}
	}
	
	public virtual void SubmitScore(int score)
	{
		// The call does not wait. The outcome arrives later through the submitScore events hooked
		// in OnEnable.
		PlayGameServices.submitScore(leaderboardsId, score);
	}
	
	void submitScoreFailedEvent( string leaderboardId, string error )
	{
		DebugMgr.Log( "submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}
	
	
	void submitScoreSucceededEvent( string leaderboardId, Dictionary<string, object> scoreReport )
	{
		DebugMgr.Log( "submitScoreSucceededEvent");
		Prime31.Utils.logObject( scoreReport );
	}
	void loadScoresFailedEvent( string leaderboardId, string error )
	{
		DebugMgr.Log( "loadScoresFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}
	
	void loadScoresSucceededEvent( List<GPGScore> scores )
	{
		DebugMgr.Log( "loadScoresSucceededEvent" );
		Prime31.Utils.logObject( scores );
	}
	
}
