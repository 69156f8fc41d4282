using System.Collections;
using UnityEngine;

/// <summary>
/// The range of a tower: every mModel.speed seconds it hits one enemy within half its scale.
/// </summary>
public class TowerRange : MonoBehaviour
{
    public TowerModel mModel;

    void OnEnable()
    {
        StartCoroutine(fire());
    }

    IEnumerator fire()
    {
        while (true)
        {
            yield return new WaitForSeconds(mModel.speed);
            foreach (GameObject enemy in ValriroUtil.Listchild(GameObject.Find("Enemy")))
            {
                if (enemy.GetComponent<EnemyMeme>().isInside(transform))
                {
                    AudioManager.Instance.PlayTowerInit(mModel.state);
                    enemy.GetComponent<EnemyMeme>().hit(mModel.damage);
                    break;
                }
            }
        }
    }
}
