using UnityEngine;

/// <summary>
/// An enemy on the field: walks the waypoints of its line and costs one health at the line's end.
/// </summary>
public class EnemyMeme : MonoBehaviour
{
    public EnemyModel mModel;
    private Transform mLine;
    private int mNext;

    public void setState(EnemyModel model, bool isEmpty)
    {
        mModel = model;
        mLine = GameObject.Find("Map").transform.GetChild(0).GetChild(model.line);
        mNext = 1;
        Vector3 pos = mLine.GetChild(0).position;
        if (!isEmpty)
        {
            pos.x = model.posX;
            pos.z = model.posZ;
            // A restored enemy walks on to the waypoint after the one nearest to it.
            float nearest = float.MaxValue;
            for (int i = 0; i < mLine.childCount; i++)
            {
                float distance = (mLine.GetChild(i).position - pos).magnitude;
                if (distance < nearest)
                {
                    nearest = distance;
                    mNext = System.Math.Min(i + 1, mLine.childCount - 1);
                }
            }
        }
        transform.position = pos;
        AudioManager.Instance.PlayEnemy(model.state);
    }

    void Update()
    {
        if (mModel == null)
        {
            return;
        }
        Vector3 target = mLine.GetChild(mNext).position;
        transform.position = Vector3.MoveTowards(transform.position, target, mModel.speed * Time.deltaTime);
        if ((transform.position - target).magnitude < 0.001f && ++mNext == mLine.childCount)
        {
            Global.sHeath--;
            InitCanvas canvas = GameObject.Find("Script").GetComponent<InitCanvas>();
            canvas.updatePrice(2);
            disable();
            if (Global.sHeath == 0)
            {
                canvas.showResult();
            }
        }
    }

    public bool isInside(Transform area)
    {
        Vector3 distance = transform.position - area.position;
        distance.y = 0;
        return distance.magnitude <= area.localScale.x / 2;
    }

    public void hit(float damage)
    {
        mModel.curHeath -= damage;
        AudioManager.Instance.PlayGHit();
        if (mModel.curHeath <= 0)
        {
            AudioManager.Instance.PlayGEDeath(mModel.state);
            disable();
        }
    }

    /// <summary>
    /// Takes the enemy off the field; the last one gone after the last wave wins the level.
    /// </summary>
    public void disable()
    {
        gameObject.SetActive(false);
        if (Global.sHeath > 0 && !Global.sIsWin && Global.sIsLastEnemy && ValriroUtil.Listchild(GameObject.Find("Enemy")).Count == 0)
        {
            Global.sIsWin = true;
            GameObject.Find("Script").GetComponent<InitCanvas>().showResult();
        }
    }
}
