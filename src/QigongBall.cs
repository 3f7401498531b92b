/*
 * Homing projectile that Init places and arms; it flies at constant speed toward a living enemy
 * for up to two seconds. It picks a new target whenever its current one can no longer be targeted,
 * and fades out if none is left. Touching its target (or any enemy when it has none), or running
 * out of time, calls Explode. Explode spawns a QigongExplosion carrying the damage from SetDamage;
 * the ball itself hurts nothing. After the smoke clears, Update deactivates or destroys it.
 */
using UnityEngine;

public class QigongBall : MonoBehaviour {
    public Entity ent;
    Entity target;
    Transform myTransfrom;
    public ParticleSystem[] smoke;
    float life;
    float lifeTime = 2;
    Vector3 targetPos;
    Vector3 dir;
    public bool toDestroy = false;
    public GameObject explosionObj;
    int stage = 0;
    float damage;

    public void SetDamage(float _damage) {
        damage = _damage;
    }

    public void SetTarget(Entity _ent) {
        target = _ent;
    }

    public void Awake() {
        ent = GetComponent(typeof(Entity)) as Entity;
        myTransfrom = transform;
    }

    public void Init(Transform _t) {
        gameObject.SetActive(true);
        ent.alive = true;
        myTransfrom.position = _t.position + new Vector3(0,0,-0.1f);
        life = 0;
        StartEmit();
        stage = 0;
        collider.enabled = true;
    }

    public bool HasTarget() {
        return target != null;
    }

    public void Start () {
    }

    public void SearchTarget() {
        EnemyManager em = EnemyManager.Instance();
        System.Collections.Generic.List<Enemy> enemies = em.GetEnemyList();
        // The loop keeps overwriting target, so the last alive enemy in the list wins.
        target = null;
        for (int i = 0; i < enemies.Count; i++) {
            if (enemies[i].ent.alive) target = enemies[i].ent;
        }

        // With no enemy alive it fades out as Explode does, but spawns no explosion.
        if (target == null) {
            stage = 1;
            ent.velocity = new Vector3(0,0,0);
            StopEmit();
            collider.enabled = false;
        }
    }

    public void StopEmit () {
        for (int i = 0; i < smoke.Length; i++) 
            smoke[i].enableEmission = false;
    }

    /// <summary>
    /// True only when every smoke system is empty; an empty smoke array counts as finished.
    /// </summary>
    public bool EmitFinish() {
        for (int i = 0; i < smoke.Length; i++) 
        if (smoke[i].particleCount > 0)
            return false;
        return true;
    }

    public void StartEmit() {
        for (int i = 0; i < smoke.Length; i++) 
            smoke[i].enableEmission = true;
    }

    public void Update() {
        // There is no return here, so the stage logic below still runs in the frame the object is
        // disabled.
        if (!ent.alive) {
            if (toDestroy)
                Destroy(gameObject);
            else
                gameObject.SetActive(false);
        }

        if (stage == 0) {
            // Returning right after Explode keeps this frame from setting a new velocity.
            if (life >= lifeTime) {
                Explode();
                return;
            }
            else
                life += TimerController.deltaTime;

            if (target != null && target.CanTarget()) {
                targetPos = target.myTransform.position;

                dir = targetPos - ent.myTransform.position;
                dir.z = 0;
                // Fixed speed of 600 units per second, straight at the target's current position.
                ent.velocity = dir.normalized * 600;
            }
            else SearchTarget();
        }
        else if (stage == 1) {
            if (EmitFinish()) {
                ent.alive = false;
                target = null;
            }
        }
    }

    public void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Enemy")) {
            Enemy e = other.gameObject.GetComponent(typeof(Enemy)) as Enemy;

            if (target != null && target.CanTarget()) {
                if (target.gameObject == other.gameObject) {
                    Explode();
                }
            }
            else Explode();
        }
    }

    public void Explode () {
        stage = 1;
        ent.velocity = new Vector3(0,0,0);
        StopEmit();
        collider.enabled = false;

        QigongExplosion qe = ((GameObject)Instantiate(explosionObj, transform.position, Quaternion.identity)).GetComponent(typeof(QigongExplosion)) as QigongExplosion;
        qe.SetDamage(damage);
        qe.transform.parent = EnemyManager.Instance().transform;
    }

    public void Main () {
    
    }
}
