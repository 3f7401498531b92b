/// <summary>
/// EnemyStatus.status values, saved as ints. A type never met reads 0, so it is NEW.
/// </summary>
public static class TypeStatus
{
	public const int NEW = 0;
	public const int OLD = 1;
}
