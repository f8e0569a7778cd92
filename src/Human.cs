/*
 * Moves a wandering human in a random horizontal direction at constant speed and reverses it on
 * any collision, until the human is killed or converted. Any damage plays a death animation and
 * freezes physics. It also shows a warning if the player dealt the damage and asks XuluvManager
 * for a replacement human. Calling xuluv instead sets converting, which stops movement and damage
 * handling, runs a ray effect for several seconds and then replaces the human with a xuluv prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Human : MonoBehaviour
{
    //General
    Vector3 speedVector;
    Vector3 targetAngle;
    [SerializeField] float speed;
    [SerializeField] Rigidbody rb;
    [SerializeField] float rotationSpeed;
    [SerializeField] Health health;
    [SerializeField] Animator animator;

    //Visual
    [SerializeField] GameObject xulRayPrefab;
    [SerializeField] AudioSource xulRaySound;
    [SerializeField] GameObject xulSocket;
    [SerializeField] GameObject xuluvPrefab;
    [SerializeField] AudioClip deathAudio;

    //Converting
    bool converting;

    // Movement
    void Start()
    {
        randomizeDirection();
    }

    void OnEnable()
    {
        health.onDamaged += die;
    }

    void OnDisable()
    {
        health.onDamaged -= die;
    }

    void FixedUpdate()
    {
        if (converting) return;

        //Move
        rb.velocity = new Vector3(speedVector.x, rb.velocity.y, speedVector.z);
        setAngle();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (converting) return;
        //Deflact
        speedVector *= -1;
    }

    void randomizeDirection()
    {
        speedVector = new Vector3(Random.Range(-1f, 1f),0, Random.Range(-1f, 1f));
        // Normalizing makes the magnitude equal speed for any random angle.
        speedVector = speedVector.normalized * speed;
    }

    void setAngle()
    {
        transform.forward = rb.velocity;
        // Adds 90 degrees of yaw on top of the direction of travel.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 90, transform.eulerAngles.z);
    }

    void die(float damage, GameObject go)
    {
        // Setting enabled to false at the end of this method triggers OnDisable, which removes
        // this handler so later damage does not repeat the death.
        if (converting) return;
        //Visual quick death
        xulRaySound.PlayOneShot(deathAudio);
        animator.SetTrigger("death");
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.useGravity = false;
        GetComponent<Collider>().enabled = false;

        //Message if human was killed by player
        if (go.GetComponent<PlayerHub>())
        {
            UIDontKillInnocents.instance.showWarning();
        }

        //Make new human appear
        XuluvManager.instance.instantiateHuman();
        
        //Diseble this human
        this.enabled = false;
    }

    public void xuluv()
    {
        // Set before the coroutine starts so that movement, collisions and damage are ignored from
        // the first frame of the conversion.
        converting = true;
        StartCoroutine(giveBirth());
    }

    IEnumerator giveBirth()
    {
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.useGravity = false;
        GetComponent<Collider>().enabled = false;

        animator.SetTrigger("xuluv");
        yield return new WaitForSeconds(1f);

        xulRaySound.Play();
        GameObject xulRay = Instantiate(xulRayPrefab);
        xulRay.transform.position = xulSocket.transform.position;
        yield return new WaitForSeconds(6f);

        Destroy(xulRay);
        GameObject xuluv = Instantiate(xuluvPrefab);
        xuluv.transform.position = transform.position;
        XuluvManager.instance.actionAudioOn();
        // The human destroys itself only after the xuluv has been placed at its position.
        Destroy(this.gameObject);
    }
}
