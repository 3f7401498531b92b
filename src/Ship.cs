/*
 * Holds the player ship's health and wires its weapon and optional skill to the on-screen buttons.
 * Start creates the skill from the player's item and binds fire and skill to button releases; in
 * endless modes it also builds subships. LevelUp fills HP, Hurt and Heal change it, and Update
 * shows smoke and lightning as HP falls. Die disables the ship and hides its helpers, Reborn
 * restores full HP and re-arms, and RebornFinish rebuilds the subships. Touching a non-ghost enemy
 * hurts the player through PlayerController and kills that enemy.
 */
using UnityEngine;

public class Ship : MonoBehaviour {

    public ExplosionGenerator explosion;
    
    public int id;
    public ShipData ship;

    public float HP;
    public float maxHP;

    public ParticleEmitter smoke;
    public ParticleEmitter lightning1;
    public ParticleEmitter lightning2;

    ColorFlash cf;

    public ShipSkill fire;
    public ShipSkill skill;
    public Entity ent;

    public SubshipInfo[] subshipInfos;
    public SecondaryShipPos comboshipPos;

    Subship[] subships;
    public ComboShip comboShip;

    /// <summary>
    /// Returns false only when damage pushes HP below zero, clamping it to 0; HP 10 hit for 10 ends
    /// at 0 and returns true, while a hit for 11 returns false.
    /// </summary>
    public bool Hurt(float _damage, HurtType _type) {
        if (cf != null) cf.Flash();

        HP -= _damage;
        if (HP < 0) {
            HP = 0;
            return false;
        }
        return true;
    }

    public void DisableCollider() {
        collider.enabled = false;
    }

    public void Heal(float _point) {
        // Clamped to maxHP: HP 90 of 100 healed by 20 becomes 100.
        if (HP < maxHP) HP = Mathf.Min(HP + _point, maxHP);
    }

    public void Awake() {
        Component c = GetComponent(typeof(ColorFlash));
        if (c != null) cf = c as ColorFlash;

        ent = GetComponent(typeof(Entity)) as Entity;
    }

    public void Start () {
        ShipSkillType skillType = Database.Instance().player.item;
        if (skillType != ShipSkillType.None) {
            // The skill enum value indexes shipSkills directly, so the list order must follow the
            // enum.
            ShipSkillData sk = Database.Instance().shipSkills[(int)skillType];

            PlayerController.Instance().skillBtn.gameObject.SetActive(true);

            // Spawned 1 unit lower on z than the ship and parented to it, so it moves with the
            // ship.
            skill = ((GameObject)Instantiate(sk.skillObj, transform.position + new Vector3(0,0,-1), Quaternion.identity)).GetComponent(typeof(ShipSkill)) as ShipSkill;
            skill.transform.parent = transform;
            skill.button = PlayerController.Instance().skillBtn;
            PlayerController.Instance().skillBtn.btn.releaseFunc = new CallableAction(FireSkill);
            skill.LevelUp(sk.level);
            skill.button.SetIcon(skill.icon);
        }
        else {
            PlayerController.Instance().skillBtn.gameObject.SetActive(false);
        }

        // This runs after the branch above, so in the tutorial the skill button stays hidden even
        // when a skill exists.
        if (TutorialManager.Instance().InTutorial(TutorialStage.Gameplay))
            PlayerController.Instance().skillBtn.gameObject.SetActive(false);

        fire.button = PlayerController.Instance().fireBtn;
        PlayerController.Instance().fireBtn.btn.releaseFunc = new CallableAction(FireWeapon);
        // fire is already assigned on the ship; here it is only bound to the fire button and
        // levelled by the ship data's levelDamage.
        fire.LevelUp(ship.levelDamage);

        ent.alive = true;

        fire.button.SetIcon(fire.icon);

        // Subships exist only in the two endless modes; Die and RebornFinish use the same check.
        if (EnemyManager.Instance().GetCurLevel().mode == GameMode.Endless ||
            EnemyManager.Instance().GetCurLevel().mode == GameMode.RunEndless)
            InitSubship();
    }

    public void FireWeapon() { 
        MissionManager.Instance().ReportCannonFired();
        fire.openFunc.Call(new object[0]);
    }
    
    public void FireSkill() { 
        skill.openFunc.Call(new object[0]);
    }

    // Update is called once per frame
    public void Update () {
        // The three checks run in order and later ones override: at 10% HP the second turns
        // lightning off and the third turns it back on, so smoke and lightning both end up on.
        if (HP >= maxHP * 0.5f) {
            if (lightning1 != null && lightning2 != null) {
                lightning1.emit = false;
                lightning2.emit = false;
            }
            if (smoke != null) smoke.emit = false;
        }
        if (HP < maxHP * 0.5f) {
            if (lightning1 != null && lightning2 != null) {
                lightning1.emit = false;
                lightning2.emit = false;
            }
            if (smoke != null) smoke.emit = true;
        }
        if (HP < maxHP * 0.2f) {
            if (lightning1 != null && lightning2 != null) {
                lightning1.emit = true;
                lightning2.emit = true;
            }
            if (smoke != null) smoke.emit = true;
        }
    }

