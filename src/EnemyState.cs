using UnityEngine;

/// <summary>
/// Live state of the enemy, shared as an asset; shrines and area effects write into it during play.
/// </summary>
[CreateAssetMenu(fileName = "EnemyState", menuName = "Enemy State")]
public class EnemyState : ScriptableObject
{
    // Health
    public float HP;
    public float maxHP;
    public float healthRegen;

    // Damage taken is multiplied by mortality; none at all while mortal is false.
    public bool mortal;
    public float mortality;

    public void Reset()
    {
        HP = maxHP;
        healthRegen = 0f;
        mortal = true;
        mortality = 1f;
    }
}
