/*
 * Keeps the game's remote-tunable configuration in sync with a ParseClass backend and drives a few
 * menu widgets from the results. Awake loads the locally saved configs, and Start optionally calls
 * SynServer, which runs DownloadAllGameVars and RequestDailyLevel as parallel coroutines.
 * DownloadAllGameVars reads key/value rows and, wherever a server version number beats the local
 * config's version, starts DownloadConfig or DownloadLevel, which fetch an encrypted payload, hand
 * it to a Get*Config method or EnemyManager, and save it. The shared requestingLevel flag keeps
 * one daily-level request in flight at a time. The Parse*Config methods fill already loaded
 * configs from CSV text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UniParseJSON;
using System;

[System.Serializable]
public class ConfigHelper : UnityEngine.MonoBehaviour {

    /// <summary>
    /// Packed version number: the tens give the minor part and the units the patch, as
    /// GetBundleVersion shows. It is compared against serverGameVersion to decide whether to prompt
    /// for an update.
    /// </summary>
    public float curGameVersion;
    /// <summary>
    /// Last server version seen; Start reads it from the "ServerVersion" PlayerPref cached by an
    /// earlier sync, so the update prompt can appear before the current sync finishes.
    /// </summary>
    public float serverGameVersion;
    /// <summary>
    /// Set at the end of Start, once a sync has only been started, so it does not mean the
    /// downloads have finished.
    /// </summary>
    public bool loaded;
    /// <summary>
    /// When true, Start starts the server sync through SynServer.
    /// </summary>
    public bool synServer;
    /// <summary>
    /// Optional indicator shown only while DownloadAllGameVars waits for its list request.
    /// </summary>
    public GameObject synIcon;
    public exSpriteFont tDailyStar;
    /// <summary>
    /// The two mission-count labels are always updated together; their parent objects are what get
    /// shown or hidden.
    /// </summary>
    public exSpriteFont tMissionCount;
    public exSpriteFont tMissionCount2;

    [NonSerialized]
    private static ConfigHelper instance;
    public ShipConfig shipConfig;
    public MissionConfig missionConfig;
    public DailyMissionConfig dailyMissionConfig;
    public CatConfig catConfig;
    public ShopConfig shopConfig;
    public EnemyConfig enemyConfig;
    public RewardConfig rewardConfig;
    public UnityScript.Lang.Array logList;
    /// <summary>
    /// Busy flag for RequestDailyLevel; DoRequestDailyLevel polls it to know when the request has
    /// ended.
    /// </summary>
    public bool requestingLevel;

    /// <summary>
    /// Lazily finds the scene's ConfigHelper on first call and caches it. It returns null if none
    /// exists, and keeps retrying the search on each call until one does.
    /// </summary>
    public static ConfigHelper Instance() {
        if (instance == null) {
            instance = FindObjectOfType(typeof(ConfigHelper)) as ConfigHelper;
        }
        return instance;
    }

    /// <summary>
    /// Awake runs before Start, so every saved config is loaded before Start can begin a sync that
    /// compares versions against it.
    /// </summary>
    public virtual void Awake() {
        ProfileManager.Instance().LoadShipConfigData();
        ProfileManager.Instance().LoadMissionData();
        ProfileManager.Instance().LoadDailyMissionData();
        ProfileManager.Instance().LoadCatConfigData();
        ProfileManager.Instance().LoadAllLevelData();
        ProfileManager.Instance().LoadEnemyConfigData();
        ProfileManager.Instance().LoadRewardConfigData();
        ProfileManager.Instance().LoadShopConfigData();
    }

    public virtual void QuitApp() {
        Application.Quit();
    }

    /// <summary>
    /// Opens the URL stored under "app_url" (written by SetURL), then queues the same prompt again
    /// with itself as the OK callback, so the update message keeps coming back after each press.
    /// </summary>
    public virtual void OpenDownloadURL() {
        Application.OpenURL(PlayerPrefs.GetString("app_url"));
        MessageManager.Instance().AddOKMessage(Language.Get("Message", "Menu"), Language.Get("GameUpdateTip", "Tip"), OpenDownloadURL);
    }

    public virtual String GetBundleVersion() {
        // Produces "3.minor.patch". For example, curGameVersion 25 gives Floor(2.5) = 2 and 25 -
        // 20 = 5, so "3.2.5". A fractional value carries its fraction into the last part.
        return string.Format("{0}.{1}.{2}", 3, Mathf.Floor(curGameVersion / 10), curGameVersion - Mathf.Floor(curGameVersion / 10) * 10);
    }

    public virtual void LogWithFrame(String _logStr) {
        Debug.Log(string.Format("{0} frame count {1} time {2}", _logStr, Time.frameCount, Time.realtimeSinceStartup));
    }

    public virtual void Start() {
        // Both update checks compare against the cached server version here. DownloadAllGameVars
        // repeats the check with the fresh value after it downloads.
        Resources.UnloadUnusedAssets();
        Stats.Analytics.SetUserLevel(
                Database.Instance().GetPlayerLevel().ToString()
        );
        serverGameVersion = PlayerPrefs.GetFloat("ServerVersion");
        if (serverGameVersion > curGameVersion) {
            MessageManager.Instance().AddOKMessage(Language.Get("Message", "Menu"), Language.Get("GameUpdateTip", "Tip"), OpenDownloadURL);
        }

        if (synServer) {
            SynServer();
        }
        loaded = true;
        AudioManager.Instance().audio.enabled = true;
        AudioManager.Instance().bgm.enabled = true;
    }

    /// <summary>
    /// Free reward buttons are shown only when the device reports some network reachability.
    /// </summary>
    public virtual void CheckOnline() {
        var ui = MenuSystem.Instance();
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            ShopManager.Instance().staminaFreeBtn.gameObject.SetActive(true);
            ShopManager.Instance().fishFreeBtn.gameObject.SetActive(true);
            ShopManager.Instance().coinsFreeBtn.gameObject.SetActive(true);
        } else {
            ShopManager.Instance().staminaFreeBtn.gameObject.SetActive(false);
            ShopManager.Instance().fishFreeBtn.gameObject.SetActive(false);
            ShopManager.Instance().coinsFreeBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Creates one ErrorReport row holding the device identifier and message; the only callback
    /// handling is a log line once the row is created.
    /// </summary>
    public virtual void ReportError(String _msg) {
        var pc = new ParseClass("/classes/ErrorReport");
        var pi = pc.New();
        pi.Set("Device", SystemInfo.deviceUniqueIdentifier);
        pi.Set("Message", _msg);
        pi.Create(delegate{ Debug.Log("error reported");});
    }

    /// <summary>
    /// Callback in error-or-result form: a non-null error is logged as an error, which HandleLog
    /// then also shows as a popup.
    /// </summary>
    public virtual void completionHandler(String error,  object result) {
        if (error != null) {
            Debug.LogError(error);
        } else {
            Prime31.Utils.logObject(result);
        }
    }

    // hook debug info
    public virtual void OnEnable() {
        // While enabled, every Unity log message goes through HandleLog; OnDisable clears the
        // callback by passing null.
        Application.RegisterLogCallback(HandleLog);
    }

    public virtual void OnDisable() {
        Application.RegisterLogCallback(null);
    }

    /// <summary>
    /// Only Error and Exception entries are forwarded and shown as an "Ooops" message with the
    /// stack trace. The LogWarning calls in this class's catch blocks therefore never raise a
    /// popup.
    /// </summary>
    public virtual void HandleLog(String logString, String stackTrace, LogType type) {
        if (type == LogType.Error || type == LogType.Exception) {
            DebugMgr.Log(logString + "\n" + stackTrace);
            MessageManager.Instance().AddMessage("Ooops", logString + "\n" + stackTrace);
        }
    }

    /// <summary>
    /// Both coroutines run in parallel, so the game-var sync and the daily-level request finish in
    /// either order.
    /// </summary>
    public virtual void SynServer () {
        StartCoroutine(DownloadAllGameVars());
        StartCoroutine(RequestDailyLevel());
    }

    /// <summary>
    /// Reuses a daily level that is already loaded and only goes to the server when the level panel
    /// has none.
    /// </summary>
    public virtual void CallRequestDialyLevel() {
        var ui = MenuSystem.Instance();
        if (ui.levelPanel.GetCurLevel() != null) {
            ui.levelPanel.ShowMenu();
        } else {
            StartCoroutine(DoRequestDailyLevel());
        }
    }

    /// <summary>
    /// StartCoroutine runs RequestDailyLevel up to its first yield right away, so requestingLevel
    /// is already true when the loop below first checks it. If a request was already running, the
    /// new one stops at its guard and this loop waits on the existing one instead.
    /// </summary>
    public virtual IEnumerator DoRequestDailyLevel() {
        var ui = MenuSystem.Instance();
        ui.waitingPanel.ShowMenu();
        ui.waitingPanel.ShowCloseBtn();
        StartCoroutine(RequestDailyLevel());
        while (requestingLevel) {
            yield return null;
        }
        ui.waitingPanel.HideMenu();
        ui.levelPanel.ShowMenu();      
    }

    public virtual IEnumerator RequestDailyLevel() {
        // The badges are hidden before the busy check, so even a call rejected as a duplicate
        // hides them until UpdateMissionCountText runs again.
        tMissionCount.transform.parent.gameObject.SetActive(false);
        tMissionCount2.transform.parent.gameObject.SetActive(false);
        if (requestingLevel) {
            yield break;
        }
        requestingLevel = true;
        var ui = MenuSystem.Instance();
        var data = Database.Instance();
        Debug.Log("requesting daily level");
        var pc = new ParseClass("/functions/GetDailyLevel");
        ParseInstance pi = null;
        Hashtable param = new Hashtable();
        pi = pc.RunCloudCode(param);
        // The cloud call is polled once per frame. On error the flag is cleared and nothing else
        // changes, so the previous level, if any, stays on the panel.
        while (!pi.isDone) {
            yield return null;
        }

        if (pi.error != null) {
            requestingLevel = false;
            yield break;
        }
        try {
            // Expects result to hold Day (a number), Reward (an optional JSON string) and
            // LevelData (encrypted XML for a Level). Any missing or malformed part throws into the
            // catch, which clears the busy flag.
            Hashtable resultHash = pi.json["result"] as Hashtable;
            var day = Convert.ToInt32(resultHash["Day"]);
            var reward = resultHash["Reward"] as string;
            var dataString = XmlSaver.Decrypt( resultHash["LevelData"] as string);
            var curLevel = XmlSaver.DeserializeObject(dataString, typeof(Level)) as Level;

            Debug.Log("Day: " + day);
            ui.levelPanel.SetLevel(curLevel, day, reward);
            ui.levelPanel.RefreshMissions();
            UpdateMissionCountText();
            // The flag is cleared once the level is applied. A failure in the reward display below
            // still lands in the catch, which clears it again.
            requestingLevel = false;

            var wm = WeaponManager.Instance();
            if (!string.IsNullOrEmpty(reward)) {
                var rewardHash = UniParseJSON.JSONHelper.JsonDecode(reward) as Hashtable;
                if (rewardHash.ContainsKey("cat")) {
                    // The reward's "cat" value must be a WeaponType name; its integer value
                    // indexes wm.weapons to find the localized name key.
                    var w = (WeaponType)Enum.Parse(typeof(WeaponType), rewardHash["cat"] as string);
                    tDailyStar.text = string.Format("{0}: {1}", Language.Get("DAILY STAR", "Menu"), Language.Get(wm.weapons[(int)w].name + "_Name", "Cats"));
                    // The label is placed at local x -700 and then bounces to x -80 over three
                    // seconds, so it slides in each time a level with a cat reward arrives.
                    var x = -700;
                    var pos = tDailyStar.transform.localPosition;
                    pos.x = x;
                    tDailyStar.transform.localPosition = pos;

                    iTween.MoveTo(tDailyStar.gameObject, iTween.Hash("islocal", true, "x", -80, "easeType", iTween.EaseType.easeOutBounce, "time", 3));
                }
                
            }

        } catch (Exception e) {
            requestingLevel = false;
            Debug.LogWarning(e.ToString());
        }
        
    }

    /// <summary>
    /// Counts the current level's missions that are not yet clear. For example, three missions with
    /// one clear gives 2, so both badges are shown with "2". A count of 0 hides them, but the text
    /// is still set to "0".
    /// </summary>
    public virtual void UpdateMissionCountText() {
        var ui = MenuSystem.Instance();
        if (ui.levelPanel.GetCurLevel() == null) {
            tMissionCount.transform.parent.gameObject.SetActive(false);
            tMissionCount2.transform.parent.gameObject.SetActive(false);
        } else {
            var i = 0;
            var count = 0;
            for (i = 0; i < ui.levelPanel.GetCurLevel().missionList.Length; i++) {
                if (!ui.levelPanel.GetCurLevel().missionList[i].IsClear()) {
                    count++;
                }
            }
            if (count == 0) {
                tMissionCount.transform.parent.gameObject.SetActive(false);
                tMissionCount2.transform.parent.gameObject.SetActive(false);
            } else {
                tMissionCount.transform.parent.gameObject.SetActive(true);
                tMissionCount2.transform.parent.gameObject.SetActive(true);

            }
            tMissionCount.text = count.ToString();
            tMissionCount2.text = count.ToString();
        }
    }

    /// <summary>
    /// Only the "GOOGLEPLAYURL" key is stored, as the "app_url" pref that OpenDownloadURL opens. A
    /// true result stops the key-matching chain in DownloadAllGameVars.
    /// </summary>
    public virtual Boolean SetURL(String _key, String _val) {
        if (_key == "GOOGLEPLAYURL") {
            PlayerPrefs.SetString("app_url", _val);
            return true;
        } 
        return false;
    }

	/// <summary>
	/// The JSON maps "Level" plus an index to a version number. For example, {"Level2": 1.5} with
	/// em.levels[2].version 1.0 starts DownloadLevel(2). Keys for indexes past em.levels are
	/// ignored. The try covers the whole loop, so an unconvertible value stops the checks for any
	/// later levels.
	/// </summary>
	public virtual void CheckLevelConfig(String _jsonData) {
		try {
			var data = UniParseJSON.JSONHelper.JsonDecode(_jsonData) as Hashtable;
			EnemyManager em = EnemyManager.Instance();
			var i = 0;
			for (i = 0; i < em.levels.Length; i++) {
				var key = "Level" + i;
				if (data.Contains(key)) {
					float v = Convert.ToSingle(data[key]);
					if (v > em.levels[i].version) {
						StartCoroutine(DownloadLevel(i));
					}
				}
			}
		} catch (Exception e) {
			Debug.LogWarning(e.ToString());
		}

	}

    public virtual IEnumerator DownloadAllGameVars () {
        var pc = new ParseClass("/classes/GameVars");
        ParseInstanceCollection pic = null;

        // The error callback ends the polling loop by marking the collection done with an error.
        // It uses the captured pic variable, which is only assigned by the List call below.
        pc.SetErrorCallback((System.Exception e) => { pic.isDone = true; pic.error = e.ToString(); });
        if (synIcon != null)       {
            synIcon.gameObject.SetActive(true);
        }
        pic = pc.List();
        while (!pic.isDone) {
            yield return null;
        }
        if (synIcon != null)       {
            synIcon.gameObject.SetActive(false);
        }

        var ui = MenuSystem.Instance();
        var i = 0;
        // One try covers the whole loop, so an exception on any row skips every row after it.
        try {
            if (pic.error == null) {
                for (i = 0; i < pic.items.Length; i++) {
                    var pi = pic.items[i];
                    var key = pi.Get<string>("Key");
                    var val = pi.Get<string>("Value");
                    // float.TryParse leaves v2 at 0 when the text is not a number, so a bad
                    // version string never beats a local version of 0 or more.
                    float v = 0f; float v2 = 0f;
                    if (key == "GameVersion") {
                        float.TryParse(val, out v2);
                        // The server version is cached in PlayerPrefs so the next Start can prompt
                        // for an update before any sync runs.
                        PlayerPrefs.SetFloat("ServerVersion", v2);
                        serverGameVersion = v2;
                        if (serverGameVersion > curGameVersion) {
                            MessageManager.Instance().AddOKMessage(Language.Get("Message", "Menu"), Language.Get("GameUpdateTip", "Tip"), OpenDownloadURL);
                        }
                    } else if (SetURL(key, val)) {
                    } else if (key == "ShopVersion2") {
                        float.TryParse(val, out v2);
                        v = shopConfig.version;
                        if (v2 > v) {
                            StartCoroutine(DownloadConfig(key, v2));
                        }
                    } else if (key == "CatVersion") {
                        float.TryParse(val, out v2);
                        v = catConfig.version;
                        if (v2 > v) {
                            StartCoroutine(DownloadConfig(key, v2));
                        }
                    } else if (key == "MissionVersion") {
                        float.TryParse(val, out v2);
                        v = missionConfig.version;
                        if (v2 > v) {
                            Debug.Log(string.Format("Detect {0} new version {1}", key, v2));
                            StartCoroutine(DownloadConfig(key, v2));
                        }
                    } else if (key == "LevelConfigVersion") {
						CheckLevelConfig(val);
                    } else if (key == "ShipVersion") {
                        float.TryParse(val, out v2);
                        v = shipConfig.version;
                        if (v2 > v) {
                            StartCoroutine(DownloadConfig(key, v2));
                        }
                    } else if (key == "EnemyVersion") {
                        float.TryParse(val, out v2);
                        v = enemyConfig.version;
                        if (v2 > v) {
                            StartCoroutine(DownloadConfig(key, v2));
                        }
                    } else if (key == "RewardVersion") {
                        float.TryParse(val, out v2);
                        v = rewardConfig.version;
                        if (v2 > v) {
                            StartCoroutine(DownloadConfig(key, v2));
                        }
                    } else if (key == "Free") {
                        // Only a value of exactly 1 turns the free buttons on; anything else,
                        // including an unparsable value, turns them off.
                        float.TryParse(val, out v2);
                        if (v2 == 1)       {
                            ShopManager.Instance().staminaFreeBtn.gameObject.SetActive(true);
                            ShopManager.Instance().fishFreeBtn.gameObject.SetActive(true);
                            ShopManager.Instance().coinsFreeBtn.gameObject.SetActive(true);
                        } else {
                            ShopManager.Instance().staminaFreeBtn.gameObject.SetActive(false);
                            ShopManager.Instance().fishFreeBtn.gameObject.SetActive(false);
                            ShopManager.Instance().coinsFreeBtn.gameObject.SetActive(false);
                        }
                    } else if (key == "Redeem") {
                        float.TryParse(val, out v2);
                        if (v2 == 1)       {
                            ui.shopPanel.redeemBtn.gameObject.SetActive(true);
                        } else {
                            ui.shopPanel.redeemBtn.gameObject.SetActive(false);
                        }
                    } else if (key == "BugReport") {

                    } else if (key == "AdShowRate") {
                        // Show rates are written by fixed position: "AdGameOver2" goes to location
                        // 0 and "AdBaseMenu2" to location 1, so the order of Stats.Analytics'
                        // location list matters.
                        var data = UniParseJSON.JSONHelper.JsonDecode(val) as Hashtable;
                         if (data.Contains("AdBaseMenu2"))  Stats.Analytics.Instance().locationsToCache[1].showRate = Convert.ToInt32(data["AdBaseMenu2"]);
                        if (data.Contains("AdGameOver2"))  Stats.Analytics.Instance().locationsToCache[0].showRate = Convert.ToInt32(data["AdGameOver2"]);
                    
                    } else if (key == "RemoteFunctions") {
                        float.TryParse(val, out v2);
                        if (v2 == 1)       {
                            StartCoroutine(CallRemoteFunctions());
                        }
                    } else if (key == "VerifyEnable") {
                        float.TryParse(val, out v2);
                     } else if (key == "AdParams") {
                            var data = UniParseJSON.JSONHelper.JsonDecode(val) as Hashtable;
                         // The video parameters are applied only if at least one of their keys is
                         // present. Missing keys fall back to the defaults below; for example,
                         // {"rebornLimit":5} passes 1, 1, 1, 3, -1, 5, -1.
                         if (data.Contains("ADCShowWeight")  || data.Contains("SPShowWeight") || data.Contains("CBVideoShowWeight")
                                || data.Contains("catSlotLimit") || data.Contains("catUpgradeLimit") || data.Contains("rebornLimit")
                                || (data.Contains("shipUpgradeLimit"))) {
                            var ADCShowWeight = 1; var SPShowWeight = 1; var CBVideoShowWeight = 1;
                                var catSlotLimit = 3; var catUpgradeLimit = -1; var rebornLimit = 3;
                                var shipUpgradeLimit = -1;
                                if (data.Contains("ADCShowWeight"))  ADCShowWeight =  Convert.ToInt32(data["ADCShowWeight"]);
                            if (data.Contains("SPShowWeight"))  SPShowWeight =  Convert.ToInt32(data["SPShowWeight"]);
                            if (data.Contains("CBVideoShowWeight"))  CBVideoShowWeight =  Convert.ToInt32(data["CBVideoShowWeight"]);
                                if (data.Contains("catSlotLimit"))  catSlotLimit =  Convert.ToInt32(data["catSlotLimit"]);
                                if (data.Contains("catUpgradeLimit"))  catUpgradeLimit =  Convert.ToInt32(data["catUpgradeLimit"]);
                                if (data.Contains("rebornLimit"))  rebornLimit =  Convert.ToInt32(data["rebornLimit"]);
                                if (data.Contains("shipUpgradeLimit"))  shipUpgradeLimit =  Convert.ToInt32(data["shipUpgradeLimit"]);
                                WatchVideoManager.Instance().setVideoParameters(ADCShowWeight, SPShowWeight, CBVideoShowWeight, catSlotLimit, catUpgradeLimit, rebornLimit, shipUpgradeLimit);
                        }
                            // The second group works the same way: it is applied only if one of
                            // its three weight keys is present, and each missing weight defaults
                            // to 1.
                            if (data.Contains("CBShowWeight") || data.Contains("AdMobShowWeight") || data.Contains("FBInterstitialShowWeight")) {
                            var CBShowWeight = 1; var AdMobShowWeight = 1; var FBInterstitialShowWeight = 1;
                                if (data.Contains("CBShowWeight"))  CBShowWeight = Convert.ToInt32(data["CBShowWeight"]);
                                if (data.Contains("AdMobShowWeight"))  AdMobShowWeight = Convert.ToInt32(data["AdMobShowWeight"]);
                                if (data.Contains("FBInterstitialShowWeight"))  FBInterstitialShowWeight = Convert.ToInt32(data["FBInterstitialShowWeight"]);
                                WatchInterstialManager.Instance().SetInterstitialParameters(CBShowWeight, AdMobShowWeight, FBInterstitialShowWeight);
                        }

                    }



                }
            }
        } catch (Exception e) {
            Debug.LogWarning(e);
        }
        yield break;
    }

    /// <summary>
    /// Each RemoteFunctions row names a scene object, a method and an optional string argument, and
    /// the method is called by name through SendMessage. Objects not found are skipped.
    /// SendMessage's default options log an error when no receiver has the method, and HandleLog
    /// turns that into a popup.
    /// </summary>
    public virtual IEnumerator CallRemoteFunctions() {
        var pc = new ParseClass("/classes/RemoteFunctions");
        ParseInstanceCollection pic = null;
        pic = pc.List();
        while (!pic.isDone) {
            yield return null;
        }
        var ui = MenuSystem.Instance();
        var i = 0;

        try {
            for (i = 0; i < pic.items.Length; i++) {
                var pi = pic.items[i];
                if (pi != null) {
                    var objName = pi.Get<string>("gameObjectName");		 
                    var funcName = pi.Get<string>("functionName");
                    var param = pi.Get<string>("params");
                    Debug.Log("GameObject " + objName);
                    Debug.Log("func " + funcName);
                    Debug.Log("params " + param);
                    GameObject callObj = GameObject.Find(objName);
                    Debug.Log(callObj);
                    if (callObj != null) {
                        if (param != null) {
                            callObj.SendMessage(funcName, param);
                        } else {
                            callObj.SendMessage(funcName);
                        }     
                    }
                }
            }
        } catch (Exception e) {
            Debug.LogWarning(e);
        }
        yield break;
    }

    public virtual void Print(String _msg) {
        Debug.Log(_msg);
    }

    /// <summary>
    /// Starts one DownloadLevel coroutine per level index at once, with no ordering between them.
    /// </summary>
    public virtual void DownloadLevels() {
		EnemyManager em = EnemyManager.Instance();
        var i = 0;
        for (i = 0; i < em.levels.Length; i++) {
            StartCoroutine(DownloadLevel(i));
        }
    }

	/// <summary>
	/// Looks up LevelDataNew rows whose LevelIndex equals the index as text, and passes the first
	/// row's Data string to EnemyManager. No match leaves the level unchanged, and the only sign of
	/// it is the missing "Downloaded" log line.
	/// </summary>
	public virtual IEnumerator DownloadLevel(Int32 _levelIndex) {
		EnemyManager em = EnemyManager.Instance();
		var pc = new ParseClass("/classes/LevelDataNew");
		ParseInstanceCollection pic = pc.ListMatchingRecord("LevelIndex", _levelIndex.ToString());
		ParseInstance pi = null;
		while(!pic.isDone) {
			yield return null;
		}
		try {
			if (pic.items.Length > 0) {
				pi = pic.items[0];
				var rawData = pi.Get<string>("Data");
				em.GetLevelData(_levelIndex, rawData);
				Debug.Log(string.Format("Level {0} Downloaded.", _levelIndex));
			}
		} catch (Exception e) {
			Debug.LogWarning(e);
		}
	}

    public virtual void GetShipConfig(String _rawData) {
        // The target type comes from the current shipConfig instance, so a ship config must
        // already be loaded. Entries whose id matches no ship in the Database are skipped, and the
        // config is saved afterwards.
        var sc = (ShipConfig)XmlSaver.DecryptObject(_rawData, shipConfig.GetType());
        shipConfig = sc;
        var i = 0;
        for (i = 0; i < shipConfig.configData.Length; i++) {
        
            var s = Database.Instance().GetShipByID(shipConfig.configData[i].id);
            if (s != null) {
                s.LoadConfig(shipConfig.configData[i]);
            }
        }
        ProfileManager.Instance().SaveShipConfigData();

    }
    public virtual void GetEnemyConfig(String _rawData) {
        var ec = (EnemyConfig)XmlSaver.DecryptObject(_rawData, typeof(EnemyConfig));
        enemyConfig = ec;
        ProfileManager.Instance().SaveEnemyConfigData();
    }
    public virtual void GetRewardConfig(String _rawData) {
        var rc = (RewardConfig)XmlSaver.DecryptObject(_rawData, typeof(RewardConfig));
        rewardConfig = rc;
        // The downloaded array is assigned straight to the reward manager, so both hold the same
        // array.
        DailyRewardManager.Instance().rewards = rc.configData;
        ProfileManager.Instance().SaveRewardConfigData();
    }

    public virtual void GetMissionConfig(String _data) {
        var mc = (MissionConfig)XmlSaver.DecryptObject(_data, typeof(MissionConfig));
        missionConfig = mc;
        MissionManager.Instance().missionList = missionConfig.configData;
        ProfileManager.Instance().SaveMissionData();
    }

    public virtual void GetDailyMissionConfig(String _data) {
        var mc = (DailyMissionConfig)XmlSaver.DecryptObject(_data, typeof(DailyMissionConfig));
        dailyMissionConfig = mc;
        DailyMissionManager.Instance().missionList = dailyMissionConfig.configData;
        ProfileManager.Instance().SaveDailyMissionData();

    }

    public virtual void GetCatConfig(String _data) {
        var cc = (CatConfig)XmlSaver.DecryptObject(_data, typeof(CatConfig));
        catConfig = cc;
        var wm = WeaponManager.Instance();
        var i = 0;
        for (i = 0; i < catConfig.configData.Length; i++) {
            // Each entry's WeaponType value is used directly as an index into wm.weapons, so that
            // array must follow the enum's order.
            wm.weapons[(int)catConfig.configData[i].type].LoadConfig(catConfig.configData[i]);
        }
        ProfileManager.Instance().SaveCatConfigData();
    }

    public virtual void GetShopConfig(String _data) {
        var sc = (ShopConfig)XmlSaver.DecryptObject(_data, typeof(ShopConfig));
        shopConfig = sc;
        var sp = MenuSystem.Instance().shopPanel;
        var i = 0;
        // Each shop item's LoadConfig is called only after shopConfig has been replaced.
        for (i = 0; i < sp.shopItems.Length; i++) {
            sp.shopItems[i].LoadConfig();
        }
        ProfileManager.Instance().SaveShopConfigData();
    }

    public virtual IEnumerator DownloadConfig(String _gameVar, float _version) {
        ParseClass pc = null;
        pc = new ParseClass("/classes/GameConfig");
        ParseInstanceCollection pic = null;
        // Doubled braces produce literal braces. For example, "CatVersion" with version 2 gives
        // {"Key":"CatVersion","Version":"2"}. Version is matched as text, so the row must store
        // the version the same way float.ToString prints it.
        var queryString = string.Format("{{\"Key\":\"{0}\",\"Version\":\"{1}\"}}", _gameVar, _version.ToString());
        pic = pc.ListQuery(queryString);
        while(!pic.isDone) {
            yield return null;
        }

        try {
            if (pic.items.Length > 0) {
                var pi = pic.items[0];
                var rawData = pi.Get<string>("Data");
                // The key strings here must match the ones DownloadAllGameVars passes in; a key
                // with no branch is fetched, still logged as succeeded, and then ignored.
                if (_gameVar == "ShopVersion2") {
                    GetShopConfig(rawData);
                } else if (_gameVar == "CatVersion") {
                    GetCatConfig(rawData);
                } else if (_gameVar == "MissionVersion") {
                    GetMissionConfig(rawData);
                } else if (_gameVar == "ShipVersion") {
                    GetShipConfig(rawData);
                } else if (_gameVar == "EnemyVersion") {
                    GetEnemyConfig(rawData);
                } else if (_gameVar == "RewardVersion") {
                    GetRewardConfig(rawData);
                }
                Debug.Log(string.Format("query {0} version {1} succeed", _gameVar, _version));
            } else {
                Debug.Log(string.Format("query {0} version {1} failed", _gameVar, _version));
            }
        } catch (Exception e) {
            Debug.LogWarning(e);
        }

        yield break;

    }

    /// <summary>
    /// Writes a GameConfig row with the same Key, Version and Data fields that DownloadConfig
    /// queries and reads, so the version string given here must match the form the game's query
    /// will use.
    /// </summary>
    public static void UploadGameConfig(String _key, String _version, String _data) {
        var pc = new ParseClass("/classes/GameConfig");
        var pi = pc.New();
        pi.Set("Key", _key);
        pi.Set("Version", _version);
        pi.Set("Data", _data);
        pi.Create(delegate() {
            Debug.Log(string.Format("Game Config {0} version {1} created.", _key, _version));
        });

    }

    /// <summary>
    /// Reads CSV in which row 0 is a header. Column 0 names an existing shop entry and column 6
    /// gives its type, which decides the other columns read: iapfish uses 2, 5, 7, 8 and 9,
    /// fishbuycookies uses 3 and 4, and fishbuycoins uses 1 and 4. For any other type the entry is
    /// left with an empty ShopIAPItem.
    /// </summary>
    public virtual void ParseShopConfig(String _rawData) {
        var i = 0;
        var j = 0;

        var lines = CSVHelper.GetCVSLines(_rawData);
        for (i = 0; i < lines.Count; i++) {
            var line = lines[i];
            var lineStrs = CSVHelper.GetCVSLine(line);
            // The header row is split before it is skipped.
            if (i == 0) {
                continue;
            }
            var name = lineStrs[0];
            var item = shopConfig.GetShopConfigData(name);

            var s = lineStrs[6];
            item.detail = new ShopIAPItem();
            if (s == "iapfish") {
                var promotion = 0;
                int.TryParse(lineStrs[2], out promotion);
                var sdkPrice = string.Empty;
                float save = 0f;
                sdkPrice = lineStrs[5];
                float.TryParse(lineStrs[7], out save);
                var cnProductName = lineStrs[8];
                var cnProduct = lineStrs[9];
                Debug.Log(cnProduct);
                item.detail.SetProduct(new Boo.Lang.Hash(){{"type", s},{"fish", promotion}, {"sdkPrice", sdkPrice}, {"save", save}, {"cnProductName", cnProductName}, {"cnProduct", cnProduct}});
            } else if (s == "fishbuycookies") {
                var cookie = 0;
                int.TryParse(lineStrs[3], out cookie);
                var fish = 0;
                int.TryParse(lineStrs[4], out fish);
                item.detail.SetProduct(new Boo.Lang.Hash(){{"type", s},{"cookies", cookie}, {"payFish", fish}});
            } else if (s == "fishbuycoins") {
                var coin = 0;
                int.TryParse(lineStrs[1], out coin);
                var fish = 0;
                int.TryParse(lineStrs[4], out fish);
                item.detail.SetProduct(new Boo.Lang.Hash(){{"type", s},{"coins", coin}, {"payFish", fish}});
            }      
        }
    }

    /// <summary>
    /// Column 0 is the ship id, column 2 the purchase price as "coins|fish", and each column from 3
    /// onward holds one level-up cost, with as many read as the existing levelupCost array has
    /// entries. For example, "500|20" sets coins 500 and fish 20.
    /// </summary>
    public virtual void ParseShipConfig(String _rawData) {
        var i = 0;
        var j = 0;
        List<string> lines = CSVHelper.GetCVSLines(_rawData);
        for (i = 0; i < lines.Count; i++) {
            string line = lines[i];
            List<string> lineStrs= CSVHelper.GetCVSLine(line);
            if (i == 0) {
                continue;
            }
            int id = 0;
            int.TryParse(lineStrs[0], out id);
            string name = lineStrs[1];
            var item = shipConfig.GetShipConfigData(id);
            var price = lineStrs[2];
            string[] prices = price.Split("|"[0]);
            Debug.Log(string.Format("price coins: {0} fish: {1}", prices[0], prices[1]));
            // int.TryParse writes 0 when parsing fails, so a bad cell sets the cost to 0 rather
            // than keeping the old value.
            int.TryParse(prices[0], out item.coins);
            int.TryParse(prices[1], out item.fish);
            for (j = 0; j < item.levelupCost.Length; j++) {
                var levelCost = lineStrs[j+3];
                prices = levelCost.Split("|"[0]);
                Debug.Log(string.Format("coins: {0} fish: {1}", prices[0], prices[1]));
                int.TryParse(prices[0], out item.levelupCost[j].coins);
                int.TryParse(prices[1], out item.levelupCost[j].fish);
            }
        }
    }

    /// <summary>
    /// Takes the CSV as an object and casts it to string. Column 0 must be a WeaponType name, since
    /// Enum.Parse throws on any other text; column 1 is the weight, and columns from 2 onward hold
    /// "coins|fish" level-up costs, one for each existing levelup entry.
    /// </summary>
    public virtual void ParseCatConfig(object _rawData) {
        var i = 0;
        var j = 0;
        List<string> lines = CSVHelper.GetCVSLines((string)_rawData);
        for (i = 0; i < lines.Count; i++) {
            string line = lines[i];
            List<string> lineStrs= CSVHelper.GetCVSLine(line);
            if (i == 0) {
                continue;
            }
            WeaponType type = (WeaponType)Enum.Parse(typeof(WeaponType), lineStrs[0]);
            var item = catConfig.GetCatData(type);
            Debug.Log("type: " + item.type);
            int.TryParse(lineStrs[1], out item.weight);
            Debug.Log("weight: " + item.weight);

            for (j = 0; j < item.levelup.Length; j++) {
                var levelCost = lineStrs[j+2];
                string[] prices = levelCost.Split("|"[0]);
                Debug.Log(string.Format("coins: {0} fish: {1}", prices[0], prices[1]));
                int.TryParse(prices[0], out item.levelup[j].levelupCost.coins);
                int.TryParse(prices[1], out item.levelup[j].levelupCost.fish);
            }
        }
    }
}
