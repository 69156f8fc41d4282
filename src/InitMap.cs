/*
 * Sets up and runs a level. Awake loads the map prefab, and Start restores the globals from this
 * map's save string (or starts fresh) and picks the wave table. Update pans the camera once, then
 * launches the waves as chained coroutines. startGroupEnemy pays the bonus and saves at each
 * wave's first group, initListEnemies and initEnemies do the spawning, and the last spawner starts
 * the next group or wave. mGroupEnemies tracks the group within the wave, and Global.sCurWave
 * tracks the wave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InitMap : MonoBehaviour
{
    private GameObject lines;
    public int sMap = 1;
    public int mWaveSize;
    private int mGroupEnemies;

    private List<WaveModel> mWaves;

    private bool isStart;

    int stateMoveCamera;
    public static float sCamPosX;
    private float mCamPosX;

    private void initGlobal()
    {
        if (Global.sMap >= 10)
        {
            // The bonus grows by 10 per map from 30 at map 10 and is capped at 100: map 14 gives
            // 70, while map 20 would give 130 and is held at 100.
            Global.sBonusDefault = 30 + (Global.sMap - 10) * 10;
            if (Global.sBonusDefault > 100)
            {
                Global.sBonusDefault = 100;
            }
        }
        else
        {
            Global.sBonusDefault = 5;
        }

        // showResult can leave time at 0 and isPressed set, so both are reset here along with the
        // outcome flags.
        Time.timeScale = 1;
        Global.isPower = false;
        Global.sIsLastEnemy = false;
        Global.sIsWin = false;
        Global.isPressed = false;

        // The save format from saveData is "wave_health_price@", then "tile_state_level*" per
        // tower, then "@", then "state_line_health_1_x_z*" per enemy. With no save, money starts
        // at column 0 of this map's sBonusPlus row, health at 20 and the wave at 0.
        string data = PlayerPrefs.GetString(Global.KEY_SAVE + Global.sMap);
        if (data.Equals(string.Empty))
        {
            Global.sPrice = Global.sBonusPlus[Global.sMap - 1][0];
            Global.sHeath = 20;
            Global.sCurWave = 0;
        }
        else
        {
            Transform tfTiles = GameObject.Find("Tiles").transform;
            string[] lsInit = data.Split(new char[] { '@' })[0].Split(new char[] { '_' });
            string[] lsTower = data.Split(new char[] { '@' })[1].Split(new char[] { '*' });
            string[] lsEnemy = data.Split(new char[] { '@' })[2].Split(new char[] { '*' });

            Global.sPrice = int.Parse(lsInit[2]);
            Global.sHeath = int.Parse(lsInit[1]);
            Global.sCurWave = int.Parse(lsInit[0]);

            if (!lsTower.Equals(string.Empty))
            {
                // Every entry ends in '*', which leaves an empty last element that the Length - 1
                // bound skips.
                for (int i = 0; i < lsTower.Length - 1; i++)
                {
                    string[] lsTowerItem = lsTower[i].Split(new char[] { '_' });
                    // initTower with isFree true rebuilds each tower on its saved tile index, with
                    // no charge and no build sound.
                    GetComponent<InitCanvas>().initTower(true, tfTiles.GetChild(int.Parse(lsTowerItem[0])).gameObject, int.Parse(lsTowerItem[1]), int.Parse(lsTowerItem[2]));
                }
            }

            if (!lsEnemy.Equals(string.Empty))
            {
                for (int i = 0; i < lsEnemy.Length - 1; i++)
                {
                    string[] lsEnemyItem = lsEnemy[i].Split(new char[] { '_' });

                    EnemyModel enemyModel = new EnemyModel();

                    enemyModel.state = int.Parse(lsEnemyItem[0]);
                    enemyModel.line = int.Parse(lsEnemyItem[1]);
                    enemyModel.curHeath = float.Parse(lsEnemyItem[2]);

                    // Field 3 is skipped because saveData always writes 1 there.
                    enemyModel.posX = float.Parse(lsEnemyItem[4]);
                    enemyModel.posZ = float.Parse(lsEnemyItem[5]);
                    // isEmpty false makes initEnemy keep the saved health.
                    if (enemyModel.curHeath > 0)
                    {
                        initEnemy(enemyModel, false);
                    }
                }
            }

        }

    }

    private void Awake()
    {
        isStart = false;
        stateMoveCamera = 0;
        // This is half the orthographic view width, which moveCamera uses to test the view's right
        // edge.
        mCamPosX = Camera.main.orthographicSize * Camera.main.aspect;
        if (Global.sMap == 0)
        {
            Global.sMap = 1;
        }
        // Maps 10 to 18 use prefab 2 and all others prefab 1. Renaming the instance to "Map" lets
        // both Start methods find it by name, since Awake runs before them.
        int number = 1;
        if (Global.sMap >= 10 && Global.sMap <= 18)
        {
            number = 2;
        }

        GameObject map = Instantiate(Resources.Load("Map/Map" + number, typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
        map.name = "Map";

    }

    void Start()
    {
        lines = GameObject.Find("Map").transform.GetChild(0).gameObject;
        initGlobal();

        switch (Global.sMap)
        {
            case 1:
                mWaves = InitMapData.map1();
                break;
            case 2:
                mWaves = InitMapData.map2();
                break;
            case 3:
                mWaves = InitMapData.map3();
                break;
            case 4:
                mWaves = InitMapData.map4();
                break;
            case 5:
                mWaves = InitMapData.map5();
                break;
            case 6:
                mWaves = InitMapData.map6();
                break;
            case 7:
                mWaves = InitMapData.map7();
                break;
            case 8:
                mWaves = InitMapData.map8();
                break;
            case 9:
                mWaves = InitMapData.map9();
                break;
            case 10:
                mWaves = InitMapData.map10();
                break;
            case 11:
                mWaves = InitMapData.map11();
                break;
            case 12:
                mWaves = InitMapData.map12();
                break;
            case 13:
                mWaves = InitMapData.map13();
                break;
            case 14:
                mWaves = InitMapData.map14();
                break;
            case 15:
                mWaves = InitMapData.map15();
                break;
            case 16:
                mWaves = InitMapData.map16();
                break;
            case 17:
                mWaves = InitMapData.map17();
                break;
            case 18:
                mWaves = InitMapData.map18();
                break;
            case 19:
                mWaves = InitMapData.map19();
                break;
            case 20:
                mWaves = InitMapData.map20();
                break;
            case 21:
                mWaves = InitMapData.map21();
                break;
            case 22:
                mWaves = InitMapData.map22();
                break;
            case 23:
                mWaves = InitMapData.map23();
                break;
            case 24:
                mWaves = InitMapData.map24();
                break;
            case 25:
                mWaves = InitMapData.map25();
                break;
            case 26:
                mWaves = InitMapData.map26();
                break;
            case 27:
                mWaves = InitMapData.map27();
                break;
        }
        Ads.hideBanner();

        // This must be set before updatePrice(1), which shows it in the wave label.
        mWaveSize = mWaves.Count;

        GetComponent<InitCanvas>().updatePrice(1);
    }

    void Update()
    {
        moveCamera();
    }

    /// <summary>
    /// Intro pan: the camera drifts left at 1.5 units per second until x drops below 13, then right
    /// until its right edge, x + mCamPosX, passes 26. isStart then latches, so waves start exactly
    /// once and the panning stops.
    /// </summary>
    void moveCamera()
    {
        if (!isStart)
        {
            Vector3 pos = Camera.main.transform.position;
            if (stateMoveCamera == 0)
            {
                pos.x -= 1.5F * Time.smoothDeltaTime;
                if (pos.x < 13)
                {
                    stateMoveCamera = 1;
                }
                Camera.main.transform.position = pos;
            }
            else if (stateMoveCamera == 1)
            {
                pos.x += 1.5F * Time.smoothDeltaTime;
                if (pos.x + mCamPosX > 26)
                {
                    stateMoveCamera = 2;

                    isStart = true;
                    StartCoroutine(startWave());
                }
                Camera.main.transform.position = pos;
            }
        }

    }

    //start wave
    IEnumerator startWave()
    {
        // Resets the group index, waits 5 seconds, and starts group 0 if waves remain. Once
        // sCurWave reaches the count, nothing more spawns.
        mGroupEnemies = 0;

        yield return new WaitForSeconds(5F);
        if (Global.sCurWave < mWaves.Count)
        {
            WaveModel mWave = mWaves[Global.sCurWave];
            StartCoroutine(startGroupEnemy(mWave));
        }

    }

    //start group
    IEnumerator startGroupEnemy(WaveModel fWave)
    {
        // Every group waits its own delay except the first group of wave 0.
        if (Global.sCurWave != 0 || mGroupEnemies != 0)
        {
            yield return new WaitForSeconds(fWave.enemies[mGroupEnemies].time);
        }

        if (mGroupEnemies == 0)
        {
            AudioManager.Instance.PlayGWarning();
            // Wave 0 adds a lead-in. Above map 18 both tests pass, giving 20 + 20 = 40 seconds;
            // maps 10 to 18 wait 20, and lower maps wait 10.
            if (Global.sCurWave == 0)
            {
                GetComponent<InitCanvas>().updateAlert("WARNING");
                if (Global.sMap > 18)
                {
                    yield return new WaitForSeconds(20F);
                }
                if (Global.sMap > 9)
                {
                    yield return new WaitForSeconds(20F);
                }
                else
                {
                    yield return new WaitForSeconds(10F);
                }

            }
            else if (Global.sCurWave < mWaves.Count - 1)
            {
                GetComponent<InitCanvas>().updateAlert("NEXT WAVE");
            }
            else if (Global.sCurWave == mWaves.Count - 1)
            {
                GetComponent<InitCanvas>().updateAlert("FINAL WAVE");
            }

            GetComponent<InitCanvas>().updatePrice(1);
            saveData();

            if (Global.sCurWave > 0)
            {
                int price = Global.sBonusDefault;
                // A 0 entry or any wave past 19 pays sBonusDefault instead. The short-circuit
                // keeps the table from being read for waves past 19.
                if (Global.sCurWave > 19 || Global.sBonusPlus[Global.sMap - 1][Global.sCurWave] == 0)
                {
                    price = Global.sBonusDefault;
                }
                else
                {
                    price = Global.sBonusPlus[Global.sMap - 1][Global.sCurWave];
                }
                Global.sPrice += price;
                GetComponent<InitCanvas>().updatePrice(3);
                AudioManager.Instance.PlayGCoin();
                // The "+price" popup reuses the first inactive child of Canvas child 0 and places
                // it at Canvas child 6. If none is free, no popup shows.
                Transform go = GameObject.Find("Canvas").transform.GetChild(0);
                for (int i = 0; i < go.childCount; i++)
                {
                    if (!go.GetChild(i).gameObject.activeSelf)
                    {
                        go = go.GetChild(i);
                        go.GetComponent<Text>().text = "+" + price;
                        go.gameObject.SetActive(true);
                        go.position = GameObject.Find("Canvas").transform.GetChild(6).position;
                        break;
                    }
                }
            }
        }
        bool isLast = false;
        if (mGroupEnemies == fWave.enemies.Count - 1)
        {
            isLast = true;
        }

        StartCoroutine(initListEnemies(fWave.enemies[mGroupEnemies].enemies, isLast));
        // The index is incremented after the list starts, so the next startGroupEnemy in this wave
        // reads the following group.
        mGroupEnemies++;

    }

    // list of enemies
    IEnumerator initListEnemies(List<EnemiesModel> items, bool isLastGroup)
    {
        // Each entry waits its timeEnemies after the previous entry began, then spawns in its own
        // coroutine, so entries overlap. Only the last entry's coroutine continues the chain,
        // whether or not earlier entries have finished.
        bool isLastListEnemy = false;
        for (int i = 0; i < items.Count; i++)
        {
            yield return new WaitForSeconds(items[i].timeEnemies);

            if (i == items.Count - 1)
            {
                isLastListEnemy = true;
            }
            StartCoroutine(initEnemies(items[i], isLastGroup, isLastListEnemy));
        }
    }

    //many enemyies
    IEnumerator initEnemies(EnemiesModel item, bool isLastGroup, bool isLastListEnemies)
    {
        // There is no delay before the first spawn. Size 0 spawns nothing but still continues the
        // chain.
        for (int i = 0; i < item.size; i++)
        {
            if (i != 0)
            {
                yield return new WaitForSeconds(item.timeEnemy);
            }
            initEnemy(item.enemy, true);
        }
        if (isLastListEnemies)
        {
            if (isLastGroup)
            {
                // After the final group, the wave index advances and startWave queues the next
                // wave. When the index equals mWaveSize, the waves are exhausted and sIsLastEnemy
                // is set.
                Global.sCurWave++;
                StartCoroutine(startWave());
                if (Global.sCurWave == mWaveSize)
                {
                    Global.sIsLastEnemy = true;
                }
            }
            else
            {
                WaveModel mWave = mWaves[Global.sCurWave];
                StartCoroutine(startGroupEnemy(mWave));
            }
        }
    }

    public void saveData()
    {
        // Wave 0 is never saved, so quitting during it starts the level over; a won level is not
        // saved either, so it is not resumed.
        if (Global.sCurWave > 0 && !Global.sIsWin)
        {
            string data = string.Empty;
            //Wave
            data += Global.sCurWave + "_" + Global.sHeath + "_" + Global.sPrice + "@";
            //Tower
            Transform tfTiles = GameObject.Find("Tiles").transform;
            // A tile with a child on the TowerBase layer holds a tower. State and level come from
            // the TowerRange on the tower's child 1, and i is the tile index initGlobal restores
            // the tower to.
            for (int i = 0; i < tfTiles.childCount; i++)
            {
                if (tfTiles.GetChild(i).childCount > 0)
                {
                    if (tfTiles.GetChild(i).gameObject.layer.Equals(LayerMask.NameToLayer("TowerBase")))
                    {
                        TowerModel mTower = tfTiles.GetChild(i).GetChild(0).GetChild(1).GetComponent<TowerRange>().mModel;
                        data += i + "_" + mTower.state + "_" + mTower.level + "*";
                    }
                }
            }

            data += "@";
            //Enemy
            List<GameObject> enemies = ValriroUtil.Listchild(GameObject.Find("Enemy"));
            for (int i = 0; i < enemies.Count; i++)
            {
                EnemyModel mEnemy = enemies[i].GetComponent<EnemyMeme>().mModel;
                // Only the x and z of the position are stored.
                data += mEnemy.state + "_" + mEnemy.line + "_" + mEnemy.curHeath + "_" + 1 + "_" + enemies[i].transform.position.x + "_" + enemies[i].transform.position.z + "*";
            }
            PlayerPrefs.SetString(Global.KEY_SAVE + Global.sMap.ToString(), data);
        }
    }

    /// <summary>
    /// isEmpty true means a fresh spawn and false a restore. The pooled object gets a new
    /// EnemyModel, copying only line, state and position from the caller's model.
    /// </summary>
    public void initEnemy(EnemyModel enemy, bool isEmpty)
    {
        GameObject go = ObjectPoolerManager.Instance.enemyPooler.GetPooledObject();

        EnemyModel fEnemy = new EnemyModel();
        fEnemy.line = enemy.line;
        fEnemy.state = enemy.state;

        // Speed and health come from tables indexed by state; a new enemy starts at full health and
        // a restored one at its saved curHeath.
        fEnemy.speed = Global.enemySpeed[fEnemy.state];
        fEnemy.heath = Global.enemyHeath[fEnemy.state];
        fEnemy.curHeath = isEmpty ? fEnemy.heath : enemy.curHeath;

        fEnemy.posX = enemy.posX;
        fEnemy.posZ = enemy.posZ;


        go.GetComponent<EnemyMeme>().setState(fEnemy, isEmpty);
    }
}
