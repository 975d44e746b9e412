/*
 * Regenerates and spends the stamina stored in PlayerState. Each successful spend restarts a wait
 * of staminaResetWaitTime. Regeneration at staminaRegen per second resumes only after the wait
 * runs out, and it is capped at maxStamina.
 */
using UnityEngine;

public class PlayerStaminaManager : MonoBehaviour
{
    public PlayerData PData;
    public PlayerState PState;

    /// <summary>
    /// Seconds left before regeneration resumes.
    /// </summary>
    private float waitTime;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
        }
        else if (PState.stamina < PState.maxStamina)
        {
            float newStamina = PState.stamina + Time.deltaTime * PState.staminaRegen;
            PState.stamina = newStamina > PState.maxStamina ? PState.maxStamina : newStamina;
        }
    }

    public bool SubtractStamina(float value)
    {
        // A cost above current stamina takes nothing and returns false, so callers can skip the
        // action entirely.
        if (PState.stamina < value)
        {
            return false;
        }
        
        PState.stamina -= value;
        waitTime = PData.staminaResetWaitTime;
        return true;
    }

    public bool CanSubtract(float value)
    {
        return PState.stamina >= value;
    }

    public void AddStamina(float value)
    {
        PState.stamina = PState.stamina + value >= PState.maxStamina ? PState.maxStamina : PState.stamina + value;
    }

    public float GetStamina()
    {
        return PState.stamina;
    }
}
