/*
 * Tracks one run's score, coins, distance, combo and chain counters, damage and hurt totals, and
 * play time, and drives the HUD texts for them. Gameplay code pushes events in through the Add,
 * Damage, Hurt and Healing methods, and Update advances distance and the timer each frame.
 * Progress is forwarded to MissionManager, both as events occur and once per second after
 * onStartGame. Awake must run before any Add method, because those read the cached player. Save
 * and the parameterless AddDistance copy the run's results into Database.
 */
using UnityEngine;
public class ScoreManager: MonoBehaviour
{
    /// <summary>
    /// Cached by Instance on first lookup; later calls reuse it without searching the scene.
    /// </summary>
    static ScoreManager instance;
    public int totalScore;
    public exSpriteFont textDistance;
    /// <summary>
    /// Held offset by mask; read and write only through GetDistance and SetDistance so the offset
    /// is undone.
    /// </summary>
    float distance;
    
	public exSpriteFont textCoins;
	/// <summary>
	/// Held XOR mask; use GetTotalCoins and SetTotalCoins. If mask changes mid-run, the stored
	/// value decodes to a different number.
	/// </summary>
	int totalCoins;
    int totalFish;
    
    PlayerController player;
    Database data;
    
    public GameObject bunesShip;
    
    public int chain;
    public int maxChain;
    public int combo;
    public int combos;
    public int maxCombo;
    
    float beamDamage;
    float shellDamage;
    float explosionDamage;
    float totalDamage;
    
    float effectDamage;
    
    float beamHurt;
    float shellHurt;
    float explosionHurt;
    float suicideHurt;
    float totalHealing;
    
    public float timer;
    
    public bool saveRecord;
    public bool showDebug;
    public bool timerRunning;
    
    public exSpriteFont textCombo;
    public exSpriteFont textComboChain;
    public int mask;
    
    public GameObject flagMan;
    
	public static ScoreManager Instance ()
	{
		if (instance == null)
            instance = FindObjectOfType (typeof(ScoreManager)) as ScoreManager;
		return instance;
	}
    
    public virtual void Hurt (float _damage, HurtType _type)
    {
        // Types other than these four are ignored.
        if (_type == HurtType.Shell) shellHurt += _damage;
        else if (_type == HurtType.Beam) beamHurt += _damage;
        else if (_type == HurtType.Explosion) explosionHurt += _damage;
        else if (_type == HurtType.Suicide) suicideHurt += _damage;
    }
    
    public virtual void EffectDamage(float _damage, HurtType _type)
    {
        effectDamage += _damage;
    }
    
    public virtual void Damage (float _damage, HurtType _type)
    {
        if (_type == HurtType.Shell) shellDamage += _damage;
        else if (_type == HurtType.Beam) beamDamage += _damage;
        else if (_type == HurtType.Explosion) explosionDamage += _damage;
        
        // Counts every type, including ones without their own counter; ObjectiveDistanceCheck
        // treats an exact zero as a run without shooting.
        totalDamage +=  _damage;
    }
    
    public virtual void Healing (float _healAmount)
    {
        totalHealing += _healAmount;
    }
    
    public virtual void StartTimer ()
    {
        timer = 0;
        timerRunning = true;
    }
	    
    public virtual void StopTimer ()
    {
        timerRunning = false;
    }
    
    public virtual void ResumeTimer ()
    {
        timerRunning = true;
    }
    
    public virtual void ResetChain ()
    {
        chain = 0;
    }
    
    public virtual void AddChain ()
    {
        // Hits made after the player dies neither extend the chain nor raise maxChain.
        if (!player.ent.alive) return;
        chain++;
        if (chain > maxChain) maxChain = chain;
    }
    
    public virtual void ResetCombo ()
    {
        combo = 0;
        
        // Reports zero, so missions see the streak end.
        MissionManager.Instance().ReportComboChain(combo);
        
        iTween.MoveTo(textCombo.gameObject, iTween.Hash("islocal", true, "x", -1000, "time", 0.8f));
        
        iTween.MoveTo(textComboChain.gameObject, iTween.Hash("islocal", true, "x", -1000, "time", 0.8f));
    }
    
