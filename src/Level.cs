/*
 * Serializable level data: a Level holds LevelSequences, each holding LevelBlockSequences of
 * LevelBlock spawn entries. Copy constructors create new arrays and new objects at each nesting
 * level. Level also keeps a JSON requirement string whose "Ship" and "Cats" entries are read and
 * written through a decoded Hashtable, leaving other keys in place.
 */
using System;
using UnityEngine;
using System.Collections;
using UniParseJSON;

[Serializable]
public class LevelBlock
{
	public float	time;
	public EnemyType enemy;
	public int		count;
	public EnemyPath	path;
	public float	duration;
	public bool		randomPos;
	public Vector3 	pos;
	public float speedFactor;
	public float difficultyOffset;
	
	// variables
	public float	toggle;
	public float	interval;
	public int		curCount;
	public bool		alert;

	public bool		bossBattle;
	
	/// <summary>
	/// Starts false on every new object, so each constructor sets speedFactor to 1. The copy
	/// constructor then overwrites it with the source's value.
	/// </summary>
	bool init;

    public LevelBlock(LevelBlock _block)
    {
		if(!init)
		{
			speedFactor = 1;

			init = true;
		}
		
		time = _block.time;
		enemy = _block.enemy;
		count = _block.count;
		path = _block.path;
		duration = _block.duration;
		randomPos = _block.randomPos;
		pos = _block.pos;

		curCount = 0;
		toggle = 0;
		interval = 0;
		speedFactor = _block.speedFactor;
		difficultyOffset = _block.difficultyOffset;
		alert = _block.alert;
		
		bossBattle = _block.bossBattle;
    }
	
	public LevelBlock()
	{
		if(!init)
		{
			speedFactor = 1;

			init = true;
		}
	}

}

[Serializable]
public class LevelBlockSequence
{
    public LevelBlock[] blocks;
    
    public LevelBlockSequence(LevelBlockSequence _blockSeq)
    {
    	int j;
    	
		// The source's blocks array must be non-null. Each entry is rebuilt through the LevelBlock
		// copy constructor.
		blocks = new LevelBlock[_blockSeq.blocks.Length];
		
		for(j=0; j<blocks.Length; ++j)
		{
			blocks[j] = new LevelBlock(_blockSeq.blocks[j]);
		}
    }
	
	public LevelBlockSequence()
	{
		// A new sequence holds one default block rather than none.
		blocks = new LevelBlock[1];
		blocks[0] = new LevelBlock();
	}
}

[Serializable]
public class LevelSequence
{
    public LevelBlockSequence[] blockSeq;
    
    public LevelSequence(LevelSequence _levelSeq)
    {
    	int i;
    	
    	blockSeq = new LevelBlockSequence[_levelSeq.blockSeq.Length];
    	
		for(i =0; i<blockSeq.Length; ++i)
		{
			blockSeq[i] = new LevelBlockSequence(_levelSeq.blockSeq[i]);
		}
    }
    
	public LevelSequence()
	{
		blockSeq = new LevelBlockSequence[1];
		blockSeq[0] = new LevelBlockSequence();
	}
}

[Serializable]
public class Level
{
	public LevelSequence[]	levelSeq;
	public int day;
	public string name;
	public GameMode mode;
	public int background;
	public DayTime dayTime;
	public float difficulty;
	public int requireLevel;
	public LevelBgmEnum bgm;
	public float coinsFactor;
	public float expFactor;
	public float version;

    public MissionDetail[] missionList;
    
    public string   requirement;

    public Level(Level _level)
    {
    	int i;
    	
		levelSeq = new LevelSequence[_level.levelSeq.Length];
		
		name = _level.name;
		mode = _level.mode;
		background = _level.background;
		dayTime = _level.dayTime;
		difficulty = _level.difficulty;
		requireLevel = _level.requireLevel;
		bgm = _level.bgm;
		coinsFactor = _level.coinsFactor;
		expFactor = _level.expFactor;
		version = _level.version;

        requirement = _level.requirement;

		for(i=0; i<levelSeq.Length; ++i)
		{
			levelSeq[i] = new LevelSequence( _level.levelSeq[i] );
		}

        // Relies on the source's missionList being non-null; the default constructor supplies an
        // empty array.
        missionList = new MissionDetail[_level.missionList.Length];
        for (i = 0; i < _level.missionList.Length; ++i)
        {
            missionList[i] = new MissionDetail(_level.missionList[i]);
        }

        
    }
    
	public Level()
	{
		name = "New Level";
		background = 0;
		dayTime = DayTime.Day;
		difficulty = 0;
		requireLevel = 0;
		
		// A new level starts with one sequence holding one block sequence with one default block.
		levelSeq = new LevelSequence[1];
		levelSeq[0] = new LevelSequence();

		bgm = LevelBgmEnum.Level0;
		coinsFactor = 1;
		expFactor = 1;
		missionList = new MissionDetail[0];
	}

    // load preview
    public virtual GameObject GetPreview()
    {
        // background indexes EnemyManager's bgPreview array.
        return EnemyManager.Instance().bgPreview[this.background];
    }

    // set ship
    public virtual void SetShipInfo(string _shipInfo)
    {
        Hashtable hash = null;
        // A null or empty requirement starts a fresh table.
        if (!string.IsNullOrEmpty(this.requirement))
        {
            // Decodes the stored table, sets "Ship" and re-encodes it, so other entries such as
            // "Cats" are kept. With an empty requirement it starts from a fresh table.
            hash = (Hashtable)UniParseJSON.JSONHelper.JsonDecode(this.requirement);
            hash["Ship"] = _shipInfo;
        }
        else
        {
            hash = new Hashtable();
            hash["Ship"] = _shipInfo;
        }
        
        // save requirement
        this.requirement = UniParseJSON.JSONHelper.JsonEncode(hash);
    }

    // set cats
    public virtual void SetCatInfo(string _catInfo)
    {
        Hashtable hash = null;
        if (!string.IsNullOrEmpty(this.requirement))
        {
            hash = (Hashtable)UniParseJSON.JSONHelper.JsonDecode(this.requirement);
            hash["Cats"] = _catInfo;
        }
        else
        {
            hash = new Hashtable();
            hash["Cats"] = _catInfo;
        }

        // save requirement
        this.requirement = UniParseJSON.JSONHelper.JsonEncode(hash);
    }

    // get ship
    public virtual string GetShipInfo()
    {
        if (!string.IsNullOrEmpty(this.requirement))
        {
            // Decodes on every call. It returns an empty string when the requirement is empty or
            // has no "Ship" key, and casts the value to string as SetShipInfo stores it.
            Hashtable hash = (Hashtable)UniParseJSON.JSONHelper.JsonDecode(this.requirement);
            if (hash.ContainsKey("Ship"))
            {
                string shipInfo = (string)hash["Ship"];
                return shipInfo;
            }
            else return string.Empty;
            
        }
        else return string.Empty;
    }

    // get cats
    public virtual string GetCatInfo()
    {
        if (!string.IsNullOrEmpty(this.requirement))
        {
            // Same lookup as GetShipInfo, for the "Cats" key.
            Hashtable hash = (Hashtable)UniParseJSON.JSONHelper.JsonDecode(this.requirement);
            if (hash.ContainsKey("Cats"))
            {
                string catInfo = (string)hash["Cats"];
                return catInfo;
            }
            else return string.Empty;
        }
        else return string.Empty;
    }
}

[Serializable]
public class LevelSaveData
{
    /// <summary>
    /// Wraps the level array in one serializable object.
    /// </summary>
    public Level[] levels;
}

[Serializable]
public class EnemyStatus
{
    public int status;
}
