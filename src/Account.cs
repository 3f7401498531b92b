using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Cloud save over the Parse backend. Each player is a record of the class PlayerData holding the
/// device id, the save (saveData) and any bound accounts (account1 Game Center, account2 Facebook).
/// PlayerPrefs keep what this device knows: the bound accounts and a hash of the last save the
/// server and this device agreed on, so a server copy that has not changed since is simply
/// overwritten, and only one changed elsewhere is a conflict.
/// </summary>
[Serializable]
public class Account : MonoBehaviour
{
	[NonSerialized]
	private static Account instance;

	private const string className = "/classes/PlayerData";
	private const string syncedKey = "SyncedSave";
	private const string accountKey = "Account_";

	public bool needBlockUI;
	public bool isSyncDone;

	[NonSerialized]
	public Action<object, object> onConflict;
	[NonSerialized]
	public Action<string> onConflictResolved;
	[NonSerialized]
	public Action onBlockUI;
	[NonSerialized]
	public Action onDeBlockUI;

	private ParseInstance playerRecord;
	private string localSave;
	private string remoteSave;
	private bool bindDone;

	public static Account Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(Account)) as Account;
		}
		return instance;
	}

	/// <summary>
	/// Forgets this device's account state (bound accounts, sync mark); the server keeps its data.
	/// </summary>
	public static void DeleteAccountData()
	{
		PlayerPrefs.SetString(accountKey + "account1", string.Empty);
		PlayerPrefs.SetString(accountKey + "account2", string.Empty);
		PlayerPrefs.SetString(syncedKey, string.Empty);
		PlayerPrefs.Save();
	}

	private static string Hash(string _s)
	{
		return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(_s)));
	}

	private void MarkSynced(string _save)
	{
		PlayerPrefs.SetString(syncedKey, Hash(_save));
		PlayerPrefs.Save();
	}

	private void BlockUI()
	{
		if (onBlockUI != null) onBlockUI();
	}

	private void DeBlockUI()
	{
		needBlockUI = false;
		if (onDeBlockUI != null) onDeBlockUI();
	}

	private void SyncDone()
	{
		isSyncDone = true;
		DeBlockUI();
	}

	// The player's ids go into the save, so the next launch finds the record by its objectId.
	private void KeepIds()
	{
		GameData gd = ProfileManager.Instance().GetGameData();
		gd.deviceId = ProfileManager.Instance().GetDeviceId();
		gd.playerObjId = playerRecord.Get<string>("objectId");
		gd.registered = true;
	}

	/// <summary>
	/// Finds this player's record (by the saved objectId, else by device), creating it with the local
	/// save when there is none. A server save that changed since the last sync is a conflict for
	/// onConflict(local, remote) to resolve; otherwise the sync is done. A failed request leaves the
	/// sync undone, so nothing is uploaded this run.
	/// </summary>
	public virtual IEnumerator InitPlayerAndDevice(string _localSave)
	{
		if (needBlockUI) BlockUI();
		localSave = _localSave;
		ProfileManager pm = ProfileManager.Instance();
		string objId = pm.GetGameData().playerObjId;

		ParseClass pc = new ParseClass(className);
		ParseInstanceCollection pic = string.IsNullOrEmpty(objId)
			? pc.ListMatchingRecord("deviceId", pm.GetDeviceId())
			: pc.ListMatchingRecord("objectId", objId);
		while (!pic.isDone)
			yield return null;
		if (pic.error != null)
		{
			DeBlockUI();
			yield break;
		}

		if (pic.items.Length == 0)
		{
			ParseInstance pi = pc.New();
			pi.Set("deviceId", pm.GetDeviceId());
			pi.Set("saveData", localSave);
			pi.Create(null);
			while (!pi.isDone)
				yield return null;
			if (pi.error != null)
			{
				DeBlockUI();
				yield break;
			}
			playerRecord = pi;
			KeepIds();
			MarkSynced(localSave);
			SyncDone();
			yield break;
		}

		playerRecord = pic.items[0];
		KeepIds();
		remoteSave = playerRecord.Get<string>("saveData");
		if (string.IsNullOrEmpty(remoteSave) || remoteSave == localSave || Hash(remoteSave) == PlayerPrefs.GetString(syncedKey, string.Empty))
		{
			if (remoteSave != localSave)
				SendSaveDataToServer(localSave, false, null, null);
			SyncDone();
		}
		else
		{
			DeBlockUI();
			if (onConflict != null) onConflict(localSave, remoteSave);
		}
	}

	/// <summary>
	/// Puts the save on the player's record; does nothing before the record is known.
	/// </summary>
	public virtual void SendSaveDataToServer(string _save, bool _blockUI, Action _onSuccess, Action _onFailed)
	{
		if (playerRecord == null)
			return;
		StartCoroutine(Upload(_save, _blockUI, _onSuccess, _onFailed));
	}

	private IEnumerator Upload(string _save, bool _blockUI, Action _onSuccess, Action _onFailed)
	{
		if (_blockUI) BlockUI();
		playerRecord.Set("saveData", _save);
		playerRecord.Update(null);
		while (!playerRecord.isDone)
			yield return null;
		if (_blockUI) DeBlockUI();
		if (playerRecord.error == null)
		{
			MarkSynced(_save);
			if (_onSuccess != null) _onSuccess();
		}
		else if (_onFailed != null)
		{
			_onFailed();
		}
	}

	public virtual void ResolvWithLocalSaveData()
	{
		SendSaveDataToServer(localSave, false, null, null);
		SyncDone();
	}

	public virtual void ResolvWithRemoteSaveData()
	{
		MarkSynced(remoteSave);
		if (onConflictResolved != null) onConflictResolved(remoteSave);
		KeepIds();
		SyncDone();
	}

	/// <summary>
	/// Binds the account after the player confirmed. If another player record holds the account,
	/// this device takes that player and its save over; otherwise the account goes on this
	/// player's record and the game starts anew (ProfileManager.onBindAccountNewDataDone).
	/// </summary>
	public virtual IEnumerator BindAccount(string _account, string _column)
	{
		BlockUI();
		ProfileManager pm = ProfileManager.Instance();
		ParseClass pc = new ParseClass(className);
		ParseInstanceCollection pic = pc.ListMatchingRecord(_column, _account);
		while (!pic.isDone)
			yield return null;
		if (pic.error != null)
		{
			DeBlockUI();
			yield break;
		}

		ParseInstance other = FindOther(pic.items);
		if (other != null)
		{
			playerRecord = other;
			string save = other.Get<string>("saveData");
			MarkSynced(save);
			Bound(_account, _column);
			DeBlockUI();
			pm.onBindAccountOverwriteDone(save);
			KeepIds();
			yield break;
		}

		if (playerRecord == null)
		{
			playerRecord = pc.New();
			playerRecord.Set("deviceId", pm.GetDeviceId());
			playerRecord.Set(_column, _account);
			playerRecord.Create(null);
		}
		else
		{
			playerRecord.Set(_column, _account);
			playerRecord.Update(null);
		}
		while (!playerRecord.isDone)
			yield return null;
		if (playerRecord.error != null)
		{
			DeBlockUI();
			yield break;
		}
		Bound(_account, _column);
		DeBlockUI();
		pm.onBindAccountNewDataDone();
		KeepIds();
	}

	private void Bound(string _account, string _column)
	{
		PlayerPrefs.SetString(accountKey + _column, _account);
		PlayerPrefs.Save();
		bindDone = true;
	}

	private ParseInstance FindOther(ParseInstance[] _items)
	{
		string objId = ProfileManager.Instance().GetGameData().playerObjId;
		for (int i = 0; i < _items.Length; i++)
		{
			if (_items[i].Get<string>("objectId") != objId)
				return _items[i];
		}
		return null;
	}

	/// <summary>
	/// Checks the account against the server: on this player's record it is bound already; on
	/// another player's record the player may load that save (onBindAccountOverwrite); on none the
	/// player may start anew with it (onBindAccountNewData).
	/// </summary>
	public virtual IEnumerator CheckBindAccount(string _account, string _column, string _localSave)
	{
		ProfileManager pm = ProfileManager.Instance();
		ParseInstanceCollection pic = new ParseClass(className).ListMatchingRecord(_column, _account);
		while (!pic.isDone)
			yield return null;
		if (pic.error != null)
			yield break;

		ParseInstance other = FindOther(pic.items);
		if (other != null)
			pm.onBindAccountOverwrite(_account, _column, other.Get<string>("saveData"), _localSave);
		else if (pic.items.Length > 0)
			Bound(_account, _column);
		else
			pm.onBindAccountNewData(_account, _column, _localSave);
	}

	public virtual bool IsAccountBound(string _column)
	{
		return PlayerPrefs.GetString(accountKey + _column, string.Empty) != string.Empty;
	}

	public virtual bool IsBindAccountDone()
	{
		return bindDone;
	}

	// The Facebook account this device logged in with (bound as account2).
	public virtual bool IsFBInitLogin()
	{
		return GetFBId() != null;
	}

	public virtual string GetFBId()
	{
		string id = PlayerPrefs.GetString(accountKey + "account2", string.Empty);
		return id == string.Empty ? null : id;
	}
}
