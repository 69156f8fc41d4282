/*
 * While state is 1, the object moves up 200 units per second and its scale grows by one per
 * second, restarting from half size on each enable.
 */
using UnityEngine;

public class AnimationDynamic : MonoBehaviour {
    public int state = 1;

    void Update()
    {
        if (state == 1)
        {
            var pos = transform.position;
            pos.y += 200f * Time.deltaTime;
            transform.position = pos;

            pos = transform.localScale + Vector3.one * Time.deltaTime;
            transform.localScale = pos;
        }
    }

    void OnEnable()
    {
        if (state == 1)
        {
            transform.localScale = Vector3.one * 0.5f;
        }
    }
}
