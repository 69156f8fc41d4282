/// <summary>
/// A tower as its prefab's inspector holds it: its kind, level, damage a hit and seconds between hits.
/// </summary>
[System.Serializable]
public class TowerModel
{
    public int state;
    public int level;
    public float damage;
    public float speed;
}
