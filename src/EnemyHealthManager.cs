using UnityEngine;

/// <summary>
/// Enemy health: hits scaled by EState.mortality, regen while alive, and the win when HP runs out.
/// </summary>
public class EnemyHealthManager : MonoBehaviour
{
    public delegate void OnEnemyDamagedDelegate(float dmg);
    public event OnEnemyDamagedDelegate EnemyDamagedEvent;

    public EnemyState EState;

    public QuitGame QGame;

    // Update is called once per frame
    void Update()
    {
        if (EState.HP > 0 && EState.HP < EState.maxHP)
        {
            float newHP = EState.HP + Time.deltaTime * EState.healthRegen;
            EState.HP = newHP > EState.maxHP ? EState.maxHP : newHP;
        }
    }

    // when damaged
    public void OnDamaged(float damage)
    {
        // An enemy skull shrine keeps mortal false, so hits do nothing.
        if (!EState.mortal)
            return;

        float oldHP = EState.HP;
        float dmg = damage * EState.mortality;
        EState.HP -= dmg;

        if (EnemyDamagedEvent != null)
        {
            EnemyDamagedEvent.Invoke(dmg);
        }

        // Only the hit that takes HP to 0 wins; later hits on the dead enemy do not.
        if (oldHP > 0 && EState.HP <= 0)
        {
            QGame.WinMenu();
        }
    }
}
