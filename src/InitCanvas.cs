/*
 * Runs the in-level HUD and tower shop. Start applies map lighting, post effects and quality from
 * saved preferences, then fills the top-bar labels, shop prices and lock overlays. Building,
 * upgrading and refunding towers change Global.sPrice and refresh the money label through
 * updatePrice, and initTower also rebuilds saved towers without charge. showResult ends the level:
 * on a loss it pauses, and on a win it runs fireworks until the delayed showWin opens the panel.
 * stateGuild steps the map 1 tutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;

public class InitCanvas : MonoBehaviour
{
    public Light mLight;
    public Text txtAlert;
    public Transform pnTop, pnTower, pnResult;

    public Text txQuality;
    public Image imgMusic, imgSound, imgPause, imgForward;
    public Sprite sPause, sPlay;
    public Text txtGuild;
    public Image imgGuild;
    /// <summary>
    /// This is the next tutorial step that updateGuild accepts. It starts at 1 and ends at 7, which
    /// no call matches.
    /// </summary>
    private int stateGuild = 1;

    void Start()
    {
        stateGuild = 1;
        // Maps 1–9, 10–18 and above 18 each get their own light setting, and each deactivates a
        // different child of MainSound's child 3.
        if (Global.sMap <= 9)
        {
            mLight.intensity = 1.6F;
            mLight.color = Color.white;
            GameObject.Find("MainSound").transform.GetChild(3).GetChild(2).gameObject.SetActive(false);
        }
        else if (Global.sMap >= 10 && Global.sMap <= 18)
        {
            mLight.intensity = UnityEngine.Random.Range(0.2F, 1F);
            mLight.color = Color.white;
            GameObject.Find("MainSound").transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            mLight.intensity = 1.5F;
            GameObject.Find("MainSound").transform.GetChild(3).GetChild(0).gameObject.SetActive(false);
        }

        // Both effects start off so that each quality case only enables what it needs: levels 0
        // and 1 keep both off, 2 to 4 add Bloom, and 5 adds both.
        Camera.main.GetComponent<ScreenSpaceAmbientOcclusion>().enabled = false;
        Camera.main.GetComponent<Bloom>().enabled = false;

        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt(Global.KEY_QUALITY));
        switch (PlayerPrefs.GetInt(Global.KEY_QUALITY))
        {
            case 0:
                // At the lowest level, direct children of Map with these names are deactivated.
                // InitMap.Awake creates and renames Map, and Awake runs before any Start, so this
                // lookup finds it.
                Transform tfMap = GameObject.Find("Map").transform;
                for (int i = 0; i < tfMap.childCount; i++)
                {
                    if (tfMap.GetChild(i).name.Equals("Ground")
                        || tfMap.GetChild(i).name.Equals("Rock")
                        || tfMap.GetChild(i).name.Equals("Tree")
                        || tfMap.GetChild(i).name.Equals("Wall")
                        || tfMap.GetChild(i).name.Equals("Plant")
                        || tfMap.GetChild(i).name.Equals("Effect")
                        || tfMap.GetChild(i).name.Equals("Floor"))
                    {
                        
                        tfMap.GetChild(i).gameObject.SetActive(false);
                    }
                }

                txQuality.text = "QUALITY: LOWEST";
                break;
            case 1:
                txQuality.text = "QUALITY: LOW";
                break;
            case 2:
                Camera.main.GetComponent<Bloom>().enabled = true;
                txQuality.text = "QUALITY: MEDIUM";
                break;
            case 3:
                Camera.main.GetComponent<Bloom>().enabled = true;
                txQuality.text = "QUALITY: GOOD";
                break;
            case 4:
                Camera.main.GetComponent<Bloom>().enabled = true;
                txQuality.text = "QUALITY: HIGH";
                break;
            case 5:
                Camera.main.GetComponent<ScreenSpaceAmbientOcclusion>().enabled = true;
                Camera.main.GetComponent<Bloom>().enabled = true;
                txQuality.text = "QUALITY: FANTASTIC";
                break;
        }

        if (PlayerPrefs.GetInt("MusicSound") == 0)
        {
            imgSound.color = Color.white;
        }
        else if (PlayerPrefs.GetInt("MusicSound") == 1)
        {
            imgSound.color = Color.black;
        }

        if (PlayerPrefs.GetInt("MusicMusic") == 0)
        {
            imgMusic.color = Color.white;
        }
        else if (PlayerPrefs.GetInt("MusicMusic") == 1)
        {
            imgMusic.color = Color.black;
            // With music off, the whole MainSound child 3 group is deactivated, not just the child
            // switched off above.
            GameObject.Find("MainSound").transform.GetChild(3).gameObject.SetActive(false);
        }
        // The wave label (state 1) is left to InitMap.Start, which knows the wave count.
        // updateGuild(1) shows the first tutorial hint on map 1.
        updatePrice(2);
        updatePrice(3);
        updatePrice(4);
        updateGuild(1);
        init();
    }

    private void init()
    {
        // Unlocks follow the saved level: index is lvl / 3 + 1, forced to 0 below 3 and to 10 from
        // 9 up. For example, lvl 7 gives 3, so entries 1 to 3 lose their lock overlay; lvl 25
        // gives 9, which is raised to 10.
        int lvl = PlayerPrefs.GetInt(Global.KEY_LEVEL);
        int index = (lvl / 3) + 1;
        if (lvl < 3)
        {
            index = 0;
        }
        if (index >= 9)
        {
            index = 10;
        }
        for (int i = 1; i < pnTower.childCount; i++)
        {
            // Shows the level-1 price of the row given by Global.getTowerState(i, true), formatted
            // as currency with no decimals.
            pnTower.GetChild(i).GetChild(1).GetChild(0).GetComponent<Text>().text = string.Format("{0:C0}", Global.sTowerPrice[Global.getTowerState(i, true) - 1][0]);
            if (i <= index)
            {
                pnTower.GetChild(i).GetChild(2).gameObject.SetActive(false);
            }
        }
        // Entry 0 is outside the loop, so its lock is never cleared here; its price comes from row
        // 10.
        pnTower.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = string.Format("{0:C0}", Global.sTowerPrice[10][0]);
    }

    public void clickTower(int state)
    {
        // Child 2 of an entry is its lock overlay. When it is inactive, a level-1 tower is built
        // on the base that DrapDropController has selected.
        if (!pnTower.GetChild(Global.getTowerState(state, false)).GetChild(2).gameObject.activeSelf)
        {
            AudioManager.Instance.PlayGClick();
            initTower(false, GetComponent<DrapDropController>().mTowerBase, state, 1);
        }
        else
        {
            AudioManager.Instance.PlayGError();
        }
    }

    /// <summary>
    /// state is the tower type 1 to 11 and level is 1-based, so together they index
    /// Global.sTowerPrice[state - 1][level - 1]. isFree skips the price check, the charge, the
    /// sounds and the removal of old children; InitMap uses it to rebuild saved towers.
    /// </summary>
    public void initTower(bool isFree, GameObject parent, int state, int level)
    {

        if (isFree || Global.sTowerPrice[state - 1][level - 1] <= Global.sPrice)
        {
            if (!isFree)
            {
                if (level == 1)
                {
                    AudioManager.Instance.PlayGBuildSuccess();
                }
                else
                {
                    AudioManager.Instance.PlayGUpgrade();
                }

                Global.sPrice -= Global.sTowerPrice[state - 1][level - 1];
                // A paid build destroys everything under the base first, so an upgrade replaces
                // the old level instead of stacking on it.
                for (var i = 0; i < parent.transform.childCount; i++)
                {
                    Destroy(parent.transform.GetChild(i).gameObject);
                }
            }

            string nameResource = "Prefab/Tower/";
            switch (state)
            {
                case 1:
                    nameResource += "Machinegun/";
                    break;
                case 2:
                    nameResource += "Testla/";
                    if (PlayerPrefs.GetInt("MusicSound") == 0)
                    {
                        GameObject.Find("MainSound").transform.GetChild(0).gameObject.SetActive(true);
                    }
                    break;
                case 3:
                    nameResource += "Laser/";
                    break;
                case 4:
                    nameResource += "Rocket/";
                    break;
                case 5:
                    nameResource += "Cannon/";
                    break;
                case 6:
                    nameResource += "Fire/";
                    break;
                case 7:
                    nameResource += "Plasma/";
                    break;
                case 8:
                    nameResource += "Acid/";
                    break;
                case 9:
                    nameResource += "Crystal/";
                    break;
                case 10:
                    nameResource += "Radar/";
                    break;
                case 11:
                    nameResource += "Ham/";
                    break;

            }
            // For example, state 4 at level 2 loads "Prefab/Tower/Rocket/2".
            nameResource += level;

            Vector3 pos = parent.transform.position;
            pos.y += 0.4f;

            GameObject go = Instantiate(Resources.Load(nameResource, typeof(GameObject)), pos, Quaternion.identity) as GameObject;
            // Parenting the tower to its base is what lets saveData find it under its tile.
            go.transform.parent = parent.transform;

            GameObject sparks = ObjectPoolerManager.Instance.sparksPooler.GetPooledObject();
            sparks.transform.position = pos;
            GetComponent<DrapDropController>().pnTower.SetActive(false);

            if (Global.sMap == 1)
            {
                updateGuild(3);
            }
        }
        else
        {
            AudioManager.Instance.PlayGError();
        }
        // This runs whether or not the purchase succeeded.
        updatePrice(3);
    }

    /// <summary>
    /// Refunds half of what levels 1 up to level cost, rounded down by integer division: prices 100
    /// and 150 at level 2 sum to 250 and return 125.
    /// </summary>
    public void subPriceTower(int state, int level)
    {
        int price = 0;
        for (int i = 0; i < level; i++)
        {
            price += Global.sTowerPrice[state - 1][i];
        }
        price /= 2;
        Global.sPrice += price;
        updatePrice(3);
    }

    public void updateAlert(string text)
    {
        txtAlert.gameObject.SetActive(true);
        txtAlert.text = text;
    }

    /// <summary>
    /// state picks a top-bar slot: 1 wave, 2 health, 3 money, 4 saved diamonds; any other value
    /// does nothing. Currency formatting supplies digit grouping, with "$" stripped. "ZoomOut"
    /// restarts from time 0, so every change pulses even mid-animation.
    /// </summary>
    public void updatePrice(int state)
    {
        if (state == 1)
        {
            pnTop.GetChild(0).GetChild(1).GetComponent<Text>().text = (Global.sCurWave + 1) + "/" + GetComponent<InitMap>().mWaveSize;
            pnTop.GetChild(0).GetChild(1).GetComponent<Animator>().Play("ZoomOut", 0, 0);
        }
        else if (state == 2)
        {
            pnTop.GetChild(1).GetChild(1).GetComponent<Text>().text = string.Format("{0:C0}", Global.sHeath).Replace("$", string.Empty);
            pnTop.GetChild(1).GetChild(1).GetComponent<Animator>().Play("ZoomOut", 0, 0);
        }
        else if (state == 3)
        {
            pnTop.GetChild(2).GetChild(1).GetComponent<Text>().text = string.Format("{0:C0}", Global.sPrice).Replace("$", string.Empty);
            pnTop.GetChild(2).GetChild(1).GetComponent<Animator>().Play("ZoomOut", 0, 0);
        }
        else if (state == 4)
        {
            pnTop.GetChild(3).GetChild(1).GetComponent<Text>().text = string.Format("{0:C0}", PlayerPrefs.GetInt(Global.KEY_DIAMOND)).Replace("$", string.Empty);
            pnTop.GetChild(3).GetChild(1).GetComponent<Animator>().Play("ZoomOut", 0, 0);
        }
    }

    public void showResult()
    {
        Ads.showBanner();
        Ads.showFullScreen(1);
        // The save is cleared on both outcomes, so a finished level always restarts from scratch.
        PlayerPrefs.SetString(Global.KEY_SAVE + Global.sMap.ToString(), string.Empty);
        Global.isPressed = true;
        if (!Global.sIsWin)
        {
            AudioManager.Instance.PlayGGameOver();
            pnResult.gameObject.SetActive(true);
            // A loss freezes time. The win path keeps time running so that victoryEffect and the
            // delayed showWin can proceed.
            Time.timeScale = 0;
            pnResult.GetChild(2).GetChild(0).GetComponent<Text>().text = "LOSE";
            pnResult.GetChild(4).GetChild(0).GetComponent<Text>().text = "Save Me!\n(-300)";
            pnResult.GetChild(0).gameObject.SetActive(false);
            pnResult.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            int star = PlayerPrefs.GetInt(Global.KEY_MAP + Global.sMap);
            int number = 1;
            // The next level is unlocked only on the first clear of this map (no stars saved yet),
            // and never after map 27.
            if (star == 0 && Global.sMap != 27)
            {
                PlayerPrefs.SetInt(Global.KEY_LEVEL, Global.sMap + 1);
            }
            // The rating comes from remaining health: 1 below 5, 2 from 5, 3 from 10, 4 from 15,
            // with each step lighting one more image. Health 12 gives 3. The saved rating only
            // ever rises.
            if (Global.sHeath >= 5)
            {
                pnResult.GetChild(5).gameObject.GetComponent<Image>().color = Color.yellow;
                number = 2;
                if (Global.sHeath >= 10)
                {
                    pnResult.GetChild(6).gameObject.GetComponent<Image>().color = Color.yellow;
                    number = 3;
                    if (Global.sHeath >= 15)
                    {
                        pnResult.GetChild(7).gameObject.GetComponent<Image>().color = Color.yellow;
                        number = 4;
                    }
                }

            }
            if (star < number)
            {
                PlayerPrefs.SetInt(Global.KEY_MAP + Global.sMap, number);
            }
            AudioManager.Instance.PlayGVictory();
            StartCoroutine(victoryEffect());
            updateAlert("VICTORY");

            Invoke("showWin", 5f);

        }
    }

    /// <summary>
    /// Fires a pooled explosion and a sound every 0.2 seconds near the camera until showWin
    /// activates the panel. Integer Random.Range excludes its maximum, so offsets run from −10 to 9
    /// in x and −5 to 4 in z, with height 12 to 17.
    /// </summary>
    IEnumerator victoryEffect()
    {
        yield return new WaitForSeconds(0.2f);

        Vector3 fPos = Camera.main.transform.position;
        while (!pnResult.gameObject.activeSelf)
        {
            fPos = Camera.main.transform.position;
            fPos.x += UnityEngine.Random.Range(-10, 10);
            fPos.z += UnityEngine.Random.Range(-5, 5);
            fPos.y = UnityEngine.Random.Range(12,18);

            GameObject go = ObjectPoolerManager.Instance.rocketExplosionPooler.GetPooledObject();
            go.transform.position = fPos;
            AudioManager.Instance.PlayEffect(1);
            yield return new WaitForSeconds(0.2f);
        }
    }

    void showWin()
    {
        pnResult.gameObject.SetActive(true);
        pnResult.GetChild(0).gameObject.SetActive(true);
        pnResult.GetChild(1).gameObject.SetActive(false);
        pnResult.GetChild(2).GetChild(0).GetComponent<Text>().text = "WIN";
        pnResult.GetChild(4).gameObject.SetActive(false);
    }

    /// <summary>
    /// Only map 1 runs the tutorial, and a call is ignored unless state equals stateGuild, so steps
    /// show once and in order. Each case sets the text, places and rotates the arrow, then advances
    /// stateGuild.
    /// </summary>
    public void updateGuild(int state)
    {
        if (Global.sMap == 1 && state == stateGuild)
        {
            txtGuild.gameObject.SetActive(true);
            imgGuild.gameObject.SetActive(true);

            string text = "HOW TO PLAY\n";
            Vector3 pos = Vector3.zero;
            Vector3 rotation = Vector3.zero;
            switch (state)
            {
                case 1:
                    //Ground
                    pos = GameObject.Find("Tiles").transform.GetChild(24).position;
                    // The tile is in world space, so it is converted to screen coordinates for the
                    // UI arrow.
                    pos = Camera.main.WorldToScreenPoint(pos);
                    text += "1. Tap the ground";
                    stateGuild = 2;
                    break;
                case 2:
                    //Machine gun
                    pos = GameObject.Find("Canvas").transform.GetChild(2).GetChild(1).position;
                    pos.y = Global.rateScreen * 200;
                    rotation.z = -90;
                    text += "2. Tap the tower";
                    stateGuild = 3;
                    break;
                case 3:
                    //Ground
                    pos = GameObject.Find("Tiles").transform.GetChild(24).position;
                    pos = Camera.main.WorldToScreenPoint(pos);
                    rotation.z = 180;
                    text += "3. Tap the ground";
                    stateGuild = 4;
                    break;
                case 4:
                    //Upgrade tower
                    pos = GameObject.Find("Canvas").transform.GetChild(3).GetChild(1).position;
                    pos.x += Global.rateScreen * 75;
                    rotation.z = 180;
                    text += "4. Upgrade tower";
                    stateGuild = 5;
                    break;
                case 5:
                    // Steps 5 and 6 hide the arrow, so its zero position and rotation are never
                    // seen. Step 6 also hides the text.
                    imgGuild.gameObject.SetActive(false);
                    text += "5. Great job. Enjoy it!";
                    stateGuild = 6;
                    break;
                case 6:
                    imgGuild.gameObject.SetActive(false);
                    txtGuild.gameObject.SetActive(false);
                    stateGuild = 7;
                    break;
            }
            txtGuild.text = text;
            imgGuild.transform.position = pos;
            imgGuild.transform.eulerAngles = rotation;
        }
    }

    void Update()
    {
        // Escape toggles pause unless the result panel is up, with Time.timeScale 0 meaning
        // paused. Resuming restores 1 and pausing sets 0; each toggle also swaps the sprite,
        // Global.isPressed, the Canvas child 4 overlay and the banner.
        if (Input.GetKeyDown(KeyCode.Escape) && !pnResult.gameObject.activeSelf)
        {
            if (Time.timeScale == 0)
            {
                imgPause.sprite = sPause;
                Global.isPressed = false;
                Time.timeScale = 1;
                GameObject.Find("Canvas").transform.GetChild(4).gameObject.SetActive(false);
                Ads.hideBanner();
            }
            else
            {
                imgPause.sprite = sPlay;
                Global.isPressed = true;
                imgForward.color = Color.white;
                Time.timeScale = 0;
                GameObject.Find("Canvas").transform.GetChild(4).gameObject.SetActive(true);
                Ads.showBanner();
            }
        }


    }
}
