/*
 * Sets health regeneration for whoever stands in this trigger, depending on which side owns the
 * linked shrine. A Player inside a player-owned shrine's area regenerates at 2 and drops to 0.5 on
 * leaving; an Enemy inside an enemy-owned area regenerates at 1 and drops to 0.
 */
using UnityEngine;

public class GeneralAreaEffectScript : MonoBehaviour
{
    public PlayerState PState;
    public EnemyState EState;
    public MushroomShrine shrine;

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerStay(Collider other)
    {
        // OnTriggerStay fires on every physics step while the colliders overlap, so the regen
        // value is written again each step rather than once.
        if (other.transform.CompareTag("Player") && shrine.isPlayers)
        {
            PState.healthRegen = 2f;
        }
        else if (other.transform.CompareTag("Enemy") && !shrine.isPlayers)
        {
            EState.healthRegen = 1f;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.CompareTag("Player") && shrine.isPlayers)
        {
            PState.healthRegen = 0.5f;
        }
        else if (other.transform.CompareTag("Enemy") && !shrine.isPlayers)
        {
            EState.healthRegen = 0;
        }
    }
}
