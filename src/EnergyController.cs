/*
 * Runs an energy skill. When the skill fires, every cat in the input manager's equip slots gets
 * full energy, and a heart is spawned above it.
 */
using UnityEngine;
public class EnergyController : MonoBehaviour {
	public int stage;
	
	public AudioClip energySound;
	
	public ShipSkill skill;
	public float baseInterval = 2;
	
	public GameObject heartPrefab;
	public void Awake () {
		if (skill!=null){
			skill.levelUpFunc = new CallableAction(LevelUp);
			skill.openFunc = new CallableAction(Open);
			skill.rebornFunc = new CallableAction(Reborn);
		}
	}
	
	public void GenerateHeart (Vector3 _pos) {
		GameObject.Instantiate(heartPrefab, _pos, Quaternion.identity);
	}
	
	public void Open () {
		if (skill.Fire ()) {
			AudioManager.Instance().PlaySFX(energySound);
			InputManager inman = InputManager.Instance();
			for (int i=0; i<inman.equipSlots.Length; ++i) {
				CatController cc = inman.equipSlots[i].cat;
				// Empty equip slots are skipped.
				if (cc!=null){
					cc.FullEnergy ();
					// The heart is placed 10 units above the cat and 0.5 lower on z.
					GenerateHeart(cc.transform.position + new Vector3(0,10,-0.5f));
				}
			}
		}
	}
	
	public void Start () {
	}
	
	public void Reborn () {
		gameObject.SetActive(true);
	}
	
	public void LevelUp () {
		// Only the skill interval changes on level-up.
		skill.interval = baseInterval;
	}
}
