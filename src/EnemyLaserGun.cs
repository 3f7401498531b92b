/*
 * Turret that stays idle in stage 0 until a Player-tagged collider enters its trigger, and then
 * fires every fireInterval seconds. Each shot looks up the cat slot, plays a sound, hurts the cat
 * in that slot, shows the jetpack firing frame, and turns and stretches a lightning sprite toward
 * the slot for 0.3 seconds. Stage 2 marks a shot in progress, which pauses the timer in Update.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyLaserGun : MonoBehaviour {
	public AudioClip fireClip;
    /// <summary>
    /// Fire timer that keeps its overshoot between shots.
    /// </summary>
    private float toggle;
    
    public float fireInterval;
    public exSpriteAnimation enemyAnimation;
    
    private int stage;
    
    private float actionToggle;
    
    public float actionInterval;
    
    public Transform lighteningObj;
    public exSpriteAnimation lighteningAnimation;
    public exSprite lightening;
    public float damage;
    
    public EnemyLaserGun()
    {
    	fireInterval = 0.5f;
    	actionInterval = 0.5f;
    	damage = 3;
    }
    
    public IEnumerator Fire()
    {
    
    	EquipSlot es = InputManager.Instance().GetCatSlot();
    	
    	if(es!=null)
    		AudioManager.Instance().PlaySFX(fireClip);
    	else
    		yield break;
    		
        if(es.cat != null)
            es.cat.Hurt(damage);
    
        stage = 2;
        enemyAnimation.SetFrame("Jetpack", 1);
        
        lighteningObj.gameObject.SetActive(true);
        
        LightenningToTarget(es.transform);
        
        yield return new WaitForSeconds(0.3f);

        stage = 1;
        enemyAnimation.SetFrame("Jetpack", 0);
        lighteningObj.gameObject.SetActive(false);
    }
    
    public virtual void LightenningToTarget(Transform _target)
    {
    	lightening.gameObject.SetActive(true);
    	
    	Vector3 offset = _target.position - lighteningAnimation.transform.position;
    	
    	// Vector3.Angle gives 0 to 180 degrees from straight up with no sign. The x test picks the
    	// side, using negative z for targets to the right.
    	float angle = Vector3.Angle(offset, Vector3.up);	
    	
    	Vector3 euler = lighteningObj.eulerAngles;
    	if(offset.x>0)
    		euler.z = -angle;
    	else
    		euler.z = angle;
    	lighteningObj.eulerAngles = euler;
    		
    	// Length scales at 0.002 per unit, so a target 500 units away gives width 1, and the
    	// height is then set equal to the width.
    	float width = offset.magnitude*0.002f;   	
    	Vector2 scale = lightening.scale;
    	scale.x = width;
    	lightening.scale = scale;
    	
	  	float scX = lightening.scale.x;
	  	scale = lightening.scale;
	    scale.y = scX;
	    lightening.scale = scale;

        lighteningAnimation.PlayDefault();
    }
    
    public virtual void Update(){
    	if(stage==1){
            if(toggle<fireInterval){
                toggle += TimerController.deltaTime;
            }else{
                toggle += TimerController.deltaTime;
                toggle -= fireInterval;
                StartCoroutine(Fire());
            }		
    	}    	
    }
    
    public virtual void OnTriggerEnter(Collider _other) {
        // Only the first contact turns the gun on, and later entries are ignored.
        if(stage != 0)
        	return;
        	
        if(_other.CompareTag("Player")){
        	//active enemy when cat is closed
            stage = 1;
        }
    }
    
	public virtual void Main () {}
}
