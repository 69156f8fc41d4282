/*
 * Handles left clicks during play. A click either fires a paid area strike, when power mode is
 * armed, or selects a tower base through a raycast. An empty base opens the build banner and tower
 * panel. An occupied base shows the tower's range mesh and an option panel with its level and its
 * upgrade and sell prices. Clicks away from any base close these panels. Global.rateScreen, set in
 * Awake, scales pixel offsets from a 720-pixel-high layout.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrapDropController : MonoBehaviour
{
    public List<Sprite> mTowerSprite;
    public GameObject pnTower, pnTowerOption, bannerPre;
    GameObject bannerGo;

    public GameObject mTowerBase, btnPower;
    private void Awake()
    {
        // For example, a 1080-pixel-high screen gives 1.5, so a 120-unit margin becomes 180
        // pixels.
        Global.rateScreen = Screen.height / 720f;
    }
    void Start()
    {
        // One banner is created and hidden here, then moved and toggled for each base selected
        // afterwards.
        bannerGo = Instantiate(bannerPre, Vector3.zero, Quaternion.identity) as GameObject;
        bannerGo.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !Global.isPressed)
        {
            // Power mode consumes one click: it clears the flag, takes 50 diamonds from the stored
            // balance and spawns an explosion whose model has damage 100000 and state 15.
            if (Global.isPower)
            {
                btnPower.SetActive(true);
                Global.isPower = false;
                PlayerPrefs.SetInt(Global.KEY_DIAMOND, PlayerPrefs.GetInt(Global.KEY_DIAMOND) - 50);
                GameObject.Find("Script").GetComponent<InitCanvas>().updatePrice(4);
                AudioManager.Instance.PlayEffect(4);
                Camera.main.GetComponent<CameraShake>().shake();
                GameObject go = ObjectPoolerManager.Instance.explosionFlasmaPooler.GetPooledObject();
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The height is forced to 2 regardless of where the click ray would land.
                pos.y = 2;
                go.transform.position = pos;
                TowerModel tm = new TowerModel();
                tm.damage = 100000;
                tm.level = 1;
                tm.speed = 0.1f;
                tm.state = 15;
                go.GetComponent<EffectAria>().mModel = tm;
            }
            else
            {
                // The previous selection's range mesh and option panel are hidden first, so only
                // one selection appears at a time.
                if (mTowerBase != null && mTowerBase.transform.childCount > 0)
                {
                    if (mTowerBase.transform.GetChild(0).childCount > 1)
                    {
                        mTowerBase.transform.GetChild(0).GetChild(1).GetComponent<MeshRenderer>().enabled = false;
                    }
                    pnTowerOption.SetActive(false);
                }
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hits = Physics.RaycastAll(ray.origin, ray.direction);
                bool isTowerBase = false;

                for (int i = 0; i < hits.Length; i++)
                {
                    // While the banner is showing, tower-base hits are ignored, so the click falls
                    // through to the branch below and closes the banner. Only the first tower-base
                    // hit is used.
                    if (!bannerGo.activeSelf && hits[i].collider.gameObject.layer == LayerMask.NameToLayer("TowerBase"))
                    {
                        mTowerBase = hits[i].collider.gameObject;
                        if (mTowerBase.transform.childCount == 0)
                        {
                            initBanner();
                        }
                        else
                        {
                            if (mTowerBase.transform.GetChild(0).childCount > 1)
                            {
                                mTowerBase.transform.GetChild(0).GetChild(1).GetComponent<MeshRenderer>().enabled = true;
                            }
                            pnTowerOption.SetActive(true);
                            initTowerOption();
                        }
                        isTowerBase = true;
                        break;
                    }
                }
                if (!isTowerBase)
                {
                    // Clicks inside the bottom tower panel, plus a 50-unit scaled margin, keep it
                    // open. For example, with rate 1 and a panel height of 150, only clicks above
                    // y 200 close it.
                    float pos = Global.rateScreen * pnTower.GetComponent<RectTransform>().sizeDelta.y + Global.rateScreen*50;
                    if (Input.mousePosition.y > pos)
                    {
                        pnTower.SetActive(false);
                    }
                    bannerGo.SetActive(false);
                }
            }
        }
    }

    void initBanner()
    {
        // On map 1 this also advances the guide to step 2.
        if (Global.sMap == 1)
        {
            GameObject.Find("Script").GetComponent<InitCanvas>().updateGuild(2);
        }
        pnTower.SetActive(true);
        bannerGo.SetActive(true);
        Vector3 pos = mTowerBase.transform.position;
        // The banner floats one unit above the selected base.
        pos.y = pos.y + 1;
        bannerGo.transform.position = pos;
        AudioManager.Instance.PlayGFlag();
    }

    void initTowerOption()
    {
        AudioManager.Instance.PlayGClick2();
        Vector3 posOption = Input.mousePosition;
        // The panel's x is clamped to stay 120 scaled units inside both screen edges.
        if (posOption.x < Global.rateScreen * 120)
        {
            posOption.x = Global.rateScreen * 120;
        }
        else if (posOption.x > Screen.width - Global.rateScreen * 120)
        {
            posOption.x = Screen.width - Global.rateScreen * 120;
        }
        pnTowerOption.transform.position = posOption;
        // The tower's model is read from the base's first child's second child, the same object
        // whose MeshRenderer shows the range.
        TowerModel mTower = mTowerBase.transform.GetChild(0).GetChild(1).GetComponent<TowerRange>().mModel;
        pnTowerOption.transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite = mTowerSprite[mTower.state - 1];
        string str = "LEVEL " + mTower.level;
        // Top levels by state: 1, 4, 5 and 9 reach 6; 2, 3, 6, 7, 8 and 10 reach 3; 11 reaches 1.
        // Other states never show MAX.
        switch (mTower.state)
        {
            case 1:
                if (mTower.level == 6)
                {
                    str = "MAX";
                }
                break;
            case 2:
                if (mTower.level == 3)
                {
                    str = "MAX";
                }
                break;
            case 3:
                if (mTower.level == 3)
                {
                    str = "MAX";
                }
                break;
            case 4:
                if (mTower.level == 6)
                {
                    str = "MAX";
                }
                break;
            case 5:
                if (mTower.level == 6)
                {
                    str = "MAX";
                }
                break;
            case 6:
                if (mTower.level == 3)
                {
                    str = "MAX";
                }
                break;
            case 7:
                if (mTower.level == 3)
                {
                    str = "MAX";
                }
                break;
            case 8:
                if (mTower.level == 3)
                {
                    str = "MAX";
                }
                break;
            case 9:
                if (mTower.level == 6)
                {
                    str = "MAX";
                }
                break;
            case 10:
                if (mTower.level == 3)
                {
                    str = "MAX";
                }
                break;
            case 11:
                if (mTower.level == 1)
                {
                    str = "MAX";
                }
                break;
        }
        pnTowerOption.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = str;
        if (str.Equals("MAX"))
        {
            // At max level the upgrade button, which also carries the tower sprite, is hidden.
            pnTowerOption.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            // The level is used as the index, so a level-2 tower shows the price at index 2, the
            // next entry after the ones already paid for. {0:C0} formats it as currency with no
            // decimals, in the current culture.
            pnTowerOption.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = string.Format("{0:C0}", Global.sTowerPrice[mTower.state - 1][mTower.level]);
            pnTowerOption.transform.GetChild(1).gameObject.SetActive(true);
        }
        int sumSell = 0;
        // The sell value is half the sum of the prices for indices 0 to level-1, using integer
        // division. For example, prices 100 and 150 at level 2 give 250 / 2 = 125.
        for (int j = 0; j < mTower.level; j++)
        {
            sumSell += Global.sTowerPrice[mTower.state - 1][j];
        }
        sumSell /= 2;
        pnTowerOption.transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = string.Format("{0:C0}", sumSell);
        if (Global.sMap == 1)
        {
            GameObject.Find("Script").GetComponent<InitCanvas>().updateGuild(4);
        }
    }
}
