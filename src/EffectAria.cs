using UnityEngine;

/// <summary>
/// A blast: the first frame after mModel is set, it hits every enemy within half its scale once.
/// </summary>
public class EffectAria : MonoBehaviour
{
    public TowerModel mModel;

    void Update()
    {
        if (mModel != null)
        {
            foreach (GameObject enemy in ValriroUtil.Listchild(GameObject.Find("Enemy")))
            {
                if (enemy.GetComponent<EnemyMeme>().isInside(transform))
                {
                    enemy.GetComponent<EnemyMeme>().hit(mModel.damage);
                }
            }
            mModel = null;
        }
    }
}