    public void Die() {
        collider.enabled = false;
        ent.alive = false;
        if (fire != null) fire.gameObject.SetActive(false);
        if (skill != null) skill.gameObject.SetActive(false);  

        explosion.gameObject.SetActive(true);

        if (EnemyManager.Instance().GetCurLevel().mode == GameMode.Endless ||
            EnemyManager.Instance().GetCurLevel().mode == GameMode.RunEndless)
            HideSubship();
        HideComboShip();
    }

    public void Reborn() {
        collider.enabled = true;
        ent.alive = true;
        HP = maxHP;
        if (fire != null) fire.rebornFunc.Call(new object[0]);
        if (skill != null) skill.rebornFunc.Call(new object[0]);

        WeaponManager.Instance().RefreshSlots();
    }

    public void RebornFinish() {
        if (EnemyManager.Instance().GetCurLevel().mode == GameMode.Endless ||
            EnemyManager.Instance().GetCurLevel().mode == GameMode.RunEndless)
            InitSubship();
    }

    public void OnTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("Enemy")) {
            Enemy e = other.gameObject.GetComponent(typeof(Enemy)) as Enemy;

            if (!e.ghost) {
                // Hurts through PlayerController rather than this class's Hurt, then sets the
                // enemy's HP to -1.
                PlayerController.Instance().Hurt(e.GetHitHurt(), HurtType.Explosion);
                e.HP = -1;

                MissionManager.Instance().ReportEnemyCollision(e.type);
            }
        }
    }

    public void LevelUp() {
        // The tutorial uses a fixed 1440 HP instead of the level table.
        if (TutorialManager.Instance().InTutorial(TutorialStage.Gameplay)) {
            maxHP = 1440;
            HP = maxHP;
        }
        else {
            maxHP = ship.GetHPByLevel(GameManager.Instance().GetCurShipLevel());
            HP = maxHP;
        }
    }

    public void InitSubship() {
        Database db = Database.Instance();
        // Below player level 3 no subships are built; HideSubship and HideComboShip use the same
        // check.
        if (db.GetPlayerLevel() < 3) return;

        int count = 0;
        // Old subships are destroyed first, so repeated calls such as the one from RebornFinish
        // don't stack copies.
        if (subships != null) {
            for (int i = 0; i < subships.Length; i++) 
                if (subships[i] != null) Destroy(subships[i].gameObject);
            subships = null;
        }
        // Sized by ship.catsAndSubShips but indexed into subshipInfos as well, so subshipInfos
        // needs at least as many entries.
        subships = new Subship[ship.catsAndSubShips.Length];
        GameObject go = null;
        for (int i = 0; i < ship.catsAndSubShips.Length; i++) {
            if (subshipInfos[i].type == SubshipType.Weapon) {
                // Weapon slots fill in order until the ship's weapon subship count is reached;
                // with a count of 2 and three weapon slots, the third stays empty.
                if (count >= ship.GetSubShipNum(SubshipType.Weapon)) continue;
                
                count++;
                // Prefab indexes 0, 1 and 2 are used for the weapon, repair and gold subships.
                go = Instantiate(db.subshipPrefab[0]) as GameObject;
                go.transform.parent = transform;
                subships[i] = go.GetComponent(typeof(Subship)) as Subship;
                subships[i].ship = this;
                subships[i].Init(subshipInfos[i].posInfo);
            }
            else if (subshipInfos[i].type == SubshipType.Repair) {
                // Repair and gold subships are built only when their count is exactly 1, one in
                // each matching slot.
                if (ship.GetSubShipNum(SubshipType.Repair) != 1) continue;
                go = Instantiate(db.subshipPrefab[1]) as GameObject;
                go.transform.parent = transform;
                subships[i] = go.GetComponent(typeof(Subship)) as Subship;
                subships[i].ship = this;
                subships[i].Init(subshipInfos[i].posInfo);
            }
            else if (subshipInfos[i].type == SubshipType.Gold) {
                if (ship.GetSubShipNum(SubshipType.Gold) != 1) continue;
                go = Instantiate(db.subshipPrefab[2]) as GameObject;
                go.transform.parent = transform;
                subships[i] = go.GetComponent(typeof(Subship)) as Subship;
                subships[i].ship = this;
                subships[i].Init(subshipInfos[i].posInfo);
            }
        }
    }

    public void HideSubship() {
        if (Database.Instance().GetPlayerLevel() < 3) return;

        int count = 0;
        // Relies on InitSubship having filled subships, and repeats its selection so that the same
        // entries are hidden.
        for (int i = 0; i < subships.Length; i++) {
            if (subships[i] != null) {
                if (subshipInfos[i].type == SubshipType.Weapon) {
                    if (count >= ship.GetSubShipNum(SubshipType.Weapon)) continue;
                    
                    count++;
                    subships[i].Hide();

                }
                else if (subshipInfos[i].type == SubshipType.Repair) {
                    if (ship.GetSubShipNum(SubshipType.Repair) != 1) continue;
                    subships[i].Hide();
                }
                else if (subshipInfos[i].type == SubshipType.Gold) {
                    if (ship.GetSubShipNum(SubshipType.Gold) != 1) continue;
                    subships[i].Hide();
                }
            }
        }
    }

    public void InitComboShip(WeaponType _weaponType) {
        comboShip.SetWeapon(_weaponType);
        comboShip.Init(comboshipPos);
    }

    public void HideComboShip() {
        if (Database.Instance().GetPlayerLevel() < 3) return;
        comboShip.Hide();
    }

    public void Main () {
    
    }
}
