using UnityEngine;

/// <summary>
/// Chain of explosions over the wrecked ship, run when Ship.Die activates it. alive stays true
/// until the last blast; then the continue countdown starts.
/// </summary>
[System.Serializable]
public class ExplosionGenerator : MonoBehaviour
{
	public bool alive = true;
	public ParticleEmitter boom;
	public int count = 6;
	public float interval = 0.2f;
	public float range = 40;

	private int done;
	private float toggle;

	public virtual void OnEnable()
	{
		done = 0;
		toggle = 0;
	}

	public virtual void Update()
	{
		if (!alive)
			return;
		toggle += TimerController.deltaTime;
		if (toggle < interval)
			return;
		toggle -= interval;
		if (done < count)
		{
			boom.transform.localPosition = new Vector3(Random.Range(-range, range), Random.Range(-range, range), -1);
			boom.Emit();
			AudioManager.Instance().PlayExplosion();
			done++;
		}
		else
			alive = false;
	}

	/// <summary>
	/// Ready for the next death after a revive.
	/// </summary>
	public virtual void Reset()
	{
		alive = true;
		gameObject.SetActive(false);
	}
}
