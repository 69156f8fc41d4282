using UnityEngine;

public class ObjectPoolerManager : MonoBehaviour
{
    public static ObjectPoolerManager Instance { get; private set; }

    public ObjectPooler soundPooler, enemyPooler, sparksPooler, skillCannonPooler, rocketExplosionPooler, explosionFlasmaPooler;

    private void Awake()
    {
        // The last Awake wins, and Instance stays null until some Awake has run.
        Instance = this;
    }
}
