/*
 * Runs a boss part with a weapon that comes back after being destroyed. It takes double damage
 * while frozen. When HP drops below zero it explodes, turns off its collider and weapon and turns
 * red. After rebornInterval seconds down it gets back full HP, its collider, its weapon and its
 * health bar. Update and Hurt here do not call the base Enemy versions, and LevelUp only sets
 * weapon damage for the part's kind.
 */
using UnityEngine;

[System.Serializable]
public class EnemyBossPart : Enemy{
    private float rebornToggle;
    public float rebornInterval;
    
    public GameObject weaponObj;
    
    public BossPart part;
    
    public EnemyBossPart()
    {
        rebornInterval = 10f;
    }

    public override void Start(){
        base.Start();
        // Shows the bar's parent, which Update hides when the part dies and shows again when it
        // returns.
        if(bar != null)
            bar.transform.parent.gameObject.SetActive(true);
    }
    
    public override void LevelUp(float _level){
        if(part == BossPart.MachineGun){
            var mcs = weaponObj.GetComponent(typeof(MachineGunController))as MachineGunController;
            // At level 3 the machine gun gets 20+15 = 35 damage. The missile branch gives 100+30 =
            // 130.
            mcs.damage = 20+_level*5f;
        }else if(part == BossPart.Missile){
            var mls = weaponObj.GetComponent(typeof(MissleLauncherController))as MissleLauncherController;
            mls.damage = 100+_level*10f;
        }
    }
    
    public override void Hurt(float _damage, HurtType _type, WeaponType _weapon){
        // Hits are ignored when CheckDistance returns true or while time is paused.
        if(CheckDistance())
            return;
        
        if(Time.timeScale == 0)
            return;
        
        float factor = 1f;
        
        // A freeze hit resets the freeze timer and tints the part blue. Other hits flash it only
        // when it is not frozen.
        if(_type == HurtType.Freeze){
            freezeToggle = 0f;
            freezing = true;
            SetColor(Color.blue);    
        }else if(!freezing)
            Flash();
 		
        if(freezing)
          factor = 2f;
        else
          factor = 1f;
        // A 10 damage hit on a frozen part removes 20 HP.
        HP -= _damage*factor;
        
        if(bar!=null)
            bar.SetValue(HP/maxHP);
    
        // The score manager gets the damage before the freeze factor is applied.
        ScoreManager.Instance().Damage(_damage,_type);
    }
    
    public override void Update(){
        if(ent.alive){
    	    // colorLerp falls by 5 per second, so starting from 1 a tint fades in 0.2 seconds.
    	    // UpdateColor runs on the last step too.
    	    if(colorLerp>0){   
    	        colorLerp -= TimerController.deltaTime*5;
    	        if(colorLerp <=0){
    	            colorLerp = 0;
    	            UpdateColor();   
    	        }else
    	            UpdateColor();
    	    }
    	    	
            if(HP<0){
                HP = 0;
                Explode();
                ent.alive = false;
                collider.enabled = false;
                weaponObj.SetActive(false);
                SetColor(Color.red);
                
                if(bar != null)
                    bar.transform.parent.gameObject.SetActive(false);
            }
        }else{
            // rebornToggle goes back to 0 on return, so each death waits the full interval.
            if(rebornToggle<rebornInterval){
                rebornToggle += TimerController.deltaTime;
            }else{
                SetColor(Color.white);
                HP = maxHP;
                collider.enabled = true;
                weaponObj.SetActive(true);
                ent.alive = true;
                rebornToggle = 0f;
                if(bar != null){
                    bar.transform.parent.gameObject.SetActive(true);
                    bar.SetValue(HP/maxHP);
                }
            }
        }

    }

}
