using System;

/// <summary>
/// The player's progress. coins, fish, stamina and exp (within the current level) are kept XOR-ed
/// with a key of this object while in memory, so they do not sit there as plain numbers; a key of
/// 0 means plain. Saves hold plain values: Decode before writing, Encode after reading.
/// </summary>
[System.Serializable]
public class PlayerData
{
	public string userID;
	public int coins;
	public int fish;
	public int level;
	public int stamina;
	public int exp;
	public int distance;
	public int curShip;
	public int playTimes;
	public int bestScore;
	public int coinsGet;
	public ShipSkillType item = ShipSkillType.None;
	public float totalTime;
	public bool rated;
	public DateTime nextRechargeTime;

	[NonSerialized]
	private int key;

	private static Random random = new Random();

	public PlayerData()
	{
	}

	public virtual int GetCoins()
	{
		return coins ^ key;
	}

	public virtual int GetFish()
	{
		return fish ^ key;
	}

	public virtual int GetStamina()
	{
		return stamina ^ key;
	}

	public virtual int GetLevelExp()
	{
		return exp ^ key;
	}

	public virtual void AddCoins(int _coins)
	{
		coins = (GetCoins() + _coins) ^ key;
	}

	public virtual void AddFish(int _fish)
	{
		fish = (GetFish() + _fish) ^ key;
	}

	public virtual void AddStamina(int _stamina)
	{
		stamina = (GetStamina() + _stamina) ^ key;
	}

	public virtual void AddLevelExp(int _exp)
	{
		exp = (GetLevelExp() + _exp) ^ key;
	}

	public virtual void AddDistance(int _distance)
	{
		distance += _distance;
	}

	/// <summary>
	/// A copy with a fresh key and its values encoded with it.
	/// </summary>
	public virtual PlayerData Encode()
	{
		PlayerData p = Decode();
		p.key = random.Next(1, int.MaxValue);
		p.coins ^= p.key;
		p.fish ^= p.key;
		p.stamina ^= p.key;
		p.exp ^= p.key;
		return p;
	}

	/// <summary>
	/// A plain copy (key 0), as the save holds it.
	/// </summary>
	public virtual PlayerData Decode()
	{
		PlayerData p = (PlayerData)MemberwiseClone();
		p.coins = GetCoins();
		p.fish = GetFish();
		p.stamina = GetStamina();
		p.exp = GetLevelExp();
		p.key = 0;
		return p;
	}
}
