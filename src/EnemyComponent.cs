using UnityEngine;

/// <summary>
/// Sits on each enemy collider so a javelin hit can reach the enemy's health.
/// </summary>
public class EnemyComponent : MonoBehaviour
{
    public EnemyHealthManager EHManager;
}
