using System.Collections.Generic;

/// <summary>
/// The waves of each map, made by build(waves, size, kinds).
/// </summary>
public class InitMapData
{
    /// <summary>
    /// From map2 on, maps mostly share their arguments in pairs, so each pair gets identical waves.
    /// </summary>
    public static List<WaveModel> map1()
    {
        return build(3, 2, 1);
    }

    public static List<WaveModel> map2()
    {
        return build(4, 2, 1);
    }

    public static List<WaveModel> map3()
    {
        return build(4, 2, 1);
    }

    public static List<WaveModel> map4()
    {
        return build(5, 3, 2);
    }

    public static List<WaveModel> map5()
    {
        return build(5, 3, 2);
    }

    public static List<WaveModel> map6()
    {
        return build(6, 3, 2);
    }

    public static List<WaveModel> map7()
    {
        return build(6, 3, 2);
    }

    public static List<WaveModel> map8()
    {
        return build(7, 4, 3);
    }

    public static List<WaveModel> map9()
    {
        return build(7, 4, 3);
    }

    public static List<WaveModel> map10()
    {
        return build(8, 4, 3);
    }

    public static List<WaveModel> map11()
    {
        return build(8, 4, 3);
    }

    public static List<WaveModel> map12()
    {
        return build(9, 5, 4);
    }

    public static List<WaveModel> map13()
    {
        return build(9, 5, 4);
    }

    public static List<WaveModel> map14()
    {
        return build(10, 5, 4);
    }

    public static List<WaveModel> map15()
    {
        return build(10, 5, 4);
    }

    public static List<WaveModel> map16()
    {
        return build(11, 6, 5);
    }

    public static List<WaveModel> map17()
    {
        return build(11, 6, 5);
    }

    public static List<WaveModel> map18()
    {
        return build(12, 6, 5);
    }

    public static List<WaveModel> map19()
    {
        return build(12, 6, 5);
    }

    public static List<WaveModel> map20()
    {
        return build(13, 7, 6);
    }

    public static List<WaveModel> map21()
    {
        return build(13, 7, 6);
    }

    public static List<WaveModel> map22()
    {
        return build(14, 7, 6);
    }

    public static List<WaveModel> map23()
    {
        return build(14, 7, 6);
    }

    public static List<WaveModel> map24()
    {
        return build(15, 8, 6);
    }

    public static List<WaveModel> map25()
    {
        return build(15, 8, 6);
    }

    public static List<WaveModel> map26()
    {
        return build(16, 8, 6);
    }

    public static List<WaveModel> map27()
    {
        // Breaks the progression: 30 waves that start at size 6, so batches run from 6 to 35
        // enemies.
        return build(30, 6, 6);
    }

    /// <summary>
    /// Each wave is one group of two batches, one a line; a batch grows by one enemy a wave, and
    /// the enemy kind runs through 1 to kinds.
    /// </summary>
    static List<WaveModel> build(int waves, int size, int kinds)
    {
        List<WaveModel> list = new List<WaveModel>();
        // A waves count of zero or less gives an empty list.
        for (int w = 0; w < waves; w++)
        {
            GroupEnemiesModel group = new GroupEnemiesModel();
            // Every wave gets the same timings; only the batch size and the enemy kind change from
            // wave to wave.
            group.time = 3;
            group.enemies = new List<EnemiesModel>();
            for (int line = 0; line < 2; line++)
            {
                EnemiesModel batch = new EnemiesModel();
                // Grows by one per wave: build(5, 3, 2) gives batches of 3 up to 7, so 6 to 14
                // enemies in a wave.
                batch.size = size + w;
                batch.timeEnemies = 1;
                batch.timeEnemy = 1.5f;
                batch.enemy = new EnemyModel();
                // Kinds rotate, with the two lines one apart: with kinds 2, wave 0 has kinds 1 and
                // 2 and wave 1 has 2 and 1. kinds must be at least 1, or the modulo throws.
                batch.enemy.state = 1 + (w + line) % kinds;
                batch.enemy.line = line;
                group.enemies.Add(batch);
            }
            WaveModel wave = new WaveModel();
            wave.enemies = new List<GroupEnemiesModel>();
            wave.enemies.Add(group);
            list.Add(wave);
        }
        return list;
    }
}
