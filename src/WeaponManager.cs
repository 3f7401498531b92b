/*
 * Owns the weapon (cat) table and the in-game weapon slots. GetState, GetCatDps and
 * CreateWeaponPreview index weapons by casting WeaponType to int, so they assume entry n holds the
 * type with value n; GetWeapon instead searches by the type field. GameStart enables slots for the
 * current ship's count and primes their cooldowns, and GameOver empties and disables every slot.
 * Instance finds the scene object once and caches it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// WeaponManager
/// WeaponManager.cs
/// Weapons System Kit
/// 
/// This class handles all the weapons in the game, their creation and deletion, which weapon is to be used by the player, etc.
/// Also this class stores the unlockable weapons which can be unlocked by the player using the Coins collected in the game.
/// Call 'Instance()' directly (without calling 'GetComponent') in order to (you guess it) get the Instance.
/// </summary>
[System.Serializable]
public class WeaponManager : MonoBehaviour
{
    [System.NonSerialized]
    static private WeaponManager instance;
    public Weapon[] weapons;
    public List<WeaponType> equipedWeapons;
    public WeaponSlot[] slots;
    public WeaponType test;

    public bool testing;//直接进入游戏

    public bool damageTest;
    public float catLife;//角色生命

    public int upgradeExp;

    public bool catsMoodOn;//角色心情开关 true 开启 false 关闭

    public GameObject rankUpParticle;

    public int catMaxLevel;//角色最大级

    private AudioManager am;
    private InputManager im;
    private EnemyManager em;
    private Database data;
    private TutorialManager tm;

    public bool levelLock;

    public bool throwCatOff;
    public bool replaceCatOff;
    public bool throwEquipCatOff;



    static public new WeaponManager Instance()
    {
        if (instance == null)
            instance = FindObjectOfType(typeof(WeaponManager)) as WeaponManager;
        return instance;
    }

    public new virtual void Awake()
    {
        am = AudioManager.Instance();
        im = InputManager.Instance();
        em = EnemyManager.Instance();
        data = Database.Instance();
        tm = TutorialManager.Instance();
    }

    public new virtual void Start()
    {

    }

    public new virtual ItemState GetState(WeaponType _type)
    {
        return weapons[(int)_type].itemState;
    }

    public new virtual void GameStart()
    {
        // 进入游戏，根据当前船只，设置武器的冷却时间

        int shipID = GameManager.Instance().GetCurShipID();
        var data = this.data.GetShipByID(shipID);//返回一个ship class类型，包含了此id船只的各种属性

        int slots = data.slots;//可用武器位：具体数值0，1，2

        // Every slot is disabled first, so slots beyond the ship's count stay off.
        for (int i = 0; i < this.slots.Length; i++)
        {
            this.slots[i].SetEnabled(false);//初始化武器的所有状态为false，每次进入的时候
        }

        // Slots are enabled in order until the ship's count runs out. For example, a count of 2
        // enables slots 0 and 1. A count of 0 or 1 enables only slot 0, because the count is
        // checked after enabling.
        for (int i = 0; i < this.slots.Length; i++)
        {
            this.slots[i].Empty();
            this.slots[i].SetEnabled(true);
            
			//具体船只的具体武器位，装备武器后一段时间才能发射炮弹
			this.slots[i].interval = data.coldDown;
			this.slots[i].toggle = this.slots[i].interval;
            
			
            slots--;
            if (slots <= 0)//0 1 2，装备武器开启一个
                return;
        }
    }

    public new virtual void GameOver()
    {
        for (int i = 0; i < this.slots.Length; i++)
        {
            this.slots[i].Empty();
            this.slots[i].alive = false;
        }
    }


    public new virtual void Update()
    {
        // While damageTest is set, EnemyManager's alive flag is forced false every frame.
        if (damageTest)
            em.alive = false;
    }


    public new virtual void DamageTest()
    {
        int length = 0;
            length = 0;
        int type = 9;
        
        // Overwrites the equipped types with consecutive values starting at 9. For example, three
        // equipped entries become 9, 10 and 11.
        for (length = 0; length < equipedWeapons.Count; length++)
        {
            equipedWeapons[length] = (WeaponType)type;
            type++;
        }

    }

    public new virtual void RandomMood()
    {
        int len = 0;

        len = 0;
        // Gives every weapon a random moodPoint in [0,1], which also sets its mood through
        // SetMoodPoint.
        for (len = 0; len < weapons.Length; len++)
        {
            float numberChange = UnityEngine.Random.value;
            weapons[len].SetMoodPoint(numberChange);
        }
    }


    //获取到剩余的猫数量
    public new virtual int GetCatRemain()
    {
        // Counts every weapon whose state is not Bought.
        return weapons.Length - GetCatCount();
    }

    //获取到所有猫的数量
    public new virtual int GetCatCount()
    {
        int catCount = 0;
        
        catCount = 0;
        int catLen = 0;
        
        for (catLen = 0; catLen < weapons.Length; catLen++)
            if (weapons[catLen].itemState == ItemState.Bought)
            catCount++;
        
        return catCount;
    }


    //获取具体武器的具体等级可发射出multiple fists的数量=DPS值
    public new virtual float GetCatDps(WeaponType _type, int _level)
    {
        // _level indexes levelup directly, so it must lie in 0..Length-1.
        return weapons[(int)_type].levelup[_level].dps;
    }

    //获取到武器的dps值
    public new virtual float GetCatDps(WeaponType _type)
    {
		return weapons[(int) _type].levelup[weapons[(int) _type].GetLevel()].dps;
    }

    //获取到武器的下一级的dps值
    public new virtual float GetCatNextDps(WeaponType _type)
    {
        int curLevel = weapons[(int)_type].GetLevel() + 1;
        // Clamped to catMaxLevel, so at that cap the current level's dps is returned.
        curLevel = Mathf.Clamp(curLevel, 0, catMaxLevel);
        return weapons[(int)_type].levelup[curLevel].dps;
    }


    //刷新装备武器
    public new virtual void RefreshSlots()
    {
        int len2 = 0;

        len2 = 0;
        for (len2 = 0; len2 < slots.Length; len2++)
        {
            // Slots whose objects are inactive in the hierarchy are skipped.
            if (slots[len2].gameObject.activeInHierarchy)//如果处于活动状态
                slots[len2].Refresh();
        }
    }

	//检查新添加的武器
    public new virtual bool CheckNew()
    {
        // Returns true as soon as any bought weapon has a nonzero newGet. Weapons that are not
        // bought are ignored.
        int newLen = 0;
        
        for (newLen = 0; newLen < weapons.Length; newLen++)
        {
			//购买状态
			if(weapons[newLen].itemState == ItemState.Bought)
				//新增
				if(weapons[newLen].newGet != 0)
					return true;
        }
        
        return false;
    }

    //获取具体武器
    public new virtual Weapon GetWeapon(WeaponType _type)
    {
        int len = 0;
        
        len = 0;
        
        for (len = 0; len < weapons.Length; len++)
            if (weapons[len].type == _type)
                return weapons[len];
        
        return null;
    }

    //创建武器，预览
    public new virtual GameObject CreateWeaponPreview(WeaponType _type, int _level)
    {
        int level = _level;
        // Instantiates the weapon's attack preview, then applies the level to the first
        // CatController found on it or its children. At least one CatController must be present.
        GameObject attackPreview = UnityEngine.Object.Instantiate(weapons[(int)_type].GetAttakPreview()) as GameObject;//攻击预览
        Component[] cats = attackPreview.transform.GetComponentsInChildren(typeof(CatController)); 
        
        CatController cat = (CatController)cats[0];
        cat.LevelUp(level);//设置攻击级别
        
        return attackPreview;
    }

	
	

	//重置
    public new virtual void Reset()
    {
        // Clears every weapon's newGet, so CheckNew returns false until a flag is set again.
        int gacha = 0;

        gacha = 0;
        for (gacha = 0; gacha < weapons.Length; gacha++)
            weapons[gacha].newGet = 0;
    }
}
