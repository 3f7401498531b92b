/*
 * Hurts every enemy inside its trigger on each physics step for about one second, and freezes the
 * path and weapon of enemies that have a CustomPath. After that second, Die stops emission. Once
 * the last particle is gone, Update resumes those enemies and destroys the explosion.
 */
using UnityEngine;

public class QigongExplosion : MonoBehaviour {
    float life;
    float lifeTime = 1;
    ParticleSystem smoke;
    int stage = 0;
    public System.Collections.Generic.List<Enemy> enemies;
    float damage;

    public void SetDamage(float _damage) {
        damage = _damage;
    }

    public void Awake () {
        smoke = GetComponent(typeof(ParticleSystem)) as ParticleSystem;
        enemies = new System.Collections.Generic.List<Enemy>();
    }

    public void Update () {
        if (stage == 0) {
            if (life >= lifeTime)
                Die();
            else 
                life += TimerController.deltaTime;
        }
        else if (stage == 1) {
            if (smoke.particleCount == 0) {
                for (int i = 0; i < enemies.Count; i++) {
                    // Enemies destroyed in the meantime compare equal to null and are skipped.
                    if (enemies[i] != null) {
                        enemies[i].EnableWeapon();
                        CustomPath cp = enemies[i].GetComponent(typeof(CustomPath)) as CustomPath;
                        cp.ResumeMove();
                    }
                }
                Destroy(gameObject);
            }
        }
    }

    public void Die() {
        smoke.enableEmission = false;
        stage = 1;
    }

    public void OnTriggerStay(Collider other) {
        if (other.CompareTag("Enemy")) {
            Enemy e = other.gameObject.GetComponent(typeof(Enemy)) as Enemy;
            // Each frozen enemy is recorded once; enemies without a CustomPath are hurt but never
            // frozen or recorded.
            if (!enemies.Contains(e)) {
                CustomPath cp = e.GetComponent(typeof(CustomPath)) as CustomPath;
                if (cp != null) {
                    cp.StopMove();
                    e.DisableWeapon();
                    enemies.Add(e);
                }
            }

            // Damage applies on every stay callback, including during stage 1 while the smoke
            // fades.
            e.Hurt(damage, HurtType.Explosion, WeaponType.PandaCat);
        }
    }

    public void Main () {
    
    }
}
