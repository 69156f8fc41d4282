/// <summary>
/// Plain data for an enemy group: size, two timing values and an enemy template.
/// </summary>
public class EnemiesModel{
	public int size;
	public float timeEnemies;
	public float timeEnemy;
	public EnemyModel enemy;

}
