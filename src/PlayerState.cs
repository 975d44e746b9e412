/*
 * Holds the player's runtime state, shared by asset reference between the movement, look, stamina,
 * health and spear scripts. Reset copies starting values from the linked PlayerData, clears flags
 * and resource counts, and marks the game as playing; PlayerJavelinThrow calls it in Start. Other
 * scripts read and write the fields directly. AddResource counts gathered items and raises
 * GatherEvent.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerState", menuName = "Player State")]
public class PlayerState : ScriptableObject
{
    // Basic stuff
    public float mouseSensitivity;
    /// <summary>
    /// Set by PlayerMovement collisions and cleared on collision exit or a jump. It gates bobbing,
    /// footsteps, ground control and jumping.
    /// </summary>
    public bool grounded;

    // Health
    public float HP;
    /// <summary>
    /// Health regenerates toward this only while status is SAFE, at healthRegen scaled by the
    /// stamina fraction.
    /// </summary>
    public float maxHP;
    /// <summary>
    /// Overwritten by area-effect triggers while the player stands inside or leaves them.
    /// </summary>
    public float healthRegen;

    // Stamina
    public float stamina;
    public float maxStamina;
    public float staminaRegen;

    // Movement
    public float maximumStandingSlope;
    /// <summary>
    /// Ground speed cap, which sprinting multiplies by runModifier. It also divides the bob and
    /// footstep rates.
    /// </summary>
    public float maxSpeed;
    /// <summary>
    /// Reset copies this from data; UpdateSpeedSquared recomputes it from maxSpeed.
    /// </summary>
    public float maxSpeedSquared;
    public float moveAcceleration;
    public float moveAirModifier;
    public float moveDeacceleration;
    public float jumpVelocity;
    /// <summary>
    /// Cooldown after a throw before the next javelin spawns.
    /// </summary>
    public float spearReload;
    public int spearAmmo;
    public float runModifier;
    public bool canSprint;


    // Spear
    public float throwForceGain;
    public float maxThrowForce;
    /// <summary>
    /// minThrowForce is added to every throw at release, so the charge itself runs from 0 to max −
    /// min. With min 100 and max 500, the charge is 0–400 and the applied force is 100–500.
    /// </summary>
    public float minThrowForce;
    public float thrustForceGain;
    public float maxThrustForce;
    public float minThrustForce;
    /// <summary>
    /// Cooldown after a thrust, a released aim or a cancelled thrust charge.
    /// </summary>
    public float spearAttackRate;
    public float maxSpearSpread;
    public float minSpearSpread;
    public float spearAccuracyGain;

    // Misc
    public float interactDistance;

    // VFX
    public bool aiming;
    /// <summary>
    /// These two flags are set while charging a throw or a thrust, and either one blocks sprinting.
    /// </summary>
    public bool charging;

    // reference to player data
    public PlayerData PData;

    // gnasher status
    public enum PlayerStatus
    {
        COMBAT, SAFE
    }

    /// <summary>
    /// Health regenerates only while this is SAFE. Reset sets it to SAFE.
    /// </summary>
    public PlayerStatus status;

    // Sprint
    public float sprintStaminaPerSecond;

    // Game playing
    public bool playing;

    // resources
    public int sticks;
    public int ropes;
    public int crystals;
    public int mushrooms;
    public int flowers;
    public int statues;
    public int skulls;

    public delegate void OnResourceGatheredDelegate(ResourceGatheredEvent.ResourceType type);
    public event OnResourceGatheredDelegate GatherEvent;

    /// <summary>
    /// Overwrites the gameplay values from PData. Changes made during play, such as regen set by
    /// area triggers, are discarded.
    /// </summary>
    public void Reset()
    {
        status = PlayerStatus.SAFE;

        // physics
        grounded = false;

        // Look
        mouseSensitivity = PData.mouseSensitivity;

        // Health
        HP = PData.HP;
        maxHP = PData.maxHealth;
        healthRegen = PData.healthRegen;

        // Stamina
        stamina = PData.stamina;
        maxStamina = PData.maxStamina;
        staminaRegen = PData.staminaRegen;

        // Movement
        maximumStandingSlope = PData.maximumStandingSlope;
        maxSpeed = PData.movementSpeed;
        maxSpeedSquared = PData.movementSpeedSquared;
        moveAcceleration = PData.movementAcceleration;
        moveAirModifier = PData.movementAirModifier;
        moveDeacceleration = PData.movementDeacceleration;
        jumpVelocity = PData.jumpVelocity;
        spearReload = PData.javelinReloadTime;
        spearAmmo = PData.javelinCount;
        runModifier = PData.runVelocity;
        // Not taken from PData; sprinting is always enabled again after a reset.
        canSprint = true;

        // Throwing/Thtusting Stuff
        throwForceGain = PData.throwForceGain;
        maxThrowForce = PData.maxThrowForce;
        minThrowForce = PData.minThrowForce;
        thrustForceGain = PData.thrustForceGain;
        maxThrustForce = PData.maxThrustForce;
        minThrustForce = PData.minThrustForce;
        spearAttackRate = PData.spearAttackRate;
        maxSpearSpread = PData.maxSpearSpread;
        minSpearSpread = PData.minSpearSpread;
        spearAccuracyGain = PData.spearAccuracyGain;

        interactDistance = PData.interactDistance;

        // VFX
        aiming = false;
        charging = false;

        sprintStaminaPerSecond = PData.sprintStaminaPerSecond;

        // Playing
        playing = true;
        
        // resources
        sticks = 0;
        ropes = 0;
        crystals = 0;
        mushrooms = 0;
        flowers = 0;
        statues = 0;
        skulls = 0;
    }

    public void SetCombat()
    {
        status = PlayerStatus.COMBAT;
    }

    public void SetSafe()
    {
        status = PlayerStatus.SAFE;
    }

    public void UpdateSpeedSquared()
    {
        maxSpeedSquared = maxSpeed * maxSpeed;
    }

    public void AddResource(ResourceGatheredEvent.ResourceType type)
    {
        // Subscribers run before the counter is increased, so a handler that reads the counts sees
        // the old value.
        if (GatherEvent != null)
        {
            GatherEvent.Invoke(type);
        }

        // Only these seven types change a counter.
        switch (type)
        {
            case ResourceGatheredEvent.ResourceType.CRYSTAL:
                crystals++;
                break;

            case ResourceGatheredEvent.ResourceType.FLOWER:
                flowers++;
                break;

            case ResourceGatheredEvent.ResourceType.MUSHROOM:
                mushrooms++;
                break;

            case ResourceGatheredEvent.ResourceType.ROPE:
                ropes++;
                break;

            case ResourceGatheredEvent.ResourceType.SKULL:
                skulls++;
                break;

            case ResourceGatheredEvent.ResourceType.STATUE:
                statues++;
                break;

            case ResourceGatheredEvent.ResourceType.STICK:
                sticks++;
                break;
        }
    }
}
