using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public void shake()
    {
        StartCoroutine(shaking());
    }

    /// <summary>
    /// Jitters x and z by up to 0.2 for ten frames, then puts back the position taken at the start.
    /// </summary>
    IEnumerator shaking()
    {
        Vector3 pos = transform.position;
        for (int i = 0; i < 10; i++)
        {
            transform.position = pos + new Vector3(Random.Range(-0.2f, 0.2f), 0, Random.Range(-0.2f, 0.2f));
            yield return null;
        }
        transform.position = pos;
    }
}