    public virtual void AddCombo ()
    {
        if (!player.ent.alive) return;
        
        combo++;
        if (combo > maxCombo) maxCombo = combo;
        
        MissionManager.Instance().ReportComboChain(combo);
        
        if (combo >= 1)
        {
            Vector3 chainPosition = textComboChain.transform.localPosition;
            chainPosition.x = -1000;
            textComboChain.transform.localPosition = chainPosition;
            iTween.MoveTo(textComboChain.gameObject, iTween.Hash("islocal", true, "x", 30, "time", 0.5f));
            
            iTween.MoveTo(textCombo.gameObject, iTween.Hash("islocal", true, "x", -1000, "time", 0.8f));
            
        	// Label reads like "label 3/5" while combo is below the reinforcement threshold, then
        	// just "label 5" once it is reached or passed.
        	string comboString = Language.Get("ChainCombo","Menu");
        	int comboTimes = ComboReinforcementMgr.Instance().GetComboTimes ();
        	
			if(combo < comboTimes)
				textComboChain.text = string.Format("{0} {1}/{2}", comboString, combo, comboTimes.ToString());
			else
				textComboChain.text = string.Format("{0} {1}", comboString, combo);
        }
        
        AudioManager audioManager = AudioManager.Instance();
        audioManager.PlaySFX(audioManager.rankUp);
    }
    
    public virtual void AddComboCount ()   
    {
        combos++;
        MissionManager.Instance().ReportTotalCombos(combos);
    }
    
	public virtual void Awake ()
	{
		// The Add methods dereference player.ent, so this reference must be set before gameplay
		// begins.
		player = PlayerController.Instance ();
        data = Database.Instance();
	}
    
    public virtual void onStartGame ()
    {
        // Invoked by name, so renaming these methods silently stops the reports. Both first fire
        // one second after start.
        InvokeRepeating ("ObjectiveDistanceCheck", 1.0f, 1.0f);
        InvokeRepeating ("ObjectiveFlyTimeCheck", 1.0f, 1.0f);
    }
    
    public virtual void onGameOver ()
    {
        // Cancels every pending Invoke on this behaviour, not only the two started above.
        CancelInvoke();
    }
    
    public virtual void ObjectiveDistanceCheck ()
    {
        MissionManager.Instance().ReportDistanceTravelled(GetDistance());
        if (totalDamage == 0) MissionManager.Instance().ReportDistanceTravelledNoShooting(GetDistance());
        // Reported only while no healing at all has been recorded this run.
        if (totalHealing == 0) MissionManager.Instance().ReportDistanceTravelledNoRepairing(GetDistance());
    }
    
    public virtual void ObjectiveFlyTimeCheck ()
    {
        MissionManager.Instance().ReportFlyTime(timer);
    }
    
    public virtual void AddScore (int _score)
    {
        if (!player.ent.alive) return;
        totalScore += _score;
    }
    
    public virtual void SetDistance(float _distance)
    {
        // Example: with mask 7, SetDistance(10) stores 17 and GetDistance returns 10.
        distance = _distance + mask;
    }
    
    public virtual float GetDistance ()
    {
        return distance - mask;
    }
    
    public virtual void AddDistance(float _distance)
    {
        // The checks are chained with else-if, so one call spawns at most one flag, for the lowest
        // milestone crossed. Example: at 190 adding 20 crosses 200 and spawns a flag before the
        // distance becomes 210.
        if (GetDistance () < 200 && GetDistance() + _distance >= 200) 
        {
            GenerateFlagMan ();
        } else if (GetDistance () < 500 && GetDistance() + _distance >= 500) 
        {
            GenerateFlagMan ();
        } else if (GetDistance () < 1000 && GetDistance() + _distance >= 1000) 
        {
            GenerateFlagMan ();
        } else if (GetDistance () < 2000 && GetDistance() + _distance >= 2000) 
        {
            GenerateFlagMan ();
        } else if (GetDistance () < 5000 && GetDistance() + _distance >= 5000) 
        {
            GenerateFlagMan ();
        } else if (GetDistance () < 10000 && GetDistance() + _distance >= 10000) 
        {
            GenerateFlagMan ();
        }
        // Applied after the milestone check, so a flag spawned above receives the distance before
        // this step.
        SetDistance(GetDistance() + _distance);
    }
    
    public virtual void SetTotalCoins (int _totalCoins)
    {
        totalCoins = _totalCoins ^ mask;
    }
    
    public virtual int GetTotalCoins ()
    {
        return totalCoins ^ mask;
    }
	
