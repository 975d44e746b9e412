/*
 * Designer-set tuning values for the player, stored as an asset: bobbing, health, stamina,
 * movement, spear throwing and thrusting, and mouse sensitivity. PlayerState.Reset copies most of
 * them into runtime state. The look, spear and footstep code also read a few directly, such as the
 * bob values, movementSpeed and stepsSpeed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerData", menuName = "Player Data")]
public class PlayerData : ScriptableObject
{
    // Head Bob
    public float headBobSpeed;
    public float headBobX;
    public float headBobY;
    public float spearBobSpeed;
    public float spearBobX;
    public float spearBobY;

    // Health
    public float HP;
    public float maxHealth;
    public float healthRegen;

    // Stamina
    public float stamina;
    public float maxStamina;
    public float staminaRegen;
    public float staminaResetWaitTime;

    // Movement
    public float maximumStandingSlope;
    public float movementSpeed;
    /// <summary>
    /// Copied as-is by PlayerState.Reset; nothing here computes it from movementSpeed.
    /// </summary>
    public float movementSpeedSquared;
    public float movementAcceleration;
    public float movementAirModifier;
    public float movementDeacceleration;
    public float jumpVelocity;

    // Character
    public float javelinReloadTime;
    public float runVelocity;
    public int javelinCount;
    public float throwForceGain;
    public float maxThrowForce;
    public float minThrowForce;
    public float thrustForceGain;
    public float maxThrustForce;
    public float minThrustForce;
    public float spearAttackRate;
    public float maxSpearSpread;
    public float minSpearSpread;
    public float spearAccuracyGain;
    public float interactDistance;

    // Mouse
    public float maxSensitivity;
    public float minSensitivity;
    public float mouseSensitivity;
    public float stepsSpeed;
    public float sprintStaminaPerSecond;
}
