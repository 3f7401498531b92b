using UnityEngine;

/// <summary>
/// A mud enemy. After a revive every one is cleared with Die(), bosses' mud included.
/// </summary>
[System.Serializable]
public class EnemyMud : Enemy
{
}
