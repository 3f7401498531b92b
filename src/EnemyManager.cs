/*
 * Spawns and tracks enemies for a running level, stepping through its sequences of timed spawn
 * blocks. GameStart loads the current level's sequences and difficulty, then picks one block list
 * from the first sequence. Each Update counts time for every unfinished block and spawns its enemy
 * when the block's interval is reached. Once all blocks are spent and no tracked enemy remains,
 * play moves to the next sequence, loops harder in Endless mode, or ends a daily level. Boosting
 * and DailyLevelFinish clear the alive flag, which halts spawning until BoostFinish or the next
 * GameStart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnemyManager : MonoBehaviour {

	[System.NonSerialized]
	private static EnemyManager     instance;
	public Level[]          levels;
	public AudioClip[]      levelBgm;
	public exSprite[]       levelPreview;
	public GameObject[]     bgPreview;
	
	private LevelSequence[]         levelSequences;
	private LevelBlockSequence      curBlockSequence;
	public CollisionLine[]           customPath;
	public bool                     alive;
	
	private Database                data;
	
	public EnemyDamageTest          et;
	public GameObject[] enemies;
	public Transform                map;
	public AlertBoard               alert;
	public float                    difficulty;
	
	public int                      blockIndex;
	
	public bool                     testLevel;
	public bool                     testSeq;
	public int                      testLevelIndex;
	public int                      testSeqIndex;
	
	private PlayerController        player;
	private ScoreManager            sm;
	private List<Enemy>             enemyList;
	
	public Transform                mouthTarget;
	
	public exSpriteFont             textDifficulty;

	public bool                     boosting;
	
	public float                    timeScale = 1f;
	
	public float                    startDist;
	
	public EnemyDetailPanel         enemyDetailPanel;
	public CustomButton             enemyDetailBtn;
	public Transform                enemyDetailParent;
	
	public GameObject               enemyIconObj;
	
	public Animator                 levelClearAnim;
	
	public Dictionary<EnemyType, EnemyStatus> enemyStatusDict;
	
	private Level                   curLevel;
	
	public int                      typeIndex;
	
	/// <summary>
	/// Looks up the scene's EnemyManager on first use and caches it for later calls.
	/// </summary>
	static public EnemyManager Instance() {
		if(instance == null)
			instance = FindObjectOfType(typeof(EnemyManager)) as EnemyManager;
		return instance;
	}
	
	public void Awake() {
		// The list is created here so that AddEnemy, GetEnemyCount and Update's empty check can
		// run once spawning begins.
		enemyList = new List<Enemy>();	
		
		sm = ScoreManager.Instance();
		data = Database.Instance();
		player = PlayerController.Instance();
	}

	// Use this for initialization
	public virtual void Start () {
		// The enemy detail button opens the panel's detail view when released.
		enemyDetailBtn.releaseFunc = new CallableAction(enemyDetailPanel.ShowDetail);
	}
	
	public void SetupCurLevel(Level _level) {
		curLevel = _level;
	}
	
	public Level GetCurLevel() {
		return curLevel;
	}
	
	/// <summary>
	/// Starts a run. Analytics use curLevel as set by SetupCurLevel, before any test-level override
	/// below.
	/// </summary>
	public void GameStart() {
		HideNewEnemy();
		alive = true;
		
		Dictionary<string, object> dict = new Dictionary<string, object>();
		WeaponManager wm = WeaponManager.Instance();
		
		if(curLevel.mode == GameMode.Endless) {
			dict.Add("Stage", data.GetCurStage().name.ToString());
			DataAnalytics.Instance().AddEvent(new Boo.Lang.Hash{{"Event","PlayGame"}});
			Stats.Analytics.LogEvent("PlayGame", dict);
			
			wm.catsMoodOn = true;
		} else if(curLevel.mode == GameMode.DailyLevel) {
			dict.Add("Day", curLevel.name);
			DataAnalytics.Instance().AddEvent(new Boo.Lang.Hash{{"Event","PlayDailyLevel"}});
			Stats.Analytics.LogEvent("PlayDailyLevel", dict);
			
			wm.catsMoodOn = false;
		}
		
		if(testLevel)
			curLevel = levels[testLevelIndex];
			
		if(testSeq)
			blockIndex = testSeqIndex;
		else
			blockIndex = 0;
					
		// LoadLevel must run before LoadBlockSequence, which reads levelSequences.
		LoadLevel(curLevel);
		GameManager.Instance().gameBGM = GetCurLevelBgm();
		GameManager.Instance().bgm.clip = GameManager.Instance().gameBGM;
		GameManager.Instance().bgm.Play();
			
		LoadBlockSequence(blockIndex);
				
		timeScale = 1f;
		if(!(textDifficulty == null))
		    textDifficulty.text = string.Empty;
	}
	
	public void LoadLevel(Level _level) {
		levelSequences = _level.levelSeq;		
		difficulty = _level.difficulty;
	}
	
	public GameMode GetCurGameMode() {
		return GetCurLevel().mode;
	}
	
	/// <summary>
	/// With testSeq set, the given index is ignored and testSeqIndex is always used.
	/// </summary>
	public void LoadBlockSequence(int _index) {
		int seq;
		if(testSeq)
			seq = testSeqIndex;
		else
			seq = _index;
			
		// Picks one block list at random from the sequence, wrapped in a new LevelBlockSequence.
		curBlockSequence = new LevelBlockSequence(levelSequences[seq].blockSeq[Random.Range(0, levelSequences[seq].blockSeq.Length)]);
		for(var i = 0; i < curBlockSequence.blocks.Length; i++) {
			// The first wait adds the block's start time to its spacing. For example, duration 10,
			// count 5 and time 3 give 10/5+3 = 5 seconds before the first spawn. Update then
			// resets the interval to 2 seconds for each later spawn.
			curBlockSequence.blocks[i].interval = curBlockSequence.blocks[i].duration/curBlockSequence.blocks[i].count + curBlockSequence.blocks[i].time;
			curBlockSequence.blocks[i].curCount = 0;
			curBlockSequence.blocks[i].toggle = 0;
		}
	}
	
	public virtual void Update()
	{
		// Debug key, with the DEBUG switch on: finishes the daily level.
		if(Stats.Analytics.DEBUG && Input.GetKeyDown(KeyCode.H))
		    StartCoroutine(DailyLevelFinish());
			
		if(!alive)
			return;
		
		int index;
		bool last = true;
		// last stays true only when every block has spawned its full count.
		for(index = 0; index < curBlockSequence.blocks.Length; index++) {
			if(curBlockSequence.blocks[index].curCount >= curBlockSequence.blocks[index].count) {
				continue;
			}
			
			last = false;
			
			// The toggle collects TimerController time until it reaches the interval. The frame
			// that spawns adds no time.
			if(curBlockSequence.blocks[index].toggle < curBlockSequence.blocks[index].interval)
					curBlockSequence.blocks[index].toggle += TimerController.deltaTime;
			else{
				curBlockSequence.blocks[index].interval = curBlockSequence.blocks[index].duration/curBlockSequence.blocks[index].count;
				curBlockSequence.blocks[index].toggle = 0;
				GenerateEnemy(
					curBlockSequence.blocks[index].enemy,
					curBlockSequence.blocks[index].pos,
					curBlockSequence.blocks[index].path,
					curBlockSequence.blocks[index].randomPos,
					curBlockSequence.blocks[index].difficultyOffset,
					curBlockSequence.blocks[index].speedFactor);
				
				// Alerts fire only on a block's first spawn. A boss block also stops the player
				// and marks the boss battle.
				if(curBlockSequence.blocks[index].curCount == 0) {	
					if(curBlockSequence.blocks[index].bossBattle) {
						alert.Alert();
						player.Stop();
						player.bossBattle = true;
					}
					else if(curBlockSequence.blocks[index].alert)
						alert.NormalAlert();
				}
			
				curBlockSequence.blocks[index].curCount++;
			}
			
		}
		
		// A sequence advances only after all its blocks are spent and every tracked enemy has been
		// removed.
		if(last && enemyList.Count == 0) {
			if(!TutorialManager.Instance().InTutorial(TutorialStage.Gameplay)) {
			    if(GetCurLevel().mode == GameMode.Endless) {
				    // Endless mode: when the final sequence is done, a bonus ship is generated and
				    // difficulty rises by 1, kept within 0 to 100. The speed also grows by 0.2, so
				    // 1 becomes 1.2 after the first loop, and play restarts from sequence 0.
				    if(blockIndex+1 < levelSequences.Length) {
					    blockIndex++;
					    LoadBlockSequence(blockIndex);
				    }
				    else {
				        sm.GenerateBunesShip();
				        difficulty += 1;
				        difficulty = Mathf.Clamp(difficulty, 0, 100);
				        AddTimeScale();
				        Time.timeScale = GetTimeScale();
				        blockIndex = 0;
				        LoadBlockSequence(blockIndex);
				    }
			    } else if(GetCurLevel().mode == GameMode.DailyLevel) {
			        if(blockIndex+1 < levelSequences.Length) {
					    blockIndex++;
					    LoadBlockSequence(blockIndex);
				    }
				    else {
				        StartCoroutine(DailyLevelFinish());
				    }
			    }
			} else if(GetCurLevel().mode == GameMode.Tutorial) {
			    LoadBlockSequence(blockIndex);
			}
		}
	}

    /// <summary>
    /// Runs the mission checks, then stops collisions, spawning and the player. Time runs at 0.4
    /// speed for one scaled second, which WaitForSeconds stretches to about 2.5 real seconds. After
    /// two more seconds the game manager is told the level is done.
    /// </summary>
    public IEnumerator DailyLevelFinish() {
        MissionManager.Instance().CheckNoFireCanon();
        MissionManager.Instance().CheckCatDie();
        MissionManager.Instance().CheckEnemyRun();
        MissionManager.Instance().ReportFinishLevel();
        PlayerController.Instance().ship.DisableCollider();
        alive = false;
        levelClearAnim.Play("WarningBoard");
        PlayerController.Instance().Stop();
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 0.4f;
        yield return new WaitForSeconds(1);
        Time.timeScale = 1;
        yield return new WaitForSeconds(2);
        GameManager.Instance().DailyLevelFinish();
    }
	
	public float AddTimeScale() {
		timeScale += 0.2f;
		return timeScale;
	}
	
	public float GetTimeScale() {
		return timeScale;
	}
	
	/// <summary>
	/// Shows the new-enemy button and slides in the detail panel only for types whose status is
	/// NEW. A type already shown is skipped until HideNewEnemy resets the panel to None.
	/// </summary>
	public void ShowNewEnemy(EnemyType _type) {
	    if(enemyDetailPanel.enemyType == _type)
	        return;
	    
	    if(enemyStatusDict == null)
	        return;
	    
	    if(!enemyStatusDict.ContainsKey(_type))
	        return;
	    
	    EnemyStatus status = enemyStatusDict[_type];
		if(status.status == TypeStatus.NEW) {
		    enemyDetailBtn.gameObject.SetActive(true);
		    
		    if(enemies[(int)_type] != null) {
				// The panel parent starts at local x 300 and iTween moves it to (0,6,0).
				enemyDetailParent.localPosition = new Vector3(300, enemyDetailParent.localPosition.y, enemyDetailParent.localPosition.z);
				iTween.MoveTo(enemyDetailParent.gameObject, iTween.Hash("islocal", true ,"position", new Vector3(0,6,0)));
				
				MissionManager mm = MissionManager.Instance();
				GameObject obj = mm.enemyIcon[(int)_type];
				if(obj != null) {
				    // Only one icon is kept. The previous one is destroyed before the new icon is
				    // placed under the panel.
				    if(enemyIconObj != null)
				        Destroy(enemyIconObj);
				    
				    enemyIconObj = Instantiate(obj.gameObject, transform.position, Quaternion.identity) as GameObject;
				    enemyIconObj.transform.parent = enemyDetailParent;
				    enemyIconObj.transform.localPosition = new Vector3(0, 0, -0.01f);
				    enemyIconObj.transform.localScale = new Vector3(1.3f, 1.3f, 1);
				    enemyIconObj.SetActive(true);
				}
				
				Enemy enemy = enemies[(int)_type].GetComponent(typeof(Enemy))as Enemy;
		        enemyDetailPanel.SetEnemy(enemy, status.status);
		    }
		}
	}	
	
	public void HideNewEnemy() {
	    enemyDetailPanel.enemyType = EnemyType.None;
		enemyDetailBtn.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Returns true only when the transform is horizontally farther than the given distance from
	/// the player.
	/// </summary>
	public bool CheckDistance(Transform _t, float _dist) {
		PlayerController player = PlayerController.Instance();
		float pos = Mathf.Abs(_t.position.x - player.transform.position.x);
		return pos <= _dist ? false : true;
	}
	
	/// <summary>
	/// Same test, using startDist as the distance.
	/// </summary>
	public bool CheckDistance(Transform _t) {
		PlayerController player = PlayerController.Instance();
		float pos = Mathf.Abs(_t.position.x - player.transform.position.x);
		return pos <= startDist ? false : true;
	}
	
	/// <summary>
	/// A random placement puts the enemy at the manager's position with a vertical offset of 30
	/// times an integer from -12 to 11, so -360 to 330, ignoring _pos. Otherwise _pos x and y are
	/// added to the manager's position. Either way, z gets a jitter in [-1, 1].
	/// </summary>
	public void GenerateEnemy(EnemyType _type, Vector3 _pos, EnemyPath _path, bool _random, float _difficultyOffset, float _speedFactor) {
		if(!TutorialManager.Instance().InTutorial(TutorialStage.Gameplay))
				ShowNewEnemy(_type);
	    
	    Vector3 pos = transform.position;
	    if(_random) {
	        int y = Random.Range(-12, 12);
	        pos.y += y * 30;
	    } else {
	        pos.x += _pos.x;
	        pos.y += _pos.y;	
	    }
	    
	    pos.z += Random.Range(-1.0f, 1.0f);
	    GenerateEnemy(_type, pos, _path, _difficultyOffset, _speedFactor);
	}
	
	public GameObject GenerateEnemy(EnemyType _type, Vector3 _pos, EnemyPath _path, float _difficultyOffset, float _speedFactor) {
	    // The enemies prefab array is indexed by the EnemyType value.
	    GameObject go = Instantiate(enemies[(int)_type], _pos, Quaternion.identity) as GameObject;
		Enemy _enemy = go.GetComponent(typeof(Enemy)) as Enemy;
		_enemy.type = _type;
		// Enemy strength is the level difficulty plus the block's offset.
		_enemy.LevelUp(difficulty + _difficultyOffset);
		_enemy.SetCoinsFactor(curLevel.coinsFactor);
		if(_enemy.icon != null) {
			_enemy.icon.parent = map;
			
			float tempZ = -1f;
			Vector3 tempPos = _enemy.icon.localPosition;
			tempPos.z = tempZ;
			_enemy.icon.localPosition = tempPos;
		}
		AddEnemy(_enemy);
		
		// A speed factor of zero or below means normal speed, 1.
		if(_speedFactor > 0)
			_enemy.SetSpeedFactor(_speedFactor);
		else
			_enemy.SetSpeedFactor(1f);
		
		CustomPath cp = null;
		// Normally the enemy is parented to the manager and gets a path component. While boosting
		// it is left unparented and just moves left at its own speed.
		if(!boosting) {
			go.transform.parent = transform;
			if(_path == EnemyPath.Straight) {
				go.AddComponent(typeof(StraightPath));
			} else if(_path == EnemyPath.Sin) {
				go.AddComponent(typeof(SinPath));
			} else if(_path == EnemyPath.Boss01) {
			    // Boss01 uses path 7 and loops between its points 1 and 3. Other path values index
			    // customPath directly.
			    cp = go.AddComponent(typeof(CustomPath)) as CustomPath;
				cp.path = customPath[7];
				cp.loop = true;
				cp.loopFrom = 1;
				cp.loopTo = 3;
			} else {
				cp = go.AddComponent(typeof(CustomPath)) as CustomPath;
				cp.path = customPath[(int)_path];
			}
		} else {
			_enemy.ent.velocity.x = -_enemy.GetSpeed();
		}
		
		if(et.test) {
			et.AddEnemey(_enemy);
		}
		
		return go;
	}
	
	public List<Enemy> GetEnemyList() {
		return enemyList;
	}
	
	public void AddEnemy(Enemy _e) {
		enemyList.Add(_e);	
	}
	
	/// <summary>
	/// Removes the enemy from tracking and destroys its object. Update's empty check depends on
	/// every enemy leaving through here.
	/// </summary>
	public void RemoveEnemy(Enemy _e) {
		enemyList.Remove(_e);
		Destroy(_e.gameObject);
	}
	
	public int GetEnemyCount() {
		return enemyList.Count;
	}
	
	public void Reset() {
		boosting = false;
		DestroyAllEnemies();
	}
	
	/// <summary>
	/// Finds every Enemy in the scene, including ones not in the list, and removes each one.
	/// </summary>
	public void DestroyAllEnemies() {
		Enemy[] enemy = (Enemy[])FindObjectsOfType(typeof(Enemy));
		for(int i=0;i<enemy.Length;i++)
			RemoveEnemy(enemy[i]);
	}

	public AudioClip GetCurLevelBgm() {
	    // The level's bgm value indexes the levelBgm array.
	    return levelBgm[(int)GetCurLevel().bgm];
	}
	
	/// <summary>
	/// Decrypts the text, deserializes it into a Level stored at the given index, then has the
	/// profile manager save that slot.
	/// </summary>
	public void GetLevelData(int _levelIndex, string _levelData) {
		XmlSaver xs = new XmlSaver();
		string data = XmlSaver.Decrypt(_levelData);
		levels[_levelIndex] = XmlSaver.DeserializeObject(data, typeof(Level)) as Level;
		ProfileManager.Instance().SaveLevelData(_levelIndex);
	}
	
	/// <summary>
	/// Strips custom paths, unparents tracked enemies and sends them left at their own speed.
	/// Clearing alive halts spawning until BoostFinish.
	/// </summary>
	public void BoostEnemy() {
	    
	    for(int i = 0; i < enemyList.Count; i++) {
	        Destroy((enemyList[i].GetComponent(typeof(CustomPath)) as CustomPath));
	        enemyList[i].transform.parent = null;
	        enemyList[i].ent.velocityOff = false;
			enemyList[i].ent.velocity.x = -enemyList[i].GetSpeed();
		}
		boosting = true;
        alive = false;
	}
	
	public void BoostFinish() {
		boosting = false;
		alive = true;
	}
	
	public void Main() {}
}