	public virtual void AddCoins (int _coins)
	{
        if (!player.ent.alive) return;
        
        // During the gameplay tutorial, coins are neither added nor shown, though the unchanged
        // total is still reported below.
        if (!TutorialManager.Instance().InTutorial(TutorialStage.Gameplay))
        {
    		iTween.PunchScale(textCoins.gameObject, new Vector3(1.1f, 1.1f,1),1);
            SetTotalCoins(GetTotalCoins() + _coins);
		    textCoins.text = GetTotalCoins().ToString("n0");
        }
        
        // Report the coins:
        MissionManager.Instance().ReportCoinsEarned(GetTotalCoins());
	}
    
    public virtual void Save ()
    {
        data.player.playTimes++;
        // Keeps the maximum over all runs; a tie leaves it unchanged.
        if (totalScore > data.player.bestScore)
            data.player.bestScore = totalScore;
        // The run's coins are added both through AddCoins and to the coinsGet tally.
        data.player.AddCoins(GetTotalCoins());
        data.player.coinsGet += GetTotalCoins();
        data.player.totalTime += timer;
        data.Save();
    }
    
    public virtual void AddDistance ()
    {
        // Copies the run's distance, truncated toward zero, into the persistent player data;
        // distinct from the per-frame overload.
        data.player.AddDistance((int)GetDistance());
    }
    
    public virtual void Reset ()
    {
        totalScore = 0;
        
        SetTotalCoins(0);
        totalFish = 0;
        SetDistance(0);
        combo = 0;
        combos = 0;
        
        beamDamage = 0;
        shellDamage = 0;
        explosionDamage = 0;
        beamHurt = 0;
        shellHurt = 0;
        suicideHurt = 0;
        explosionHurt = 0;
        totalDamage = 0;
        
        effectDamage = 0;
        
        totalHealing = 0;
        
        maxCombo = 0;
        maxChain = 0;
        timer = 0;
        
        // ResetCombo also reports zero to MissionManager and starts the slide-off tweens for both
        // combo texts.
        ResetChain ();
        ResetCombo();
        
        textCoins.text = GetTotalCoins().ToString("n0");        
    }
    
    public virtual void Update ()
    {
        // Example: velocity.x 100 and deltaTime 0.02 add 0.1 per frame; reverse velocity lowers
        // the distance.
        AddDistance(player.ent.velocity.x * 0.05f * TimerController.deltaTime);
        textDistance.text = string.Format("{0:n0} km",GetDistance());
        
        // Time accumulates only between StartTimer or ResumeTimer and StopTimer.
        if (timerRunning) timer += TimerController.deltaTime;
        
        //cheat
        if (Input.GetKeyDown(KeyCode.B))
        {
            GenerateFlagMan ();
        }
    }

    public virtual void GenerateFlagMan ()
    {
        EnemyManager em = EnemyManager.Instance();
        // Spawn offsets are taken from EnemyManager's position: fixed height 300, 1000 units back
        // in x, 10 closer in z.
        Vector3 spawnPosition = em.transform.position;
        
        spawnPosition.y = 300;
        spawnPosition.x -= 1000;
        spawnPosition.z -= 10;
        
        GameObject bi = (GameObject)Instantiate (flagMan, spawnPosition, Quaternion.identity);
        FlagMan bunesInstance = bi.GetComponent (typeof(FlagMan)) as FlagMan;
        
        // Parented so it moves with EnemyManager's transform.
        bi.transform.parent = em.transform;
        
        bunesInstance.SetDistance (GetDistance ());
    }

    public virtual void GenerateBunesShip ()
    {
        iTween.PunchScale(textDistance.gameObject, new Vector3(1.1f, 1.1f,1),1);
        EnemyManager em = EnemyManager.Instance();
        Vector3 spawnPosition = em.transform.position;
        // Integer overload, so y is a whole number from -80 to 79.
        spawnPosition.y = Random.Range (-80, 80);
        spawnPosition.z += 1;
        GameObject bi = (GameObject)Instantiate (bunesShip, spawnPosition, Quaternion.identity);
        
        bi.transform.parent = em.transform;
        
        Enemy bunesInstance = bi.GetComponent (typeof(Enemy)) as Enemy;
        // Registered with EnemyManager, then given speed 100, max HP 1000, and a SinPath
        // component.
        em.AddEnemy (bunesInstance);
        
        bunesInstance.SetOriginSpeed (100);
        bunesInstance.SetMaxHP (1000);
        
        bi.AddComponent (typeof(SinPath));
    }
    
}
