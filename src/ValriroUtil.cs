using System.Collections.Generic;
using UnityEngine;

public class ValriroUtil
{
    /// <summary>
    /// Only direct children whose own active flag is set; grandchildren are not visited.
    /// </summary>
    public static List<GameObject> Listchild(GameObject go)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < go.transform.childCount; i++)
        {
            if (go.transform.GetChild(i).gameObject.activeSelf)
            {
                list.Add(go.transform.GetChild(i).gameObject);
            }
        }
        return list;
    }

    /// <summary>
    /// True when limit sound objects in use already play the clip of that name.
    /// </summary>
    public static bool isAudioExist(string name, int limit)
    {
        int count = 0;
        // Matches the pooled object's name, so a sound counts only under its clip's name; a limit
        // of 0 always gives true.
        foreach (GameObject go in Listchild(ObjectPoolerManager.Instance.soundPooler.gameObject))
        {
            if (go.name.Equals(name))
            {
                count++;
            }
        }
        return count >= limit;
    }
}
