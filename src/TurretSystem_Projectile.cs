using UnityEngine;

/// <summary>
/// The shot left where a tower was sold; mModel is the model of the tower it came from.
/// </summary>
public class TurretSystem_Projectile : MonoBehaviour
{
    public TowerModel mModel;
}
