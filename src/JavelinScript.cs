/*
 * Runs a single javelin through three phases: held (parented), in flight, and stuck. While free
 * and moving, it turns to face its velocity and is destroyed below y -30. On hitting anything not
 * tagged Player, Weapon or Trigger, it damages enemies by its speed, parents itself to what it
 * hit, freezes and starts a despawn countdown. Separately, SetCheckMeelee enables the sphere
 * collider so that the first overlapping Enemy or Shrine takes strikeForce / 4.5 damage, after
 * which the check turns itself off.
 */
using UnityEngine;

public class JavelinScript : MonoBehaviour
{
    private Rigidbody rb;

    // meelee situation
    private float force;
    public SphereCollider sphereCollider; 

    private bool toDespawn = false;
    /// <summary>
    /// Seconds left before a stuck javelin is destroyed; the countdown only runs once toDespawn is
    /// set.
    /// </summary>
    private float despawnTimer = 45.0f;

    private bool checkMeelee = false;

    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
    }

    void Update()
    {
        // freefall rotation
        if (!transform.parent && !toDespawn)
        {
            // Reached only for a free javelin, since held and stuck ones have a parent. A zero
            // velocity skips the turn because it gives LookRotation no direction to face.
            if (rb.velocity.sqrMagnitude != 0)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(rb.velocity, Vector3.up), 1000000); // release limit on speed
                // despawning
                if (transform.position.y < -30.0f)
                {
                    Destroy(gameObject);
                }
            }
            
        }

        // despawn timer
        if (toDespawn)
        {
            despawnTimer -= Time.deltaTime;
            
            if (despawnTimer <= 0.0f)
            {
                Destroy(gameObject);
            }
        }
    }

    // collision
    private void OnTriggerEnter(Collider other)
    {
        // The parent check makes a javelin that is still held, or already stuck, ignore new
        // trigger entries.
        if (!other.transform.CompareTag("Player") && !other.transform.CompareTag("Weapon") && !other.transform.CompareTag("Trigger") && !transform.parent) // collide with something
        {
            if (other.transform.CompareTag("Enemy"))
            {
                // Damage equals the current speed, so a javelin moving at 20 units per second
                // deals 20.
                other.GetComponent<EnemyComponent>().EHManager.OnDamaged(rb.velocity.magnitude);
            }

            // Parenting makes the stuck javelin move with whatever it hit, and kinematic mode
            // stops physics from pulling it back out.
            transform.parent = other.transform;
            rb.velocity = Vector3.zero; // freeze!
            rb.isKinematic = true;
            toDespawn = true;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (checkMeelee)
        {
            if (other.transform.CompareTag("Enemy"))
            {
                // With a strike force of 9, the hit deals 2. Turning the collider and the flag off
                // limits each armed strike to one hit.
                other.GetComponent<EnemyComponent>().EHManager.OnDamaged(force / 4.5f);
                checkMeelee = false;
                sphereCollider.enabled = false;
            }
            else if (other.transform.CompareTag("Shrine"))
            {
                other.GetComponent<Shrine>().OnDamage(force / 4.5f);
                sphereCollider.enabled = false;
                checkMeelee = false;
            }
        }
    }




    public void SetCheckMeelee(float strikeForce)
    {
        checkMeelee = true;
        force = strikeForce;
        sphereCollider.enabled = true;
    }

    public void UnsetCheckMeelee()
    {
        checkMeelee = false;
        sphereCollider.enabled = false;
    }
}
