/*
 * Pays the player a fixed amount of currency every time seconds while this object is active. The
 * amount depends on the current map index. Each payout refreshes the price display, plays a coin
 * sound and shows a floating "+amount" label. It also checks whether the last enemy has been
 * cleared so it can declare a win.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AutoPlusMoney : MonoBehaviour
{
    public float time = 30f;

    /// <summary>
    /// Payout per tick; 2 is kept only for maps below 3.
    /// </summary>
    int price = 2;

    void Start()
    {
        // The first matching tier wins: for example, sMap 16 fails >=18 and passes >=15, giving
        // 10. OnEnable runs before Start, but the first payout waits time seconds, so the tier is
        // already set by then.
        if (Global.sMap >= 24)
        {
            price = 40;
        }
        else if (Global.sMap >= 21)
        {
            price = 20;
        }
        else if (Global.sMap >= 18)
        {
            price = 15;
        }
        else if (Global.sMap >= 15)
        {
            price = 10;
        }
        else if (Global.sMap >= 9)
        {
            price = 6;
        }
        else if (Global.sMap >= 6)
        {
            price = 4;
        }
        else if (Global.sMap >= 3)
        {
            price = 3;
        }
    }

    private void OnEnable()
    {
        StartCoroutine(startPlusMoney());
    }

    IEnumerator startPlusMoney()
    {
        while (gameObject.activeSelf)
        {
            yield return new WaitForSeconds(time);

            Global.sPrice += price;
            GameObject.Find("Script").GetComponent<InitCanvas>().updatePrice(3);
            AudioManager.Instance.PlayGCoin();
            Transform go = GameObject.Find("Canvas").transform.GetChild(0);
            // Reuses the first inactive child under the canvas's first child as the floating
            // label; if every child is active, no label is shown.
            for (int i = 0; i < go.childCount; i++)
            {
                if (!go.GetChild(i).gameObject.activeSelf)
                {
                    go = go.GetChild(i);
                    go.GetComponent<Text>().text = "+" + price;
                    go.gameObject.SetActive(true);
                    Vector3 fpos = Camera.main.WorldToScreenPoint(transform.position);
                    fpos.z = 0;
                    go.position = fpos;
                    break;
                }
            }
            // sIsWin is set before showResult, so later ticks do not show the result a second
            // time.
            if (!Global.sIsWin && Global.sIsLastEnemy && ValriroUtil.Listchild(GameObject.Find("Enemy")).Count == 0)
            {
                Global.sIsWin = true;
                GameObject.Find("Script").GetComponent<InitCanvas>().showResult();
            }
        }
    }
}
