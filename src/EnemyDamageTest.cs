using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Balancing aid: with test on, logs for each spawned enemy its HP and how long it lived.
/// </summary>
[System.Serializable]
public class EnemyDamageTest : MonoBehaviour
{
	public bool test;

	private List<Enemy> enemies = new List<Enemy>();
	private List<EnemyType> types = new List<EnemyType>();
	private List<float> maxHPs = new List<float>();
	private List<float> spawnTimes = new List<float>();

	public virtual void AddEnemey(Enemy _enemy)
	{
		enemies.Add(_enemy);
		types.Add(_enemy.type);
		maxHPs.Add(_enemy.maxHP);
		spawnTimes.Add(Time.time);
	}

	public virtual void Update()
	{
		for (int i = enemies.Count - 1; i >= 0; i--)
		{
			if (enemies[i] != null)
				continue;
			Debug.Log(types[i] + " HP " + maxHPs[i] + " gone after " + (Time.time - spawnTimes[i]) + " s");
			enemies.RemoveAt(i);
			types.RemoveAt(i);
			maxHPs.RemoveAt(i);
			spawnTimes.RemoveAt(i);
		}
	}
}
