/*
 * Keeps a single game profile on disk as XML and moves it between a serializable GameData snapshot
 * and the live managers (Database, WeaponManager, MissionManager, DailyRewardManager,
 * ShopManager). SaveGameData copies live state into gameData and writes it, and
 * LoadGameDataFromFile does the reverse; LoadGameData decides at startup whether to load, reset or
 * create the save file. The LoadData coroutine then waits for that load, hooks conflict and
 * UI-blocking callbacks onto Account, and syncs with the server. Each versioned config file (cats,
 * ships, missions, shop, enemies, rewards) replaces the built-in config in ConfigHelper only when
 * its version number is higher. Discount records are kept as decoded JSON in discountArrayList and
 * read through index accessors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Boo.Lang.Runtime;
using UnityEngine;
using ICallable = Boo.Lang.ICallable;
using Hash = Boo.Lang.Hash;

/// <summary>
/// Scene component reached through Instance(); the public manager fields must be assigned before
/// any load or save, because every copy step reads them without null checks.
/// </summary>
[Serializable]
public class ProfileManager : MonoBehaviour
{
	/// <summary>
	/// Cached lookup filled lazily by Instance(); excluded from serialization so it is only ever
	/// resolved at runtime.
	/// </summary>
	[NonSerialized]
	private static ProfileManager instance;
	public Database data;
	public WeaponManager wm;
	public EnemyManager em;
	public MissionManager mm;
	public DailyMissionManager dmm;
	public DailyRewardManager dm;
	public ConfigHelper ch;
	public MenuSystem ui;
	public DailyRewardManager drm;
	/// <summary>
	/// Instance is held here, but every call in this class goes through XmlSaver's static methods.
	/// </summary>
	public XmlSaver xs = new XmlSaver();
	/// <summary>
	/// The single snapshot object that is serialized; it is created in LoadGameData and replaced by
	/// LoadGameDataFromFile and the conflict and bind handlers.
	/// </summary>
	private GameData gameData;
	/// <summary>
	/// Main save file name, relative to the persistent data path; most save and load paths join it
	/// onto GetDataPath().
	/// </summary>
	public string dataFileName = "naughtykitties2.png.tmp";
	/// <summary>
	/// Its presence only decides whether LoadGameData writes a fresh save; this class never writes
	/// or reads its contents.
	/// </summary>
	public string backupFileName = "naughtykitties3.png.bak";
	/// <summary>
	/// Receives a snapshot of the in-memory defaults on the first LoadGameData call, and
	/// ResetGameData reloads it to restore that state.
	/// </summary>
	public string initFileName = "naughtykitties3.init";
	public string catFileName = "nat.dat";
	public string missionFileName = "mat.dat";
	public string dailyMissionFileName = "dmat.dat";
	public string shopFileName = "sat.dat";
	public string shipFileName = "ssat.dat";
	public string enemyFileName = "eat.dat";
	public string rewardFileName = "dwat.dat";
	/// <summary>
	/// Per-stage level files append the stage index to this prefix, so stage 3 is stored as
	/// "ingame3".
	/// </summary>
	public string levelFileName = "ingame";
	/// <summary>
	/// Set only once a save has been loaded or created; SaveGameData refuses to write while it is
	/// false, so the defaults can't overwrite a real save before loading.
	/// </summary>
	public bool gameLoaded;
	private bool doPreviousRequest;
	private bool isInitPlayerAndDeviceDone = default(bool);
	/// <summary>
	/// Decoded discount records; each entry is a Hashtable with "record" and "discount" keys, and
	/// null means no discount is active.
	/// </summary>
	private ArrayList discountArrayList;
	/// <summary>
	/// Callback stored by setDiscountCheckDoneCalback and invoked when discounts are loaded,
	/// generated or fetched from the server.
	/// </summary>
	private ICallable discountCheckDoneCalback;
	/// <summary>
	/// Switches the server save-sync stage in LoadData on or off.
	/// </summary>
	public bool REMOTE_SAVE_DATA_ENABLE = default(bool);
	public bool REMOTE_DISCOUNT_ENABLE = default(bool);
	private bool needBlockUI = default(bool);
	/// <summary>
	/// Set by LoadData once remote syncing is finished, or at once when there is no network.
	/// </summary>
	public bool synDone = default(bool);

	/// <summary>
	/// Wraps a plain Action so it can be passed where the Boo ICallable interface is expected, as
	/// the dialog button handlers below are; arguments are ignored and null is returned.
	/// </summary>
	private class ActionCallable : ICallable
	{
		private readonly Action action;

		public ActionCallable(Action action)
		{
			this.action = action;
		}

		public object Call(object[] args)
		{
			action();
			return null;
		}
	}

	/// <summary>
	/// Finds the scene instance on the first call and caches it; later calls return the cached
	/// reference, and null is returned while no such object exists.
	/// </summary>
	public static ProfileManager Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(ProfileManager)) as ProfileManager;
		}
		return instance;
	}

	public GameData GetGameData()
	{
		return gameData;
	}

	/// <summary>
	/// Writes gameData exactly as it stands, without pulling live manager state first, so it is
	/// meant for after gameData has been replaced wholesale, as the conflict handlers do.
	/// </summary>
	public void SaveGameDataDirectly(string _fileName)
	{
		string path = GetDataPath() + "/" + _fileName;
		string text = XmlSaver.SerializeObject(gameData, typeof(GameData));
		XmlSaver.CreateXML(path, text);
	}

	/// <summary>
	/// Takes the loaded flag as a parameter instead of reading the field, so LoadGameData can force
	/// a write of the init snapshot before anything has been loaded.
	/// </summary>
	public void SaveGameData(string _fileName, bool _gameLoaded)
	{
		if (!_gameLoaded)
		{
			Debug.Log("can not save data because the game data hasn't been loaded");
		}
		else
		{
			// Rebuilds every array at the current live sizes, so the saved file always matches the
			// present counts of weapons, ships, skills, transactions and tutorials.
			gameData.playerData = data.player.Decode();
			gameData.cats = new CatData[WeaponManager.Instance().weapons.Length];
			gameData.ships = new ShipInfoData[data.ships.Length];
			gameData.shipSkills = new ShipSkillInfoData[data.shipSkills.Length];
			gameData.curTransaction = ShopManager.Instance().curTransaction;
			gameData.transactions = new TransactionRecord[ShopManager.Instance().transactions.Count];
			gameData.tutorials = new int[data.tutorials.Length];
			int i = default(int);
			i = 0;
			while (i < data.tutorials.Length)
			{
				gameData.tutorials[i] = data.tutorials[i];
				i++;
			}
			i = 0;
			while (i < wm.weapons.Length)
			{
				gameData.cats[i] = new CatData(wm.weapons[i]);
				i++;
			}
			i = 0;
			while (i < data.ships.Length)
			{
				gameData.ships[i] = new ShipInfoData(data.ships[i]);
				i++;
			}
			i = 0;
			while (i < data.shipSkills.Length)
			{
				gameData.shipSkills[i] = new ShipSkillInfoData(data.shipSkills[i]);
				i++;
			}
			i = 0;
			while (i < ShopManager.Instance().transactions.Count)
			{
				gameData.transactions[i] = ShopManager.Instance().transactions[i];
				i++;
			}
			// Assigns the array reference rather than copying elements, so later changes to
			// data.bonusRecords show in gameData until the next save.
			gameData.updateBonus = data.bonusRecords;
			gameData.curMissionIndex = mm.curMissionIndex;
			// A new DailyRewardInfo is created on every save, so only these three fields survive
			// in the file.
			gameData.dailyRewardData = new DailyRewardInfo();
			gameData.dailyRewardData.currentRewardLevel = dm.currentRewardLevel;
			gameData.dailyRewardData.mostRecentRewardGivenTime = dm.mostRecentRewardGivenTime;
			gameData.dailyRewardData.previousRewardTime = dm.previousRewardTime;
			gameData.missionState = mm.SaveMissionState();
			// The file name is relative here, but LoadGameDataFromFile expects a full path;
			// callers must build that path themselves.
			string path = GetDataPath() + "/" + _fileName;
			string text = XmlSaver.SerializeObject(gameData, typeof(GameData));
			XmlSaver.CreateXML(path, text);
		}
	}

	public string GetDeviceId()
	{
		return SystemInfo.deviceUniqueIdentifier.ToString();
	}

	/// <summary>
	/// Expects a full path. It deserializes into gameData and then pushes each section into the
	/// live managers, and it sets gameLoaded only after every copy step has run.
	/// </summary>
	public void LoadGameDataFromFile(string _fileName)
	{
		string xml = XmlSaver.LoadXML(_fileName);
		GameData gameData = XmlSaver.DeserializeObject(xml, typeof(GameData)) as GameData;
		this.gameData = gameData;
		data.player = this.gameData.playerData.Encode();
		mm.LoadMissionState(this.gameData.missionState);
		int i = default(int);
		i = 0;
		// Runs to the live weapon count but copies only indexes that also exist in the saved file,
		// so weapons added since the save keep their defaults.
		while (i < wm.weapons.Length)
		{
			if (i < this.gameData.cats.Length)
			{
				wm.weapons[i].newGet = this.gameData.cats[i].newGet;
				wm.weapons[i].itemState = (ItemState)this.gameData.cats[i].itemState;
				wm.weapons[i].mood = this.gameData.cats[i].mood;
				wm.weapons[i].moodPoint = this.gameData.cats[i].moodPoint;
				wm.weapons[i].SetLevel(this.gameData.cats[i].level);
				wm.weapons[i].useTimes = this.gameData.cats[i].useTimes;
			}
			i++;
		}
		// Ship skills are restored only when the save holds no more entries than the live array;
		// otherwise every skill keeps its default.
		if (data.shipSkills.Length >= this.gameData.shipSkills.Length)
		{
			i = 0;
			while (i < this.gameData.shipSkills.Length)
			{
				data.shipSkills[i].level = this.gameData.shipSkills[i].level;
				data.shipSkills[i].itemState = this.gameData.shipSkills[i].itemState;
				data.shipSkills[i].count = this.gameData.shipSkills[i].count;
				i++;
			}
		}
		// Saves without a tutorials array fall back to per-index PlayerPrefs values.
		if (!RuntimeServices.EqualityOperator(this.gameData.tutorials, null))
		{
			i = 0;
			while (i < this.gameData.tutorials.Length)
			{
				data.tutorials[i] = this.gameData.tutorials[i];
				i++;
			}
		}
		else
		{
			LoadTutorialFromPrefs();
		}
		i = 0;
		// Indexes the live ships by the saved count, so the save must not list more ships than the
		// Database holds.
		while (i < this.gameData.ships.Length)
		{
			data.ships[i].team = this.gameData.ships[i].team;
			data.ships[i].itemState = this.gameData.ships[i].itemState;
			data.ships[i].SetLevel(this.gameData.ships[i].level);
			data.ships[i].newGet = this.gameData.ships[i].newGet;
			data.ships[i].useTimes = this.gameData.ships[i].useTimes;
			i++;
		}
		if (!RuntimeServices.EqualityOperator(this.gameData.curTransaction, null))
		{
			ShopManager.Instance().curTransaction = this.gameData.curTransaction;
		}
		// Rebuilds the transaction list from scratch, dropping any in-memory records, when the
		// save contains a transactions array.
		if (!RuntimeServices.EqualityOperator(this.gameData.transactions, null))
		{
			ShopManager.Instance().transactions = new List<TransactionRecord>();
			i = 0;
			while (i < this.gameData.transactions.Length)
			{
				ShopManager.Instance().transactions.Add(this.gameData.transactions[i]);
				i++;
			}
		}
		if (!RuntimeServices.EqualityOperator(this.gameData.updateBonus, null))
		{
			i = 0;
			while (i < this.gameData.updateBonus.Length)
			{
				data.bonusRecords[i] = this.gameData.updateBonus[i];
				i++;
			}
		}
		mm.curMissionIndex = this.gameData.curMissionIndex;
		dm.currentRewardLevel = this.gameData.dailyRewardData.currentRewardLevel;
		dm.mostRecentRewardGivenTime = this.gameData.dailyRewardData.mostRecentRewardGivenTime;
		dm.previousRewardTime = this.gameData.dailyRewardData.previousRewardTime;
		gameLoaded = true;
	}

	/// <summary>
	/// Restores the snapshot that LoadGameData wrote to the init file on its first run, which holds
	/// the state from before any save was loaded.
	/// </summary>
	public void ResetGameData()
	{
		string _fileName = GetDataPath() + "/" + initFileName;
		LoadGameDataFromFile(_fileName);
	}

	/// <summary>
	/// Startup load. A new GameData keyed by the device identifier is created; if the main file
	/// exists it is loaded, and otherwise a new save may be created.
	/// </summary>
	public void LoadGameData()
	{
		gameData = new GameData();
		gameData.key = SystemInfo.deviceUniqueIdentifier;
		string path = GetDataPath() + "/" + dataFileName;
		string backupPath = GetDataPath() + "/" + backupFileName;
		ShopManager.Instance().transactions = new List<TransactionRecord>();
		// On the first call this writes the current in-memory state to the init file; it has to
		// run before loading, or the snapshot would hold the player's progress.
		if (!gameLoaded)
		{
			SaveGameData(initFileName, true);
		}
		if (XmlSaver.hasFile(path))
		{
			LoadGameDataFromFile(path);
		}
		else if (!RuntimeServices.EqualityOperator(gameData, null))
		{
			// A "Saved" flag of 1 with no main file means a save existed on this device before, so
			// the account data is deleted and the UI blocked; otherwise the flag is set for next
			// time.
			int saved = PlayerPrefs.GetInt("Saved", 0);
			if (saved == 1)
			{
				Debug.Log("Delete account file!");
				Account.DeleteAccountData();
				Account.Instance().needBlockUI = true;
			}
			else
			{
				Debug.Log("Create new Data");
				PlayerPrefs.SetInt("Saved", 1);
				PlayerPrefs.Save();
			}
			// A new save is written only when no backup file exists; the player's userID is set to
			// the device key first, and the player data is encoded before being saved.
			if (!XmlSaver.hasFile(backupPath))
			{
				Debug.Log("Create new Data");
				data.player.userID = gameData.key;
				data.player = data.player.Encode();
				gameLoaded = true;
				SaveGameData(dataFileName, gameLoaded);
				Account.Instance().needBlockUI = true;
			}
		}
	}

	public string GetDataPath()
	{
		return Application.persistentDataPath;
	}

	/// <summary>
	/// Volume settings are stored in PlayerPrefs, not in the XML save, so resets that only touch
	/// the save file leave them as they are.
	/// </summary>
	public void SaveOption()
	{
		PlayerPrefs.SetFloat("SFXVol", AudioManager.Instance().fxVol);
		PlayerPrefs.SetFloat("MenuVol", AudioManager.Instance().menuVol);
		PlayerPrefs.SetFloat("VoiceVol", AudioManager.Instance().voiceVol);
		PlayerPrefs.SetFloat("BgmVol", AudioManager.Instance().bgmVol);
	}

	public void LoadOption()
	{
		// Each volume defaults to 0.3 when its key is absent, as it is after
		// PlayerPrefs.DeleteAll.
		AudioManager.Instance().fxVol = PlayerPrefs.GetFloat("SFXVol", 0.3f);
		AudioManager.Instance().menuVol = PlayerPrefs.GetFloat("MenuVol", 0.3f);
		AudioManager.Instance().voiceVol = PlayerPrefs.GetFloat("VoiceVol", 0.3f);
		AudioManager.Instance().bgmVol = PlayerPrefs.GetFloat("BgmVol", 0.3f);
	}

	public void SaveDataDirectly()
	{
		SaveGameDataDirectly(dataFileName);
	}

	/// <summary>
	/// Saves the profile through the gameLoaded guard and then persists the analytics events.
	/// </summary>
	public void SaveData()
	{
		SaveGameData(dataFileName, gameLoaded);
		DataAnalytics.Instance().SaveEvents();
	}

	/// <summary>
	/// Always saves locally first; the upload happens only after the account sync has finished, and
	/// it reads back the file just written so the server receives the same XML as the disk.
	/// </summary>
	public void SaveDataWithCloud()
	{
		SaveData();
		if (!Account.Instance().isSyncDone)
		{
			return;
		}
		if (XmlSaver.hasFile(GetDataPath() + "/" + dataFileName))
		{
			string dataStr;
			try
			{
				dataStr = XmlSaver.LoadXML(GetDataPath() + "/" + dataFileName);
			}
			catch (Exception ex)
			{
				Debug.Log(RuntimeServices.op_Addition("failed to load dataFil! e: ", ex));
				return;
			}
			Account.Instance().SendSaveDataToServer(dataStr, false, null, null);
		}
	}

	/// <summary>
	/// Removes the "iPhone OS " prefix and parses only the first remaining character; TryParse sets
	/// result to 0 when that character is not a digit, so -1 is returned only if the parse succeeds
	/// with that value.
	/// </summary>
	public float iOSVersion()
	{
		float result = -1f;
		string text = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
		float.TryParse(text.Substring(0, 1), out result);
		return result;
	}

	/// <summary>
	/// Takes a file name relative to the data path and deletes it only if it exists, so a missing
	/// file is not an error.
	/// </summary>
	public void DeleteFile(string _fileName)
	{
		string text = GetDataPath() + "/" + _fileName;
		if (File.Exists(text))
		{
			Debug.Log(RuntimeServices.op_Addition("Deleting ", text));
			File.Delete(text);
		}
	}

	public void RegisterInstallation()
	{
	}

	/// <summary>
	/// Returns 0 while no discount list is set, which callers use as the guard before the index
	/// accessors.
	/// </summary>
	public int getDiscountCount()
	{
		return RuntimeServices.EqualityOperator(discountArrayList, null) ? 0 : discountArrayList.Count;
	}

	/// <summary>
	/// Walks entry, then "record", then "endTime", then "iso", returning null at any null step and
	/// otherwise the parsed date boxed as object. Callers cast the result to DateTime, so they must
	/// first check getDiscountCount.
	/// </summary>
	public object getDiscountEndTimeByIndex(int index)
	{
		object result;
		if (RuntimeServices.EqualityOperator(discountArrayList, null))
		{
			result = null;
		}
		else if (discountArrayList.Count == 0)
		{
			result = null;
		}
		else if (index > discountArrayList.Count - 1)
		{
			result = null;
		}
		else
		{
			object entry = discountArrayList[index];
			// Entries from the JSON decoder are coerced to Hashtable when they are not one
			// already; the same pattern repeats at each level below.
			Hashtable hashtable = (!(entry is Hashtable)) ? ((Hashtable)RuntimeServices.Coerce(entry, typeof(Hashtable))) : ((Hashtable)entry);
			if (RuntimeServices.EqualityOperator(hashtable, null))
			{
				result = null;
			}
			else
			{
				object recordObj = hashtable["record"];
				Hashtable hashtable2 = (!(recordObj is Hashtable)) ? ((Hashtable)RuntimeServices.Coerce(recordObj, typeof(Hashtable))) : ((Hashtable)recordObj);
				if (RuntimeServices.EqualityOperator(hashtable2, null))
				{
					result = null;
				}
				else
				{
					object endTimeObj = hashtable2["endTime"];
					Hashtable hashtable3 = (!(endTimeObj is Hashtable)) ? ((Hashtable)RuntimeServices.Coerce(endTimeObj, typeof(Hashtable))) : ((Hashtable)endTimeObj);
					if (RuntimeServices.EqualityOperator(hashtable3, null))
					{
						result = null;
					}
					else
					{
						object isoObj = hashtable3["iso"];
						string text = (!(isoObj is string)) ? ((string)RuntimeServices.Coerce(isoObj, typeof(string))) : ((string)isoObj);
						DateTime dateTime = DateTime.Parse(text);
						Debug.Log(RuntimeServices.op_Addition("endTime: ", dateTime));
						result = dateTime;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the entry's "discount" table, which holds keys such as productCategory, newPrice,
	/// oldPrice and amount, or null when there is no list or the index is past its end.
	/// </summary>
	public Hashtable getDiscountInfoByIndex(int index)
	{
		Hashtable result;
		if (RuntimeServices.EqualityOperator(discountArrayList, null))
		{
			result = null;
		}
		else if (index > discountArrayList.Count - 1)
		{
			result = null;
		}
		else
		{
			object entry = discountArrayList[index];
			Hashtable hashtable = (!(entry is Hashtable)) ? ((Hashtable)RuntimeServices.Coerce(entry, typeof(Hashtable))) : ((Hashtable)entry);
			if (RuntimeServices.EqualityOperator(hashtable, null))
			{
				result = null;
			}
			else
			{
				object discountObj = hashtable["discount"];
				Hashtable hashtable2 = (!(discountObj is Hashtable)) ? ((Hashtable)RuntimeServices.Coerce(discountObj, typeof(Hashtable))) : ((Hashtable)discountObj);
				result = hashtable2;
			}
		}
		return result;
	}

	public void setDiscountCheckDoneCalback(ICallable callback)
	{
		discountCheckDoneCalback = callback;
	}

	/// <summary>
	/// Clearing the list makes getDiscountCount return 0, which ends the discount for the rest of
	/// the session.
	/// </summary>
	public void finishDiscount()
	{
		discountArrayList = null;
	}

	/// <summary>
	/// Coroutine that runs a server function with the player's object id and polls until the
	/// request completes. On success it decodes the result string into discountArrayList and passes
	/// that string to the callback; on error the callback receives a single null argument.
	/// </summary>
	public IEnumerator checkDiscount(ICallable callback)
	{
		string playerObjId = gameData.playerObjId;
		ParseClass parseClass = new ParseClass("/functions/CheckDiscount");
		ParseInstance pi = null;
		pi = parseClass.RunCloudCode(new Hash
		{
			{
				"playerObjId",
				playerObjId
			}
		}, null);
		while (!pi.isDone)
		{
			yield return null;
		}
		if (pi.error == null)
		{
			object resultObj = pi.json["result"];
			string result = (!(resultObj is string)) ? ((string)RuntimeServices.Coerce(resultObj, typeof(string))) : ((string)resultObj);
			// A null result leaves discountArrayList unchanged, but the callback still runs with
			// null.
			if (result != null)
			{
				object decoded = UniParseJSON.JSONHelper.JsonDecode(result);
				ArrayList array = (!(decoded is ArrayList)) ? ((ArrayList)RuntimeServices.Coerce(decoded, typeof(ArrayList))) : ((ArrayList)decoded);
				discountArrayList = array;
				// Reads only the first record and only for logging; a record without a parsable
				// endTime would make this unboxing cast fail.
				if (getDiscountCount() > 0)
				{
					DateTime endTime = (DateTime)getDiscountEndTimeByIndex(0);
					Debug.Log(RuntimeServices.op_Addition("endTime: ", endTime));
					Hashtable discount = getDiscountInfoByIndex(0);
					Debug.Log(RuntimeServices.op_Addition("category: ", discount["productCategory"]));
					Debug.Log(RuntimeServices.op_Addition("newPrice: ", discount["newPrice"]));
					Debug.Log(RuntimeServices.op_Addition("oldPrice: ", discount["oldPrice"]));
					Debug.Log(RuntimeServices.op_Addition("amount: ", discount["amount"]));
				}
			}
			if (!RuntimeServices.EqualityOperator(callback, null))
			{
				callback.Call(new object[1] { result });
			}
		}
		else if (!RuntimeServices.EqualityOperator(callback, null))
		{
			callback.Call(new object[1]);
		}
	}

	/// <summary>
	/// Shows a dialog comparing the local and remote saves, with the level displayed one higher
	/// than stored (a stored 4 reads as 5). Either choice needs two more confirmations, and
	/// answering no at any step re-runs this method from the top.
	/// </summary>
	public void onSaveDateConflict(object localDataStr, object remoteDataStr)
	{
		object remoteObj = remoteDataStr;
		GameData remoteGD = XmlSaver.DeserializeObject((!(remoteObj is string)) ? ((string)RuntimeServices.Coerce(remoteObj, typeof(string))) : ((string)remoteObj), typeof(GameData)) as GameData;
		object localObj = localDataStr;
		GameData localGD = XmlSaver.DeserializeObject((!(localObj is string)) ? ((string)RuntimeServices.Coerce(localObj, typeof(string))) : ((string)localObj), typeof(GameData)) as GameData;
		string message = string.Format(Language.Get("SaveConflictMsg1", "Menu"), localGD.playerData.level + 1, localGD.playerData.coins, localGD.playerData.fish, remoteGD.playerData.level + 1, remoteGD.playerData.coins, remoteGD.playerData.fish);
		string title = Language.Get("SaveConflictTitle", "Menu");
		// Each AddYNMessage is followed by SetYNDisplay with the button labels for that dialog;
		// the yes handler is passed before the no handler.
		MessageManager.Instance().AddYNMessage(title, message, new ActionCallable(delegate
		{
			Debug.Log("Use local savedata");
			MessageManager.Instance().AddYNMessage(title, Language.Get("SaveConflictMsg2", "Menu"), new ActionCallable(delegate
			{
				MessageManager.Instance().AddYNMessage(title, Language.Get("SaveConflictMsg3", "Menu"), new ActionCallable(delegate
				{
					// Only the final confirmation resolves the conflict through Account and
					// refreshes the shop's ads state.
					Account.Instance().ResolvWithLocalSaveData();
					ShopManager.Instance().UpdateAdsOn();
				}), new ActionCallable(delegate
				{
					onSaveDateConflict(localDataStr, remoteDataStr);
				}));
				MessageManager.Instance().SetYNDisplay(Language.Get("YES", "Menu"), Language.Get("NO", "Menu"));
			}), new ActionCallable(delegate
			{
				onSaveDateConflict(localDataStr, remoteDataStr);
			}));
			MessageManager.Instance().SetYNDisplay(Language.Get("YES", "Menu"), Language.Get("NO", "Menu"));
		}), new ActionCallable(delegate
		{
			Debug.Log("Use remote savedata");
			MessageManager.Instance().AddYNMessage(title, Language.Get("SaveConflictMsg4", "Menu"), new ActionCallable(delegate
			{
				MessageManager.Instance().AddYNMessage(title, Language.Get("SaveConflictMsg3", "Menu"), new ActionCallable(delegate
				{
					Account.Instance().ResolvWithRemoteSaveData();
					ShopManager.Instance().UpdateAdsOn();
				}), new ActionCallable(delegate
				{
					onSaveDateConflict(localDataStr, remoteDataStr);
				}));
				MessageManager.Instance().SetYNDisplay(Language.Get("YES", "Menu"), Language.Get("NO", "Menu"));
			}), new ActionCallable(delegate
			{
				onSaveDateConflict(localDataStr, remoteDataStr);
			}));
			MessageManager.Instance().SetYNDisplay(Language.Get("YES", "Menu"), Language.Get("NO", "Menu"));
		}));
		string str1 = Language.Get("SaveConflictLocalButton", "Menu");
		string str2 = Language.Get("SaveConflictRemoteButton", "Menu");
		MessageManager.Instance().SetYNDisplay(str1, str2);
	}

	/// <summary>
	/// Replaces gameData with the bound account's data, writes it to the main file, then reloads.
	/// The write must come first, because LoadGameData reads the main file back into the live
	/// managers.
	/// </summary>
	public void onBindAccountOverwriteDone(object DataStr)
	{
		Debug.Log("[onBindAccountOverwriteDone]");
		object obj = DataStr;
		GameData gd = XmlSaver.DeserializeObject((!(obj is string)) ? ((string)RuntimeServices.Coerce(obj, typeof(string))) : ((string)obj), typeof(GameData)) as GameData;
		gameData = gd;
		SaveDataDirectly();
		LoadGameData();
		string str = Language.Get("AccountConflictBindSuccess", "Menu");
		string titleStr = Language.Get("AccountConflictTitle", "Menu");
		MessageManager.Instance().AddMessage(titleStr, str);
	}

	/// <summary>
	/// Starts a fresh profile for a newly bound account while keeping the device id and player
	/// object id, which are read before the reset and written back after it.
	/// </summary>
	public void onBindAccountNewDataDone()
	{
		Debug.Log("[onBindAccountOverwriteDone]");
		ProfileManager pm = Instance();
		Database db = Database.Instance();
		string deviceId = pm.GetGameData().deviceId;
		string playerObjId = pm.GetGameData().playerObjId;
		pm.DeleteFile(pm.dataFileName);
		// Wiping PlayerPrefs also clears the "Saved" flag and the volume settings, so LoadOption
		// below restores the 0.3 defaults.
		PlayerPrefs.DeleteAll();
		pm.ResetGameData();
		DataAnalytics.Instance().AddEvent(new Hash
		{
			{
				"Event",
				"ResetData"
			}
		});
		DataAnalytics.Instance().LogStatus();
		pm.LoadOption();
		pm.GetGameData().deviceId = deviceId;
		pm.GetGameData().playerObjId = playerObjId;
		// Saving through Database makes the restored ids part of the written profile.
		db.Save();
		db.UpdateCatsMood();
		string str = Language.Get("AccountConflictBindSuccess", "Menu");
		string titleStr = Language.Get("AccountConflictTitle", "Menu");
		MessageManager.Instance().AddMessage(titleStr, str);
	}

	/// <summary>
	/// Shown when binding an account whose server data would replace local progress. Declining at
	/// the first dialog only logs; the two later confirmations lead to the bind, and declining
	/// either of them re-runs this method.
	/// </summary>
	public void onBindAccountOverwrite(string account, string accountColumn, string remoteDataStr, string localDataStr)
	{
		Debug.Log("[onBindAccountOverwrite]");
		string text = null;
		// Maps the account column to a display name for the message; any other column leaves it
		// null.
		if (accountColumn == "account1")
		{
			text = "Game Center";
		}
		else if (accountColumn == "account2")
		{
			text = "Facebook";
		}
		GameData remoteGD = XmlSaver.DeserializeObject(remoteDataStr, typeof(GameData)) as GameData;
		GameData localGD = XmlSaver.DeserializeObject(localDataStr, typeof(GameData)) as GameData;
		string message = Language.Get("AccountConflictContent1.1", "Menu");
		message = string.Format(message, text, remoteGD.playerData.level + 1, remoteGD.playerData.coins, remoteGD.playerData.fish);
		string title = Language.Get("AccountConflictTitle", "Menu");
		string loadStr = Language.Get("AccountConflictButtonLoad", "Menu");
		string buttonStr = Language.Get("AccountConflictButtonStay", "Menu");
		MessageManager.Instance().AddYNMessage(title, message, new ActionCallable(delegate
		{
			Debug.Log("overwrite!");
			string confirmMessage = Language.Get("AccountConflictContent1.2", "Menu");
			confirmMessage = string.Format(confirmMessage, localGD.playerData.level + 1, localGD.playerData.coins, localGD.playerData.fish);
			string finalMessage = Language.Get("AccountConflictContent1.3", "Menu");
			finalMessage = string.Format(finalMessage, localGD.playerData.level + 1, localGD.playerData.coins, localGD.playerData.fish);
			MessageManager.Instance().AddYNMessage(title, confirmMessage, new ActionCallable(delegate
			{
				MessageManager.Instance().AddYNMessage(title, finalMessage, new ActionCallable(delegate
				{
					StartCoroutine(Account.Instance().BindAccount(account, accountColumn));
				}), new ActionCallable(delegate
				{
					onBindAccountOverwrite(account, accountColumn, remoteDataStr, localDataStr);
				}));
				MessageManager.Instance().SetYNDisplay(Language.Get("YES", "Menu"), Language.Get("NO", "Menu"));
			}), new ActionCallable(delegate
			{
				onBindAccountOverwrite(account, accountColumn, remoteDataStr, localDataStr);
			}));
			MessageManager.Instance().SetYNDisplay(loadStr, buttonStr);
		}), new ActionCallable(delegate
		{
			Debug.Log("Use remote savedata");
		}));
		MessageManager.Instance().SetYNDisplay(loadStr, buttonStr);
	}

	/// <summary>
	/// Same three-step confirmation as onBindAccountOverwrite, but for an account with no server
	/// data; the later messages show the local progress that will be affected.
	/// </summary>
	public void onBindAccountNewData(string account, string accountColumn, string localDataStr)
	{
		Debug.Log("[onBindAccountNewData]");
		GameData localGD = XmlSaver.DeserializeObject(localDataStr, typeof(GameData)) as GameData;
		string text = null;
		if (accountColumn == "account1")
		{
			text = "Game Center";
		}
		else if (accountColumn == "account2")
		{
			text = "Facebook";
		}
		string title = Language.Get("AccountConflictTitle", "Menu");
		string str = Language.Get("AccountConflictButtonCreate", "Menu");
		string buttonStr = Language.Get("AccountConflictButtonStay", "Menu");
		Debug.Log(RuntimeServices.op_Addition("createStr: ", str));
		Debug.Log(RuntimeServices.op_Addition("stayStr: ", buttonStr));
		string message = Language.Get("AccountConflictContent2.1", "Menu");
		message = string.Format(message, text);
		MessageManager.Instance().AddYNMessage(title, message, new ActionCallable(delegate
		{
			string confirmMessage = Language.Get("AccountConflictContent2.2", "Menu");
			confirmMessage = string.Format(confirmMessage, localGD.playerData.level + 1, localGD.playerData.coins, localGD.playerData.fish);
			string finalMessage = Language.Get("AccountConflictContent2.3", "Menu");
			finalMessage = string.Format(finalMessage, localGD.playerData.level + 1, localGD.playerData.coins, localGD.playerData.fish);
			MessageManager.Instance().AddYNMessage(title, confirmMessage, new ActionCallable(delegate
			{
				MessageManager.Instance().AddYNMessage(title, finalMessage, new ActionCallable(delegate
				{
					StartCoroutine(Account.Instance().BindAccount(account, accountColumn));
				}), new ActionCallable(delegate
				{
					onBindAccountNewData(account, accountColumn, localDataStr);
				}));
				MessageManager.Instance().SetYNDisplay(Language.Get("YES", "Menu"), Language.Get("NO", "Menu"));
			}), new ActionCallable(delegate
			{
				onBindAccountNewData(account, accountColumn, localDataStr);
			}));
			MessageManager.Instance().SetYNDisplay(str, buttonStr);
		}), new ActionCallable(delegate
		{
			Debug.Log("stay current");
		}));
		MessageManager.Instance().SetYNDisplay(str, buttonStr);
	}

	/// <summary>
	/// Startup coroutine: loads the local save and analytics, then, when online, runs the optional
	/// remote sync, the discount check and the account bind check in order.
	/// </summary>
	public IEnumerator LoadData()
	{
		LoadGameData();
		DataAnalytics.Instance().LoadEvents();
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			string dataPath;
			string dataStr;
			if (REMOTE_SAVE_DATA_ENABLE)
			{
				// Waits for gameLoaded before hooking the Account callbacks and sending the local
				// save XML to the server, so a conflict is never raised against an unloaded
				// profile.
				while (!gameLoaded)
				{
					yield return null;
				}
				Account account = Account.Instance();
				account.onConflict = onSaveDateConflict;
				account.onConflictResolved = onSaveDateConflictResolved;
				account.onBlockUI = onSaveDataBlockUI;
				account.onDeBlockUI = onSaveDataDeBlockUI;
				dataPath = GetDataPath() + "/" + dataFileName;
				dataStr = XmlSaver.LoadXML(dataPath);
				StartCoroutine(account.InitPlayerAndDevice(dataStr));
				// Blocks this coroutine until Account reports the sync finished; the discount
				// check below waits on the same flag.
				while (!account.isSyncDone)
				{
					yield return null;
				}
				synDone = true;
			}
			if (REMOTE_DISCOUNT_ENABLE)
			{
				while (!Account.Instance().isSyncDone)
				{
					yield return null;
				}
				StartCoroutine_Auto(checkDiscount(discountCheckDoneCalback));
			}
			RegisterInstallation();
			// Only on iPhone with account2 bound: waits until the bind and the login setup both
			// report done, then checks the binding with the login id.
			if (Application.platform == RuntimePlatform.IPhonePlayer && Account.Instance().IsAccountBound("account2"))
			{
				while (!Account.Instance().IsBindAccountDone())
				{
					yield return null;
				}
				while (!Account.Instance().IsFBInitLogin())
				{
					yield return null;
				}
				CheckBindAccount(Account.Instance().GetFBId(), "account2");
			}
			// When online, synDone is set only inside the remote-save branch, because this yield
			// break skips the assignment below.
			yield break;
		}
		synDone = true;
	}

	/// <summary>
	/// Reads the current main save file and passes it with the account to Account's bind check
	/// coroutine.
	/// </summary>
	public void CheckBindAccount(string account, string accountColumn)
	{
		string path = GetDataPath() + "/" + dataFileName;
		Debug.Log("CheckBindAccount Loading file");
		string localsavedatastr = XmlSaver.LoadXML(path);
		Debug.Log(RuntimeServices.op_Addition("CheckBindAccount localsavedatastr ", localsavedatastr));
		StartCoroutine(Account.Instance().CheckBindAccount(account, accountColumn, localsavedatastr));
	}

	/// <summary>
	/// Each tutorial index reads key "Tutorials" plus its index, such as "Tutorials0", defaulting
	/// to 1.
	/// </summary>
	public void LoadTutorialFromPrefs()
	{
		string text = "Tutorials";
		int i = default(int);
		i = 0;
		while (i < data.tutorials.Length)
		{
			data.tutorials[i] = PlayerPrefs.GetInt(RuntimeServices.op_Addition(text, i), 1);
			i++;
		}
	}

	public void DeleteAllLevelData()
	{
		int i = default(int);
		i = 0;
		while (i < em.levels.Length)
		{
			DeleteLevelData(i);
			i++;
		}
	}

	/// <summary>
	/// Deletes the per-stage file named by prefix plus index; a missing file is skipped.
	/// </summary>
	public void DeleteLevelData(int _stage)
	{
		string text = GetDataPath() + "/" + levelFileName + _stage;
		if (XmlSaver.hasFile(text))
		{
			File.Delete(text);
		}
	}

	/// <summary>
	/// Replaces the in-memory level only when the saved file has a strictly higher version; with
	/// equal versions the built-in level is kept.
	/// </summary>
	public void LoadLevelData(int _stage)
	{
		string text = GetDataPath() + "/" + levelFileName + _stage;
		if (!XmlSaver.hasFile(text))
		{
			return;
		}
		string xml = XmlSaver.LoadXML(text);
		Level level = XmlSaver.DeserializeObject(xml, typeof(Level)) as Level;
		if (level.version > em.levels[_stage].version)
		{
			em.levels[_stage] = level;
		}
	}

	public void SaveLevelData(int _stage)
	{
		string path = GetDataPath() + "/" + levelFileName + _stage;
		Level obj = em.levels[_stage];
		string text = XmlSaver.SerializeObject(obj, typeof(Level));
		XmlSaver.CreateXML(path, text);
	}

	public void SaveAllLevelData()
	{
		int i = default(int);
		i = 0;
		while (i < em.levels.Length)
		{
			SaveLevelData(i);
			i++;
		}
	}

	public void LoadAllLevelData()
	{
		int i = default(int);
		i = 0;
		while (i < em.levels.Length)
		{
			LoadLevelData(i);
			i++;
		}
	}

	/// <summary>
	/// Applies a newer ship config from disk if there is one, then pushes each config entry onto
	/// the Database ship with the same id; entries with no matching ship are skipped. The Database
	/// is found in the scene, not through the data field.
	/// </summary>
	public void LoadShipConfigData()
	{
		Database db = FindObjectOfType(typeof(Database)) as Database;
		string text = GetDataPath() + "/" + shipFileName;
		if (XmlSaver.hasFile(text))
		{
			string xml = XmlSaver.LoadXML(text);
			ShipConfig shipConfig = XmlSaver.DeserializeObject(xml, typeof(ShipConfig)) as ShipConfig;
			// Version rule shared by every config loader: file version 3 against built-in 2
			// replaces the config, while 2 against 2 keeps the built-in.
			if (shipConfig.version > ch.shipConfig.version)
			{
				ch.shipConfig = shipConfig;
			}
		}
		int i = default(int);
		i = 0;
		while (i < ch.shipConfig.configData.Length)
		{
			ShipData shipByID = db.GetShipByID(ch.shipConfig.configData[i].id);
			if (!RuntimeServices.EqualityOperator(shipByID, null))
			{
				shipByID.LoadConfig(ch.shipConfig.configData[i]);
			}
			i++;
		}
	}

	public void SaveShipConfigData()
	{
		string path = GetDataPath() + "/" + shipFileName;
		string text = XmlSaver.SerializeObject(ch.shipConfig, typeof(ShipConfig));
		XmlSaver.CreateXML(path, text);
	}

	public void LoadCatConfigData()
	{
		string text = GetDataPath() + "/" + catFileName;
		if (XmlSaver.hasFile(text))
		{
			string xml = XmlSaver.LoadXML(text);
			CatConfig catConfig = XmlSaver.DeserializeObject(xml, typeof(CatConfig)) as CatConfig;
			if (catConfig.version > ch.catConfig.version)
			{
				ch.catConfig = catConfig;
			}
		}
		int i = default(int);
		i = 0;
		// Each cat config entry targets the weapon whose index equals the entry's type value cast
		// to int, so the weapon array order must follow that enum.
		while (i < ch.catConfig.configData.Length)
		{
			wm.weapons[(int)ch.catConfig.configData[i].type].LoadConfig(ch.catConfig.configData[i]);
			i++;
		}
	}

	public void SaveCatConfigData()
	{
		string path = GetDataPath() + "/" + catFileName;
		string text = XmlSaver.SerializeObject(ch.catConfig, typeof(CatConfig));
		XmlSaver.CreateXML(path, text);
		Debug.Log("Cat config Saved");
	}

	public void SaveMissionData()
	{
		string path = GetDataPath() + "/" + missionFileName;
		string text = XmlSaver.SerializeObject(ch.missionConfig, typeof(MissionConfig));
		XmlSaver.CreateXML(path, text);
		Debug.Log("Mission config Saved");
	}

	public void LoadMissionData()
	{
		string text = GetDataPath() + "/" + missionFileName;
		if (XmlSaver.hasFile(text))
		{
			string xml = XmlSaver.LoadXML(text);
			MissionConfig missionConfig = XmlSaver.DeserializeObject(xml, typeof(MissionConfig)) as MissionConfig;
			if (missionConfig.version > ch.missionConfig.version)
			{
				ch.missionConfig = missionConfig;
				Debug.Log("Mission config Loaded");
			}
		}
		// The mission list is assigned whether or not a file was loaded, so the mission manager
		// always gets the config currently in ConfigHelper.
		mm.missionList = ch.missionConfig.configData;
	}

	public void SaveDailyMissionData()
	{
		string path = GetDataPath() + "/" + dailyMissionFileName;
		string text = XmlSaver.SerializeObject(ch.dailyMissionConfig, typeof(DailyMissionConfig));
		XmlSaver.CreateXML(path, text);
		Debug.Log("Daily Mission config Saved");
	}

	/// <summary>
	/// Unlike the other loaders, this only updates ConfigHelper and pushes nothing to a manager.
	/// </summary>
	public void LoadDailyMissionData()
	{
		string text = GetDataPath() + "/" + dailyMissionFileName;
		if (XmlSaver.hasFile(text))
		{
			string xml = XmlSaver.LoadXML(text);
			DailyMissionConfig dailyMissionConfig = XmlSaver.DeserializeObject(xml, typeof(DailyMissionConfig)) as DailyMissionConfig;
			if (dailyMissionConfig.version > ch.dailyMissionConfig.version)
			{
				ch.dailyMissionConfig = dailyMissionConfig;
				Debug.Log("Mission config Loaded");
			}
		}
	}

	public void SaveShopConfigData()
	{
		string path = GetDataPath() + "/" + shopFileName;
		string text = XmlSaver.SerializeObject(ch.shopConfig, typeof(ShopConfig));
		XmlSaver.CreateXML(path, text);
		Debug.Log("Shop config Saved");
	}

	/// <summary>
	/// After any config swap, every shop item reloads its own config from its panel; this happens
	/// even when no file exists.
	/// </summary>
	public void LoadShopConfigData()
	{
		ShopPanel shopPanel = ui.shopPanel;
		string text = GetDataPath() + "/" + shopFileName;
		if (XmlSaver.hasFile(text))
		{
			string xml = XmlSaver.LoadXML(text);
			ShopConfig shopConfig = XmlSaver.DeserializeObject(xml, typeof(ShopConfig)) as ShopConfig;
			if (shopConfig.version > ch.shopConfig.version)
			{
				ch.shopConfig = shopConfig;
				Debug.Log("Shop config Loaded");
			}
		}
		int i = default(int);
		i = 0;
		while (i < shopPanel.shopItems.Length)
		{
			shopPanel.shopItems[i].LoadConfig();
			i++;
		}
	}

	public void SaveEnemyConfigData()
	{
		string path = GetDataPath() + "/" + enemyFileName;
		string text = XmlSaver.SerializeObject(ch.enemyConfig, typeof(EnemyConfig));
		XmlSaver.CreateXML(path, text);
	}

	/// <summary>
	/// Returns early when there is no file; no manager is updated either way.
	/// </summary>
	public void LoadEnemyConfigData()
	{
		string text = GetDataPath() + "/" + enemyFileName;
		if (!XmlSaver.hasFile(text))
		{
			return;
		}
		string xml = XmlSaver.LoadXML(text);
		EnemyConfig enemyConfig = XmlSaver.DeserializeObject(xml, typeof(EnemyConfig)) as EnemyConfig;
		if (enemyConfig.version > ch.enemyConfig.version)
		{
			ch.enemyConfig = enemyConfig;
			Debug.Log("Enemy Config Loaded");
		}
	}

	public void SaveRewardConfigData()
	{
		string path = GetDataPath() + "/" + rewardFileName;
		string text = XmlSaver.SerializeObject(ch.rewardConfig, typeof(RewardConfig));
		XmlSaver.CreateXML(path, text);
	}

	public void LoadRewardConfigData()
	{
		string text = GetDataPath() + "/" + rewardFileName;
		if (XmlSaver.hasFile(text))
		{
			string xml = XmlSaver.LoadXML(text);
			RewardConfig rewardConfig = XmlSaver.DeserializeObject(xml, typeof(RewardConfig)) as RewardConfig;
			if (rewardConfig.version > ch.rewardConfig.version)
			{
				ch.rewardConfig = rewardConfig;
				Debug.Log("Reward Config Loaded");
			}
		}
		// Reward entries are handed to the drm field, not to dm, which is the reward manager
		// SaveGameData reads.
		drm.rewards = ch.rewardConfig.configData;
	}

	/// <summary>
	/// Writes one PlayerPrefs int per enemy type, keyed by the type's text plus "_status".
	/// </summary>
	public void SaveEnemyStatus()
	{
		using (IEnumerator<KeyValuePair<EnemyType, EnemyStatus>> enumerator = em.enemyStatusDict.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<EnemyType, EnemyStatus> current = enumerator.Current;
				EnemyStatus value = current.Value;
				PlayerPrefs.SetInt(current.Key + "_status", value.status);
			}
		}
	}

	/// <summary>
	/// Rebuilds the status dictionary from scratch, skipping null enemy slots and defaulting each
	/// status to 0; two prefabs of the same type would make Add throw.
	/// </summary>
	public void LoadEnemyStatus()
	{
		em.enemyStatusDict = new Dictionary<EnemyType, EnemyStatus>();
		int i = default(int);
		i = 0;
		while (i < em.enemies.Length)
		{
			if (em.enemies[i] != null)
			{
				EnemyStatus enemyStatus = new EnemyStatus();
				Enemy enemy = em.enemies[i].GetComponent(typeof(Enemy)) as Enemy;
				enemyStatus.status = PlayerPrefs.GetInt(enemy.type + "_status", 0);
				em.enemyStatusDict.Add(enemy.type, enemyStatus);
			}
			i++;
		}
	}

	/// <summary>
	/// Restores a discount stored in the save, notifies the callback, and clears it once the
	/// current local time reaches the first record's end time, saving so the clearing persists.
	/// </summary>
	public void CheckSavedDiscount()
	{
		string discountInfo = gameData.discountInfo;
		if (discountInfo != null)
		{
			object decoded = UniParseJSON.JSONHelper.JsonDecode(discountInfo);
			ArrayList arrayList = (!(decoded is ArrayList)) ? ((ArrayList)RuntimeServices.Coerce(decoded, typeof(ArrayList))) : ((ArrayList)decoded);
			discountArrayList = arrayList;
			if (!RuntimeServices.EqualityOperator(discountCheckDoneCalback, null))
			{
				discountCheckDoneCalback.Call(new object[0]);
			}
		}
		// Also covers a list already set earlier in the session, even when no discount is stored
		// in the save.
		if (getDiscountCount() <= 0)
		{
			return;
		}
		DateTime dateTime = (DateTime)getDiscountEndTimeByIndex(0);
		DateTime dateTime2 = DateTime.Now;
		if (dateTime2 >= dateTime)
		{
			discountArrayList = null;
			gameData.discountInfo = null;
			Database.Instance().Save();
		}
	}

	/// <summary>
	/// When no discount is active, this builds a single discount record from a template that runs
	/// from now until two hours later, stores it in the save, decodes it into the list and notifies
	/// the callback.
	/// </summary>
	public void GenerateSpecialDiscount()
	{
		if (getDiscountCount() <= 0)
		{
			DateTime now = DateTime.Now;
			DateTime dateTime = now.AddHours(2.0);
			string text = "[{{\"record\":{{\"player\":{{\"__type\":\"Pointer\",\"className\":\"PlayerData\",\"objectId\":\"KCHd89u09Y\"}},\"discount\":{{\"__type\":\"Pointer\",\"className\":\"Discount\",\"objectId\":\"T2miLnzdCb\"}},\"startTime\":{{\"__type\":\"Date\",\"iso\":\"{0}\"}},\"expired\":false,\"endTime\":{{\"__type\":\"Date\",\"iso\":\"{1}\"}},\"objectId\":\"Z82aEK4QkF\",\"createdAt\":\"2014-03-06T06:10:47.921Z\",\"updatedAt\":\"2014-03-06T06:10:47.921Z\"}},\"discount\":{{\"amount\":1,\"discount\":0.5,\"discountType\":\"campaign\",\"during\":7200,\"expired\":false,\"oldPrice\":40,\"newPrice\":18,\"productCategory\":\"specialPackage\",\"startTime\":{{\"__type\":\"Date\",\"iso\":\"2014-03-06T06:10:00.000Z\"}},\"targets\":[],\"objectId\":\"T2miLnzdCb\",\"createdAt\":\"2014-03-05T11:48:28.700Z\",\"updatedAt\":\"2014-03-06T06:10:17.184Z\"}}}}]";
			// Doubled braces in the template are escaped literals for string.Format; only {0} and
			// {1} receive the start and end times.
			text = string.Format(text, now, dateTime);
			gameData.discountInfo = text;
			if (text != null)
			{
				object decoded = UniParseJSON.JSONHelper.JsonDecode(text);
				ArrayList arrayList = (!(decoded is ArrayList)) ? ((ArrayList)RuntimeServices.Coerce(decoded, typeof(ArrayList))) : ((ArrayList)decoded);
				discountArrayList = arrayList;
			}
			Database.Instance().Save();
			if (!RuntimeServices.EqualityOperator(discountCheckDoneCalback, null))
			{
				discountCheckDoneCalback.Call(new object[0]);
			}
		}
	}

	public void Main()
	{
	}

	/// <summary>
	/// Called by Account with the chosen save XML; it writes that XML to disk before LoadGameData
	/// reloads it into the live managers, then tells the player and logs a merge event.
	/// </summary>
	internal void onSaveDateConflictResolved(string dataStr)
	{
		GameData gd = XmlSaver.DeserializeObject(dataStr, typeof(GameData)) as GameData;
		gameData = gd;
		SaveDataDirectly();
		LoadGameData();
		MessageManager.Instance().AddMessage(Language.Get("SaveConflictResultTitle", "Menu"), Language.Get("SaveConflictMsgResult", "Menu"));
		DataAnalytics.Instance().AddEvent(new Hash
		{
			{
				"Event",
				"MergeData"
			}
		});
		DataAnalytics.Instance().LogStatus();
	}

	/// <summary>
	/// Account's block and unblock hooks show or hide the waiting panel while the sync runs.
	/// </summary>
	internal void onSaveDataBlockUI()
	{
		MenuSystem.Instance().waitingPanel.ShowMenu();
	}

	internal void onSaveDataDeBlockUI()
	{
		((BasePanel)MenuSystem.Instance().waitingPanel).HideMenu();
	}
}
