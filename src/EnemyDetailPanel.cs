using UnityEngine;

// In-game description of a newly met enemy; the game is paused while it is open, and the enemy
// stops being new once read.
[System.Serializable]
public class EnemyDetailPanel : BasePanel
{
	public EnemyType enemyType = EnemyType.None;
	public exSpriteFont tName;
	public exSpriteFont tDescription;
	private float lastTimeScale = 1;

	public virtual void SetEnemy(Enemy _enemy, int _status)
	{
		enemyType = _enemy.type;
	}

	public virtual void ShowDetail()
	{
		EnemyManager em = EnemyManager.Instance();
		tName.text = Language.Get(enemyType + "_Name", "Enemies");
		tDescription.text = Language.Get(enemyType + "_Description", "Enemies");
		lastTimeScale = Time.timeScale;
		Time.timeScale = 0;
		ShowMenu();
		// No longer new: the detail button is not offered for this enemy again.
		em.enemyStatusDict[enemyType].status = TypeStatus.OLD;
		ProfileManager.Instance().SaveEnemyStatus();
		em.HideNewEnemy();
	}

	public override void HideMenu()
	{
		base.HideMenu();
		Time.timeScale = lastTimeScale;
	}
}
