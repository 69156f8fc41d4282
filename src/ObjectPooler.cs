using UnityEngine;

/// <summary>
/// Keeps clones of pooledObject as its children and hands out an inactive one, or a new one when
/// all are in use.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    public GameObject pooledObject;

    public GameObject GetPooledObject()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (!child.activeSelf)
            {
                child.SetActive(true);
                return child;
            }
        }
        GameObject go = Instantiate(pooledObject) as GameObject;
        go.transform.parent = transform;
        go.SetActive(true);
        return go;
    }
}
