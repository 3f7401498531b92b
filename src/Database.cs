using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's live data: the player, ships, ship items, tutorial flags and update gifts, the level
/// table and shared UI templates. Loads the save on Awake and saves through ProfileManager.
/// Player levels are 1-based here (the save's level is 0-based). levelExp[l-1] is the exp needed to
/// leave level l and levelBonus[l-1] the gift for reaching it; the max level is levelExp.Length.
/// </summary>
[Serializable]
public class Database : MonoBehaviour
{
	[NonSerialized]
	private static Database instance;

	public PlayerData player = new PlayerData();
	public ShipData[] ships;
	public ShipSkillData[] shipSkills;
	public int[] tutorials;
	public UpdateBonusRecord[] bonusRecords;
	public GameObject[] subshipPrefab;

	public exSpriteBorder blueBorder;
	public exSpriteBorder grayBorder;
	public exSpriteBorder orangeBorder;
	public exSpriteBorder purpleBorder;
	public exSprite ui_Coins;
	public exSprite ui_Stamina;

	public int[] levelExp;
	public LevelBonus[] levelBonus;

	private Texture2D screenShot;

	public static Database Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(Database)) as Database;
		}
		return instance;
	}

	public virtual void Awake()
	{
		ProfileManager pm = ProfileManager.Instance();
		pm.LoadOption();
		pm.LoadEnemyStatus();
		StartCoroutine(pm.LoadData());
	}

	public virtual void Save()
	{
		ProfileManager.Instance().SaveDataWithCloud();
	}

	public virtual void AddCoins(int _coins)
	{
		player.AddCoins(_coins);
		MenuSystem.Instance().infoMenu.UpdateCoinsText();
	}

	public virtual void AddFish(int _fish)
	{
		player.AddFish(_fish);
		MenuSystem.Instance().infoMenu.UpdateFishText();
	}

	public virtual void AddStamina(int _stamina)
	{
		player.AddStamina(_stamina);
		MenuSystem.Instance().infoMenu.UpdateStaminaText();
	}

	public virtual void SetStamina(int _stamina)
	{
		player.AddStamina(_stamina - player.GetStamina());
		MenuSystem.Instance().infoMenu.UpdateStaminaText();
	}

	/// <summary>
	/// Exp carries over into the next levels; each level reached pays its bonus. At max level the
	/// exp is dropped.
	/// </summary>
	public virtual void AddLevelExp(int _exp)
	{
		player.AddLevelExp(_exp);
		while (GetPlayerLevel() < GetPlayerMaxLevel() && player.GetLevelExp() >= GetCurLevelExp())
		{
			player.AddLevelExp(-GetCurLevelExp());
			player.level++;
			LevelBonus bonus = GetLevelBonus(GetPlayerLevel());
			AddCoins(bonus.coins);
			AddFish(bonus.fish);
		}
		if (GetPlayerLevel() >= GetPlayerMaxLevel())
			player.AddLevelExp(-player.GetLevelExp());
		MenuSystem.Instance().infoMenu.UpdateLevelText();
	}

	public virtual void SetPlayerLevel(int _level)
	{
		player.level = _level - 1;
		MenuSystem.Instance().infoMenu.UpdateLevelText();
	}

	public virtual int GetPlayerLevel()
	{
		return player.level + 1;
	}

	public virtual int GetPlayerMaxLevel()
	{
		return levelExp.Length;
	}

	public virtual int GetLevelExpByLevel(int _level)
	{
		return levelExp[_level - 1];
	}

	public virtual int GetCurLevelExp()
	{
		return GetLevelExpByLevel(GetPlayerLevel());
	}

	public virtual float GetLevelProgress(int _exp, int _level)
	{
		if (_level >= GetPlayerMaxLevel())
			return 1f;
		return (float)_exp / GetLevelExpByLevel(_level);
	}

	public virtual float GetPlayerLevelProgress()
	{
		return GetLevelProgress(player.GetLevelExp(), GetPlayerLevel());
	}

	public virtual LevelBonus GetLevelBonus(int _level)
	{
		return levelBonus[_level - 1];
	}

	public virtual ShipData GetShipByID(int _id)
	{
		for (int i = 0; i < ships.Length; i++)
		{
			if (ships[i].id == _id)
				return ships[i];
		}
		return null;
	}

	public virtual ShipData GetCurShip()
	{
		return GetShipByID(player.curShip);
	}

	public virtual CatTeam GetCurTeam()
	{
		return GetCurShip().team;
	}

	public virtual float GetMaxShipHP()
	{
		float max = 0;
		for (int i = 0; i < ships.Length; i++)
			max = Mathf.Max(max, ships[i].GetHPByLevel(ships[i].GetMaxLevel()));
		return max;
	}

	public virtual float GetMaxShipDamage()
	{
		float max = 0;
		for (int i = 0; i < ships.Length; i++)
			max = Mathf.Max(max, ships[i].GetDamageByLevel(ships[i].GetMaxLevel()));
		return max;
	}

	public virtual bool CheckNewShip()
	{
		for (int i = 0; i < ships.Length; i++)
		{
			if (ships[i].newGet)
				return true;
		}
		return false;
	}

	// The chosen stage is kept in PlayerPrefs; the save has no field for it.
	public virtual int GetCurStageIndex()
	{
		return PlayerPrefs.GetInt("CurStage", 0);
	}

	public virtual void SetCurStage(int _index)
	{
		PlayerPrefs.SetInt("CurStage", _index);
		PlayerPrefs.Save();
	}

	public virtual Level GetCurStage()
	{
		return EnemyManager.Instance().levels[GetCurStageIndex()];
	}

	public virtual string GetCurStageName()
	{
		return Language.Get(string.Format("Level{0}_Name", GetCurStageIndex()), "Level");
	}

	/// <summary>
	/// True while a stage unlocked by a level-up (PlayerPrefs "StageState"+i) is flagged new.
	/// </summary>
	public virtual bool CheckNewLevel()
	{
		for (int i = 0; i < EnemyManager.Instance().levels.Length; i++)
		{
			if (PlayerPrefs.GetInt("StageState" + i, 0) == 1)
				return true;
		}
		return false;
	}

	public virtual IEnumerator TakeScreenShot()
	{
		yield return new WaitForEndOfFrame();
		if (screenShot != null)
			Destroy(screenShot);
		// The finished frame, screen-sized (the engine stand-in draws nothing, so there are no pixels
		// to read).
		screenShot = new Texture2D(Screen.width, Screen.height);
		screenShot.Apply();
	}

	public virtual Texture2D GetScreenShot()
	{
		return screenShot;
	}

	// Sound off while a video ad plays.
	public virtual void MuteOn()
	{
		AudioManager am = AudioManager.Instance();
		am.bgm.enabled = false;
		am.sound.enabled = false;
	}

	public virtual void MuteOff()
	{
		AudioManager am = AudioManager.Instance();
		am.bgm.enabled = true;
		am.sound.enabled = true;
	}

	/// <summary>
	/// Sets every cat's mood face from its mood points.
	/// </summary>
	public virtual void UpdateCatsMood()
	{
		WeaponManager wm = WeaponManager.Instance();
		for (int i = 0; i < wm.weapons.Length; i++)
			wm.weapons[i].mood = wm.weapons[i].GetMood();
	}

	/// <summary>
	/// Pays the gifts of the running app version not yet given, once, and saves.
	/// </summary>
	public virtual void CheckUpdateBonus()
	{
		float version = ConfigHelper.Instance().curGameVersion;
		bool paid = false;
		for (int i = 0; i < bonusRecords.Length; i++)
		{
			UpdateBonusRecord r = bonusRecords[i];
			if (r.given || r.version != version)
				continue;
			AddCoins(r.coins);
			AddFish(r.fish);
			AddStamina(r.stamina);
			r.given = true;
			paid = true;
		}
		if (paid)
			Save();
	}
}
