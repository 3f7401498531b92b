/*
 * Drives a missile that Reset arms at a launch transform. Update speeds it along a fixed
 * direction, or toward a live target, until a trigger hit or its lifetime calls Explode. Explode
 * moves it to a second stage that stops it and waits for the smoke to clear; Update then
 * deactivates or destroys the object. flag picks both the default flight direction and the tags it
 * can hit. UpdateTarget sets direction, angle and lifetime from startPos, and GetPathPos maps
 * elapsed time onto that line.
 */
using UnityEngine;

public class Missle : MonoBehaviour {
    public Entity target;
    float life;
    public float lifeTime = 1;
    public float damage = 50;
    public Entity ent;
    /// <summary>
    /// 0 while flying, 1 after Explode while the smoke trail fades out.
    /// </summary>
    int stage = 0;
    public GameObject head;
    public WeaponFlag flag;
    public bool toDestroy = false;
    public GameObject boom;
    Vector3 targetPos;
    public ParticleEmitter smoke;
    float targetRotation;
    public AudioClip explodeClip;
    Transform myTransform;
    Vector3 startPos;
    float angle;
    Vector3 dir;
    float offset;

    public void Awake() {
        ent = GetComponent(typeof(Entity)) as Entity;
        myTransform = transform;
    }

    public void Start () {
    
    }

    public void Reset(Transform t) {
        gameObject.SetActive(true);
        head.SetActive(true);
        life = 0;
        ent.alive = true;
        ent.myTransform.position = t.position + new Vector3(0,0,-0.1f);
        ent.myTransform.rotation = t.rotation;
        ent.velocityOff = false;
        lifeTime = 1;
        collider.enabled = true;
        stage = 0;
        smoke.emit = true;

        // startPos is the origin for UpdateTarget and GetPathPos; the dir set below is the flight
        // direction used whenever no target is live.
        startPos = myTransform.position;
        // The int overload of Random.Range excludes 2, so offset ends up as 0 or π.
        offset = Random.Range(0,2);
        offset *= Mathf.PI;

        // move to right
        if (flag == WeaponFlag.Player)
            dir = new Vector3(1,0,0);
        // move to left
        else if (flag == WeaponFlag.Enemy)
            dir = new Vector3(-1,0,0);
    }

    public void SetTarget(Transform _target) {
        // The target is stored as its Entity, so a transform without one leaves target null and
        // the missile flies straight.
        target = _target.GetComponent(typeof(Entity)) as Entity;
    }

    public void OnTriggerEnter(Collider other) {

        // Player Missle
        if (flag == WeaponFlag.Player) {
        if (other.CompareTag("Enemy")) {
            Enemy e = other.gameObject.GetComponent(typeof(Enemy)) as Enemy;

            // With a live, collidable target the missile passes through every other enemy and
            // explodes only on that one; without one it explodes on the first enemy it touches.
            if (target != null && target.alive && target.collider.enabled) {
                if (target.gameObject == other.gameObject) {
                    e.Hurt(damage, HurtType.Shell, WeaponType.MissleLauncher);
                    Explode();
                }
            }
            else {
                e.Hurt(damage, HurtType.Shell, WeaponType.MissleLauncher);
                Explode();
            }

        }
        }
        // Enemy Missle
        else if (flag == WeaponFlag.Enemy) {
            if (other.gameObject.CompareTag("Player")) {
                PlayerController.Instance().Hurt(damage, HurtType.Shell);
                Explode();
            }
            if (other.gameObject.CompareTag("Shield"))
                Explode();
        }
    }

    public Vector3 GetPathPos (float _timer, float _duration) {
        // x runs 0 to 1 over the duration and is squared, so the point eases in: halfway through
        // the time it is a quarter of the way along.
        float x = _timer / _duration;
        Vector3 v = new Vector3();
        Quaternion r = Quaternion.Euler(0,0,angle);
        Vector3 p = startPos;
        Vector3 s = new Vector3 (dir.magnitude * 1, 1,1);
        // The matrix puts the origin at startPos, rotates by angle and stretches x by the target
        // distance; distance 400 and x 0.5 give a point 100 units along the line.
        Matrix4x4 matrix = Matrix4x4.TRS (p, r, s);
        v.x = x * x;
        v.y = 0;
        v.z = 0;
        return matrix.MultiplyPoint(v);
    }

