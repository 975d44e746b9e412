/*
 * Handles the player's spear every frame. Holding Fire2 charges a throw, which Fire1 then
 * releases. Holding and releasing Fire1 alone charges and releases a melee thrust. The code also
 * handles cancelling, reloading and the spear's walking bob. The held javelin, throwForce,
 * thrustForce, reloadCounter and interrupted are shared between these blocks, and a positive
 * reloadCounter blocks every action until it counts down and a new javelin appears. Thrust hits
 * come from animation events calling StrikeEvent and EndStrikeEvent. Stamina is spent through
 * PlayerStaminaManager, and the aiming and charging flags on PlayerState let movement block
 * sprinting.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerJavelinThrow : MonoBehaviour
{
    public GameObject javelin;
    public GameObject spawnPoint;
    public GameObject javelinAnimatePoint;
    public GameObject javelinMaxPoint;
    public GameObject thrustMaxPoint;
    public GameObject prefab;
    public GameObject playerCamera;
    public GameObject spearBobPoint;

    private Vector3 lastPos;
    private Vector3 centrePos;
    private Vector3 bobPos;
    private float spearBobSteps = 0;

    public PlayerData PData;
    public PlayerState PState;

    /// <summary>
    /// Cooldown in seconds. While it is above zero, throwing, thrusting and charging are blocked;
    /// when it reaches zero with no javelin held, a new one is spawned.
    /// </summary>
    private float reloadCounter = 0;

    // Animations
    public Animator anim;
    public PlayerStaminaManager staminaManager;

    // Throwing
    public float throwSpread;
    public float throwForce;

    // Thrusting
    public float thrustForce;

    /// <summary>
    /// Set when a charge is cancelled or the player is hurt. It stops either charge from restarting
    /// until both fire buttons are released.
    /// </summary>
    public bool interrupted;

    // Crosshair
    public RawImage crosshair;

    // Grunt sound
    public AudioClip[] grunts;
    public AudioSource gruntSource;

    void Start()
    {
        anim = GetComponent<Animator>();

        PState.Reset();
        staminaManager = GetComponent<PlayerStaminaManager>();

        // bobbing
        lastPos = transform.position;
        centrePos = spearBobPoint.transform.localPosition;

    }

    void Update()
    {
        if (!PState.playing)
        {
            return;
        }
        // Bobbing only advances while on the ground and not paused.
        if (PState.grounded && Time.timeScale > 0f)
        {
            SpearBob();
        }

        // Updated after SpearBob, which measures movement from lastPos, so each frame counts only
        // that frame's distance.
        lastPos = transform.position;

        // Reloading
        if (reloadCounter > 0)
        {
            reloadCounter -= Time.deltaTime;

            // The !javelin check keeps a second javelin from spawning after cooldowns that leave
            // the current one in hand, such as after a thrust or a released aim.
            if (reloadCounter <= 0 && !javelin)
            {
                // spawn new javelin
                javelin = Instantiate(prefab, spawnPoint.transform.position, spawnPoint.transform.rotation);
                javelin.transform.parent = javelinAnimatePoint.transform;
                // Kinematic so the new javelin follows the animate point instead of falling under
                // physics.
                javelin.GetComponent<Rigidbody>().isKinematic = true;
                reloadCounter = 0;
            }
        }

        // If no click, set as not interrupted
        if (!Input.GetButton("Fire1") && !Input.GetButton("Fire2"))
        {
            interrupted = false;
        }

        // Throwing
        if (Input.GetButtonDown("Fire1") && reloadCounter <= 0)
        {
            // A throw costs a fifth of the charged force: a force of 50 needs 10 stamina. With too
            // little stamina nothing happens and the charge is kept.
            if (throwForce > 0 && staminaManager.SubtractStamina(throwForce / 5.0f))
            {
                // Throw javelin
                javelin.transform.parent = null;
                // Children are switched as well, because changing an object's layer does not
                // change its children's layers.
                javelin.layer = LayerMask.NameToLayer("Default");
                foreach (Transform trans in javelin.transform)
                {
                    trans.gameObject.layer = LayerMask.NameToLayer("Default");
                }
                // Setting the cooldown here also stops the thrust-charge block below from starting
                // in this same frame, even though Fire1 is held.
                reloadCounter = PState.spearReload;

                Rigidbody rb = javelin.GetComponent<Rigidbody>();
                rb.isKinematic = false;

                // Adds a sideways push in a random direction with a random size up to throwSpread.
                // The forward push is the charge plus minThrowForce, so a spread of 0 gives a
                // straight throw.
                float angle = Random.value * Mathf.PI * 2;
                float spread = Random.value * throwSpread;
                rb.AddRelativeForce(Mathf.Cos(angle) * spread, Mathf.Sin(angle) * spread, throwForce + PState.minThrowForce);

                // Clearing the reference is what lets the reload block spawn the next javelin.
                javelin = null;

                throwForce = 0.0f;
                PState.aiming = false;
                // 50 is the crosshair's resting size, also restored when an aim is released.
                crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 50);
                crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50);

                // play grunt
                gruntSource.clip = grunts[Random.Range(0, grunts.Length)];
                gruntSource.Play();
            }
        }

        // Thrusting
        if (Input.GetButtonUp("Fire1") && reloadCounter <= 0)
        {
            // A thrust costs a third of its charge: a charge of 30 needs 10 stamina.
            if (thrustForce > 0 && staminaManager.SubtractStamina(thrustForce / 3.0f))
            {   // thrust forward
                // The hit itself is checked later, when the animation calls StrikeEvent.
                anim.SetBool("Thrust", true);
                reloadCounter = PState.spearAttackRate;
            }
            // The charge resets even when stamina is short, so a failed thrust does not keep its
            // force.
            thrustForce = 0.0f;
            anim.SetBool("Charge", false);
            PState.charging = false;
        }

        // Aming Throw
        if (Input.GetButton("Fire2") && thrustForce == 0 && reloadCounter <= 0 && !interrupted)
        {   // increase throw force
            // Requires thrustForce of 0, so a throw and a thrust never charge together. The charge
            // is capped at max − min, because minThrowForce is added at release.
            throwForce += Time.deltaTime * PState.throwForceGain; // calculate spread AND limit maximum throw force.

            // Once the charge reaches the cap, the spread narrows over time toward minSpearSpread;
            // before that it stays at the widest.
            if (throwForce > PState.maxThrowForce - PState.minThrowForce)
            {
                float delta = PState.maxSpearSpread - PState.minSpearSpread;

                throwSpread -= Time.deltaTime * PState.spearAccuracyGain;
                // Crosshair size is 34·(spread − min)/(max − min) + 16: minSpearSpread gives 16
                // and maxSpearSpread gives 50. With min 0, max 10 and spread 5, the size is 33.
                crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 34 * (throwSpread) / delta + 16 - (34 * PState.minSpearSpread / delta));
                crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 34 * (throwSpread) / delta + 16 - (34 * PState.minSpearSpread / delta));

                if (throwSpread < PState.minSpearSpread)
                {
                    throwSpread = PState.minSpearSpread;

                    crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 34 * (throwSpread) / delta + 16 - (34 * PState.minSpearSpread / delta));
                    crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 34 * (throwSpread) / delta + 16 - (34 * PState.minSpearSpread / delta));
                }

                throwForce = PState.maxThrowForce - PState.minThrowForce;
            }
            else
            {
                throwSpread = PState.maxSpearSpread;
            }

            // The javelin is drawn back in proportion to the charge. Half the cap places it midway
            // between spawnPoint and javelinMaxPoint.
            javelin.transform.position = Vector3.Lerp(spawnPoint.transform.position, javelinMaxPoint.transform.position, throwForce / (PState.maxThrowForce - PState.minThrowForce));
            PState.aiming = true;
        }

        // Charging Thrust
        if (Input.GetButton("Fire1") && throwForce == 0 && reloadCounter <= 0 && !interrupted)
        {   // locking
            // Holding Fire1 with no throw charge builds the thrust. Its animator Force later
            // becomes the strike force read by StrikeEvent.
            anim.SetBool("Charge", true);
            anim.SetBool("Thrust", false);

            // Capped at maxThrustForce − minThrustForce, in the same way as the throw charge.
            thrustForce += Time.deltaTime * PState.thrustForceGain;

            if (thrustForce > PState.maxThrustForce - PState.minThrustForce)
            {
                thrustForce = PState.maxThrustForce - PState.minThrustForce;
            }

            anim.SetFloat("Force", thrustForce);
            PState.charging = true;
        }

        // Releasing Throw
        if (Input.GetButtonUp("Fire2") && !interrupted && javelin)
        {
            if (javelin)
            {
                javelin.transform.position = javelinAnimatePoint.transform.position;
            }
            // Releasing Fire2 without throwing returns the javelin to the hand and starts the
            // attack cooldown.
            reloadCounter = PState.spearAttackRate;
            
            throwForce = 0.0f;
            crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 50);
            crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50);
            PState.aiming = false;
        }

        // cancelling
        if (Input.GetButtonDown("Fire2") && thrustForce > 0)
        {
            // Pressing Fire2 during a thrust charge cancels it and sets interrupted, so holding
            // Fire2 does not start an aim.
            reloadCounter = PState.spearAttackRate;

            thrustForce = 0;
            interrupted = true;
            anim.SetBool("Charge", false);
            PState.charging = false;
        }
    }

    void SpearBob()
    {
        // The bob phase advances with the distance moved, scaled by movementSpeed / maxSpeed. That
        // ratio is 1 while maxSpeed still equals the data value.
        spearBobSteps += Vector3.Distance(lastPos, transform.position) * PData.spearBobSpeed * PData.movementSpeed / PState.maxSpeed;

        bobPos.x = Mathf.Sin(spearBobSteps) * PData.spearBobX;
        // The vertical bob uses double the phase, so the spear dips twice per side-to-side cycle
        // and traces a figure-eight.
        bobPos.y = Mathf.Cos(spearBobSteps * 2f) * PData.spearBobY * -1;

        spearBobPoint.transform.localPosition = centrePos + bobPos;
    }

    public void StrikeEvent()
    {
        // Called from the thrust animation. It passes the animator's Force value to the javelin as
        // the strike force.
        javelin.GetComponent<JavelinScript>().SetCheckMeelee(anim.GetFloat("Force"));
    }

    public void EndStrikeEvent()
    {
        javelin.GetComponent<JavelinScript>().UnsetCheckMeelee();
    }

    /// <summary>
    /// Called by PlayerHealthManager.Damage. It drops any charge and sets interrupted, so buttons
    /// still held do not resume it.
    /// </summary>
    public void OnDamaged()
    {
        thrustForce = 0;
        throwForce = 0;
        interrupted = true;
        anim.SetBool("Charge", false);

        if (javelin)
        {
            javelin.transform.position = javelinAnimatePoint.transform.position;
        }
    }

    public float GetReloadCounter()
    {
        return reloadCounter;
    }

    /// <summary>
    /// A positive counter throws away the held javelin and clears all charge, flag and animator
    /// state. A new javelin then spawns once the countdown ends.
    /// </summary>
    public void SetReloadCounter(float counter)
    {
        reloadCounter = counter;

        if (counter > 0 && javelin)
        {
            Destroy(javelin);
            javelin = null;
            interrupted = false;
            PState.charging = PState.aiming = false;
            anim.SetBool("Charge", false);
            anim.SetFloat("Force", 0.0f);
            anim.SetBool("Thrust", false);
            throwForce = 0.0f;
            thrustForce = 0.0f;
        }
    }
}
