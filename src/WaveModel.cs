/*
 * Holds one wave as a list of enemy group models.
 */
using System.Collections.Generic;
public class WaveModel{

	public List<GroupEnemiesModel> enemies;
}
