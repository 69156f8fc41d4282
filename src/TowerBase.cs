using UnityEngine;

/// <summary>
/// Placeholder tower behaviour; both callbacks are empty.
/// </summary>
public class TowerBase : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
