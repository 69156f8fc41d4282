using System.Collections.Generic;

/// <summary>
/// A group of enemy batches in a wave, spawned after waiting time seconds.
/// </summary>
public class GroupEnemiesModel
{
    public float time;
    public List<EnemiesModel> enemies;
}
