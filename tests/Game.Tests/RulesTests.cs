/*
 * Checks static game data and two helpers without playing a level: every map's waves are well
 * formed, each tower price row has one entry per level, the sound pooler hands out and reuses
 * children, and the audio cap counts active objects by name. The pooler tests load the Home scene
 * only to reach ObjectPoolerManager.Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void EveryMapHasWavesThatInitEnemyCanSpawn()
    {
        for (int map = 1; map <= 27; map++)
        {
            // Looks up the static methods map1 to map27 on InitMapData by name and calls each with
            // no arguments.
            List<WaveModel> waves = (List<WaveModel>)typeof(InitMapData).GetMethod("map" + map).Invoke(null, null);
            Assert.NotEmpty(waves);
            foreach (WaveModel wave in waves)
            {
                Assert.NotEmpty(wave.enemies);
                foreach (GroupEnemiesModel group in wave.enemies)
                {
                    Assert.NotEmpty(group.enemies);
                    foreach (EnemiesModel batch in group.enemies)
                    {
                        Assert.True(batch.size > 0);
                        // Enemy kinds must index both the speed and health tables past entry 0,
                        // and lines must be 0 or 1.
                        Assert.InRange(batch.enemy.state, 1, Global.enemySpeed.Length - 1);
                        Assert.InRange(batch.enemy.state, 1, Global.enemyHeath.Length - 1);
                        Assert.InRange(batch.enemy.line, 0, 1);
                    }
                }
            }
        }
    }

    [Fact]
    public void TowerPriceRowsMatchTheMaxLevels()
    {
        // There is one expected level count per tower kind, 11 kinds in all, and each price row's
        // length must equal it.
        int[] maxLevel = { 6, 3, 3, 6, 6, 3, 3, 3, 6, 3, 1 };
        Assert.Equal(maxLevel.Length, Global.sTowerPrice.Length);
        for (int i = 0; i < maxLevel.Length; i++)
        {
            Assert.Equal(maxLevel[i], Global.sTowerPrice[i].Length);
        }
    }

    [Fact]
    public void PoolerHandsOutActiveChildrenAndReusesFreeOnes()
    {
        Play.load("Home");
        ObjectPooler pooler = ObjectPoolerManager.Instance.soundPooler;
        GameObject first = pooler.GetPooledObject();
        GameObject second = pooler.GetPooledObject();
        Assert.True(first.activeSelf && second.activeSelf);
        Assert.NotSame(first, second);
        Assert.Same(pooler.transform, first.transform.parent);
        first.SetActive(false);
        // A deactivated child is handed out again, and active, before any other.
        Assert.Same(first, pooler.GetPooledObject());
        Assert.True(first.activeSelf);
    }

    [Fact]
    public void AudioIsCappedByActiveCopiesOfItsName()
    {
        Play.load("Home");
        ObjectPooler pooler = ObjectPoolerManager.Instance.soundPooler;
        pooler.GetPooledObject().name = "t1";
        // The check turns true once two active objects are named t1 and false again when one is
        // deactivated.
        Assert.False(ValriroUtil.isAudioExist("t1", 2));
        GameObject second = pooler.GetPooledObject();
        second.name = "t1";
        Assert.True(ValriroUtil.isAudioExist("t1", 2));
        second.SetActive(false);
        Assert.False(ValriroUtil.isAudioExist("t1", 2));
    }
}
