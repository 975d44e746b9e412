/*
 * Moves the player's rigidbody in physics steps from the axis inputs. Acceleration is full on the
 * ground and scaled by moveAirModifier in the air. On the ground, velocity damps toward zero
 * without input and is capped at a speed that sprinting raises when stamina pays for it. Grounded
 * is set by contact with surfaces flatter than maximumStandingSlope and cleared by any collision
 * exit or a jump. Each frame it also plays a footstep whenever the distance travelled crosses a
 * whole step, and makes breathing louder as stamina falls.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    // Data
    public PlayerData PData;
    public PlayerState PState;

    // Player rigidbody
    private Rigidbody rb;

    // VFX
    public bool isRunning;

    // deacceleration smoothing
    private float deaccelXV;
    private float deaccelYV;
    private float deaccelZV;

    // footsteps
    public float steps = 0;
    private Vector3 lastPos;

    // Footsteps
    public AudioClip[] footstepsGrass;
    public AudioSource stepSource;

    // Breath
    private PlayerStaminaManager staManager;
    public AudioSource breathSource;
    private float maxBreathVolume = 1f;
    private float minBreathVolume = 0f;
    private float maxBreathPoint = 40f;
    private float minBreathPoint = 10f;
    private float breathSlope;
    private float breathIntercept;

    void Start()
    {
        rb = GetComponent<Rigidbody>();

        lastPos = transform.position;

        staManager = GetComponent<PlayerStaminaManager>();

        // The breath volume follows a line through (stamina 10, volume 1) and (40, 0): slope
        // −1/30, intercept about 1.33. At stamina 25 the volume is 0.5.
        breathSlope = (maxBreathVolume - minBreathVolume) / (minBreathPoint - maxBreathPoint);
        breathIntercept = maxBreathVolume - breathSlope * minBreathPoint;
    }

    void Update()
    {
        if (Time.timeScale > 0f && PState.grounded)
        {
            Footsteps();
        }

        
        float sta = staManager.GetStamina();
        // Below 10 or above 40 stamina, the volume stays at the end values.
        if (sta < minBreathPoint)
        {
            breathSource.volume = maxBreathVolume;
        }
        else if (sta > maxBreathPoint)
        {
            breathSource.volume = minBreathVolume;
        }
        else
        {
            breathSource.volume = breathSlope * sta + breathIntercept;
        }
    }

    void FixedUpdate()
    {
        if (Time.timeScale > 0f)
        {
            MovePlayer();
        }
    }

    // Movement of player
    void MovePlayer()
    {
        // Apply a force that attempts to reach our target velocity 
        // Horizontal and Vertical movement
        if (PState.grounded)
        {
            rb.AddRelativeForce(Input.GetAxis("Horizontal") * PState.moveAcceleration, 0,
            Input.GetAxis("Vertical") * PState.moveAcceleration);
        }
        else
        {
            rb.AddRelativeForce(Input.GetAxis("Horizontal") * PState.moveAcceleration * PState.moveAirModifier, 0,
            Input.GetAxis("Vertical") * PState.moveAcceleration * PState.moveAirModifier);
        }
        

        // Deacceleration the player if neither key is being pressed
        if (PState.grounded)
        {
            Vector3 v;
            // With no input, SmoothDamp eases each axis, vertical included, toward zero over about
            // moveDeacceleration seconds. The ref fields carry its damping speed from one step to
            // the next.
            if (Input.GetAxis("Horizontal") == 0.0f && Input.GetAxis("Vertical") == 0.0f)
            {
                v = new Vector3(
                    Mathf.SmoothDamp(rb.velocity.x, 0, ref deaccelXV, PState.moveDeacceleration),
                    Mathf.SmoothDamp(rb.velocity.y, 0, ref deaccelYV, PState.moveDeacceleration),
                    Mathf.SmoothDamp(rb.velocity.z, 0, ref deaccelZV, PState.moveDeacceleration));
            }
            else
            {
                v = new Vector3(
                    rb.velocity.x,
                    rb.velocity.y,
                    rb.velocity.z);
            }

            // normalise horizontal velocity
            float speed = GetRunInput();
            // The cap applies to the whole vector, vertical included. With a cap of 5, a velocity
            // of (4, 0, 4), whose length is about 5.66, is scaled down to length 5.
            if (v.sqrMagnitude > speed * speed)
            {
                v.Normalize();
                v *= speed;
            }

            rb.velocity = v;
        }

        // The jump runs after velocity is written, so its upward speed is not damped or capped in
        // this step.
        GetJumpInput();
    }

    void GetJumpInput() // jump
    {
        if (Input.GetButton("Jump") && PState.grounded)
        {
            PState.grounded = false;
            rb.velocity = new Vector3(rb.velocity.x, PState.jumpVelocity, rb.velocity.z);
        }
    }

    // is running or not
    float GetRunInput()
    {
        // Stamina is only taken when every earlier condition holds, since && stops at the first
        // false one. Because this runs from FixedUpdate, Time.deltaTime is the fixed step, so the
        // cost is charged per physics step.
        float outputVelocity = PState.maxSpeed;

        // is running???
        if (PState.canSprint && Input.GetKey(KeyCode.LeftShift) && !PState.aiming && !PState.charging && staManager.SubtractStamina(PState.sprintStaminaPerSecond * Time.deltaTime))
        {
            outputVelocity *= PState.runModifier;
        }
        return outputVelocity;
    }

    void Footsteps()
    {
        // The step count advances by distance × stepsSpeed / π, scaled by movementSpeed /
        // maxSpeed.
        float delta = Vector3.Distance(transform.position, lastPos) * PData.stepsSpeed / Mathf.PI * PData.movementSpeed / PState.maxSpeed;

        // A sound plays whenever the running total crosses a whole number, such as going from 2.8
        // to 3.1.
        if (Mathf.Floor(delta + steps) > Mathf.Floor(steps))
        {
            stepSource.clip = footstepsGrass[Random.Range(0, footstepsGrass.Length)];
            stepSource.Play();
        }

        steps += delta; // one step = 2pi / steps, scales with speed

        lastPos = transform.position;
    }

    private void OnCollisionStay(Collision collision)
    {
        // Any contact whose normal is within maximumStandingSlope degrees of straight up marks the
        // player grounded; steeper contacts leave the flag alone.
        foreach (ContactPoint cP in collision.contacts)
        {
            // if slope of surface less than max slope - standable
            if (Vector3.Angle(cP.normal, Vector3.up) < PState.maximumStandingSlope)
            {
                PState.grounded = true;
            }
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        // Leaving any collider clears grounded, even if another floor contact remains, until the
        // next OnCollisionStay sets it again.
        PState.grounded = false;
    }
}
