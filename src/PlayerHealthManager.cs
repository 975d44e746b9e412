/*
 * Applies damage to the shared PlayerState and regenerates health while the player is SAFE and
 * playing. Damage lowers HP, notifies subscribers, opens the game-over menu at zero HP or below,
 * cancels any spear charge through the PlayerJavelinThrow on the same object, and plays a random
 * grunt.
 */
using UnityEngine;

public class PlayerHealthManager : MonoBehaviour
{
    public delegate void OnPlayerDamagedDelegate(float dmg);
    public event OnPlayerDamagedDelegate PlayerDamagedEvent;

    public PlayerState PState;

    public AudioClip[] grunts;
    public AudioSource gruntSource;

    public QuitGame QGame;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (PState.status == PlayerState.PlayerStatus.SAFE && PState.HP < PState.maxHP && PState.playing)
        {
            // Regeneration scales with the stamina fraction. With healthRegen 2 and half stamina,
            // HP rises by 1 per second, and it is capped at maxHP.
            float newHP = PState.HP + Time.deltaTime * PState.healthRegen * (PState.stamina / PState.maxStamina);
            PState.HP = newHP > PState.maxHP ? PState.maxHP : newHP;
        }
    }

    // when damaged
    public void Damage(float damage)
    {
        PState.HP -= damage;

        if (PlayerDamagedEvent != null)
        {
            PlayerDamagedEvent.Invoke(damage);
        }

        if (PState.HP <= 0)
        {
            QGame.GameOverMenu();
        }

        // Requires a PlayerJavelinThrow on this same GameObject.
        GetComponent<PlayerJavelinThrow>().OnDamaged();

        // grunt
        gruntSource.clip = grunts[Random.Range(0, grunts.Length)];
        gruntSource.Play();
    }

    public float GetHealth()
    {
        return PState.HP;
    }

    [ContextMenu("Hurt test")]
    private void Hurt()
    {
        Damage(200);
    }
}
