/*
 * Each time the object is enabled, it is destroyed or deactivated after time seconds, depending on
 * isDestroy.
 */
using UnityEngine;

public class AutoDisable : MonoBehaviour 
{
    public bool isDestroy = false;
    public float time = 3f;


    void Update()
    {
        
    }

    void OnEnable()
    {
        // Cancelling first stops a re-enable from leaving an earlier timer pending.
        CancelInvoke();
        Invoke("disable", time);
    }

    void disable()
    {
        if (isDestroy)
        {
            Destroy(this.gameObject);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
}
