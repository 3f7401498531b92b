/*
 * Enemy that runs the base setup and caches its Entity, but overrides Update to do nothing.
 */
using UnityEngine;

public class PreviewEnemy : Enemy {
    public override void Start() {
        base.Start();
        ent = GetComponent(typeof(Entity)) as Entity;
    }

    public override void Update() {
        
    }
}
