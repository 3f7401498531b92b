/*
 * Animates a beam through four stages: it stretches to length, thickens to width, flickers around
 * width for duration seconds, then thins to nothing and deactivates. Reaching full width pushes
 * the owning ship back with iTween and shakes the camera, and the end of the flicker moves the
 * ship back to local x 0. Reset restarts the cycle from a zero-length sprite, and while active the
 * trigger hurts the side opposite flag.
 */
using UnityEngine;

public class Positron : MonoBehaviour {
    public int stage = 0;

    public exSprite graphics;
    public float length = 180;
    public float width = 16;
    public float widthRange = 2;
    public float toggle = 0;
    public float duration = 3;
    public CameraController cc;
    public float damage = 5;

    public exSpriteAnimation positronAnimation;

    public GameObject ship;

    public WeaponFlag flag;

    public InputManager im;

    public void Awake() {
        graphics = GetComponent(typeof(exSprite)) as exSprite;
        cc = Camera.main.GetComponent(typeof(CameraController)) as CameraController;
        im = GameObject.Find("InputManager").GetComponent(typeof(InputManager)) as InputManager;
    }

    public void Start() {
        // Starts at zero length and unit height, then stays hidden until Reset fires the beam.
        graphics.scale = new Vector2(0, graphics.scale.y);
        graphics.scale = new Vector2(graphics.scale.x, 1);

        gameObject.SetActive(false);
    }

    public void Reset() {
        gameObject.SetActive(true);
        stage = 0;
        toggle = 0;
        graphics.scale = new Vector2(0, graphics.scale.y);
        graphics.scale = new Vector2(graphics.scale.x, 1);
        positronAnimation.Play("PositronStart");
    }

    /// <summary>
    /// Runs on every physics step while overlapping, so damage is dealt per step rather than once
    /// per contact.
    /// </summary>
    public void OnTriggerStay(Collider other) {

        // Enemy beam
        if (flag == WeaponFlag.Enemy){
        if (other.gameObject.CompareTag("Player")) {
            PlayerController pc = PlayerController.Instance();
            pc.Hurt(damage, HurtType.Beam);
        }
        }
        // Player beam
        else if (flag == WeaponFlag.Player) {
        if (other.gameObject.CompareTag("Enemy")) {
            Enemy e = other.gameObject.GetComponent(typeof(Enemy)) as Enemy;
            e.Hurt(damage, HurtType.Beam, WeaponType.None);
        }
        }
    }

    public void Update() {

        // Growing
        if (stage == 0) {
            // Grows at ten lengths per second, so 180 is reached in about 0.1 s; the last step can
            // overshoot length.
            if (graphics.scale.x < length)
                graphics.scale = new Vector2(graphics.scale.x + length*10 * TimerController.deltaTime, graphics.scale.y);
            else
                stage = 1;
        }
        else if (stage == 1) {
            // Thickens at two widths per second: from 1 to 16 takes about half a second.
            if (graphics.scale.y < width)
                graphics.scale = new Vector2(graphics.scale.x, graphics.scale.y + width*2 * TimerController.deltaTime);
            else {

                // Enemy positron stay a bit further from player
                if (flag == WeaponFlag.Player)
                    iTween.MoveTo(ship, iTween.Hash("time", duration/2, "x",-duration*50, "islocal",true));
                else if (flag == WeaponFlag.Enemy) {
                    // Pushes the ship by duration*50 along local x over half the duration; with
                    // duration 3 that is 150 units in 1.5 s.
                    iTween.MoveTo(ship, iTween.Hash("time", duration/2, "x",duration*50, "islocal",true));

                    // Flap up
                    for (int i=0; i<im.equipSlots.Length; i++) {
                        if (im.equipSlots[i].weaponObj != null)
                            im.equipSlots[i].cat.HitDown();
                    }
                }
                        
                positronAnimation.Play("Positron");
                stage = 2;

                cc.ShakeCamera(5, duration);
            }
        }
        else if (stage == 2) {
            if (toggle < duration) {
                // Jitters the height randomly within ±widthRange of width on each frame until
                // duration has elapsed.
                graphics.scale = new Vector2(graphics.scale.x, width + Random.Range(-widthRange, widthRange));
                toggle += TimerController.deltaTime;
            }
            else {
                iTween.MoveTo(ship, iTween.Hash("time", duration/2, "x",0, "islocal",true));
                positronAnimation.Play("PositronEnd");
                toggle = 0;
                stage = 3;
            }
        }
        else if (stage == 3) {
            // Shrinks at one width per second before deactivating; a slightly negative last height
            // is undone by Reset.
            if (graphics.scale.y > 0)
                graphics.scale = new Vector2(graphics.scale.x, graphics.scale.y - width * TimerController.deltaTime);
            else
                gameObject.SetActive(false);
        }
    }

    public void Main () {
    
    }
}