    public void UpdateRotation() {
        Vector3 euler = myTransform.eulerAngles;
        if (ent.velocity.x > 0) euler.z = -Vector3.Angle(ent.velocity, Vector3.up);
            else euler.z = Vector3.Angle(ent.velocity, Vector3.up);
        myTransform.eulerAngles = euler;
    }
    public void UpdateTarget() {
        targetPos = target.myTransform.position;
        dir = targetPos - startPos;
        // Flight time scales with distance: 2600 units gives 2 seconds.
        lifeTime = dir.magnitude / 1300;
        dir.z = 0;

        // Vector3.Angle is unsigned, so dir.y supplies the sign for targets below the x axis.
        if (dir.y > 0) angle = Vector3.Angle(new Vector3(1,0,0), dir);
        else angle = -Vector3.Angle(new Vector3(1,0,0), dir);
    }

    public void Update () {
        // A dead missile is removed here: destroyed when toDestroy is set, otherwise deactivated
        // for reuse.
        if (!ent.alive) {
            if (toDestroy)
                Destroy(gameObject);
            else
                gameObject.SetActive(false);
        }
        else if (stage == 0) {
            // Explode does not leave this branch, so velocity is still set once in the exploding
            // frame; stage 1 zeroes it on the next frame.
            if (life >= lifeTime) 
                Explode();
            else
                life += TimerController.deltaTime;
            
            // Homes on the target's current position each frame; once the target is gone it keeps
            // the last dir, which starts as the horizontal direction from Reset.
            if (target != null && target.alive && target.collider.enabled) {
                targetPos = target.myTransform.position;

				Vector3 toTarget = targetPos - ent.myTransform.position;
				dir = toTarget;
                dir.z = 0;

                // Speed grows linearly with age: at life 0.4 it is 1000 units per second.
                ent.velocity = dir.normalized * 2500 * life;

                // Skipped while velocity is near zero, as on the first frame when life is 0, so
                // targetRotation keeps its previous value.
                if (Mathf.Abs(ent.velocity.x) + Mathf.Abs(ent.velocity.y) > 0.1f)
                if (ent.velocity.x > 0) targetRotation = -Vector3.Angle(ent.velocity, Vector3.up);
                else targetRotation = Vector3.Angle(ent.velocity, Vector3.up);
            }
            else {
                ent.velocity = dir.normalized * 2500 * life;
                if (Mathf.Abs(ent.velocity.x) + Mathf.Abs(ent.velocity.y) > 0.1f)
                if (ent.velocity.x > 0) targetRotation = -Vector3.Angle(ent.velocity, Vector3.up);
                else targetRotation = Vector3.Angle(ent.velocity, Vector3.up);
            }
        }
        else if (stage == 1) {
            ent.velocity = new Vector3(0,0,0);

            // The missile counts as dead only once all its smoke particles are gone.
            if (smoke.particleCount == 0) ent.alive = false;
        }

        // Eases the visible z rotation toward targetRotation at ten times the frame time, taking
        // the shortest way round.
        float newAngle = Mathf.LerpAngle(ent.myTransform.eulerAngles.z, targetRotation, TimerController.deltaTime * 10);
		Vector3 eulerAngles = ent.myTransform.eulerAngles;
		eulerAngles.z = newAngle;
		ent.myTransform.eulerAngles = eulerAngles;
    }

    public void Explode () {
        AudioManager.Instance().PlaySFX(explodeClip);
        head.SetActive(false);
        stage = 1;
        smoke.emit = false;
        // Disabling the collider stops further trigger hits after this one.
        collider.enabled = false;
        
        Instantiate(boom, ent.myTransform.position, Quaternion.identity);
    }

    public void Main () {
    
    }
}
