/*
 * Destroys itself when hit by its weak hurt type; Hurt ignores the damage amount, and maxHP and HP
 * are not read here.
 */
using UnityEngine;

public class Protection : MonoBehaviour {
    public HurtType weak;
    public int maxHP = 40;
    public int HP;

    public void Start () {
    
    }

    public void Hurt(int _damage, HurtType _type) {
        if (weak == _type) Explode();    
    }

    public void Explode () {
        Destroy(gameObject);
    }

    // Update is called once per frame
    public void Update () {
    
    }

    public void Main () {
    
    }
}
