using StateStuff;
using UnityEngine;

/// <summary>
/// The enemy's mood follows the shrines: calm until the player holds one or an enemy shrine falls,
/// then it hunts the player and hits within attackRange every attackRate seconds.
/// </summary>
public class AI : MonoBehaviour
{
    public EnemyState EState;
    public PlayerState PState;
    public Transform player;
    public PlayerHealthManager PHManager;

    public float speed;
    public float attackRange;
    public float attackDamage;
    public float attackRate;

    // A StateStuff.State value as an int, as MusicManager reads it.
    public int currentState;
    private float attackCounter;

    private void Update()
    {
        if (EState.HP <= 0)
        {
            currentState = (int)State.DEATH;
            return;
        }

        if (ShrineCounter.playersShrinesCount > 0)
            currentState = (int)(ShrineCounter.enemysShrineDestroyed ? State.FURIOUS : State.ALERTED);
        else
            currentState = (int)(ShrineCounter.enemysShrineDestroyed ? State.ENRAGED : State.CALM);

        if (currentState == (int)State.CALM)
        {
            PState.SetSafe();
            return;
        }

        if (Vector3.Distance(transform.position, player.position) > attackRange)
        {
            transform.position = Vector3.MoveTowards(transform.position, player.position, speed * Time.deltaTime);
        }

        if (Vector3.Distance(transform.position, player.position) > attackRange)
        {
            PState.SetSafe();
            return;
        }

        PState.SetCombat();
        attackCounter -= Time.deltaTime;
        if (attackCounter <= 0)
        {
            PHManager.Damage(attackDamage);
            attackCounter = attackRate;
        }
    }
}
