/*
 * Drives a boss enemy through a repeating cycle: it screams and idles for three seconds, aims and
 * fires its weapon at the player for five, then chases the player along the ground for five. The
 * switchModes coroutine, started in Start, writes the mode field. Update and FixedUpdate read that
 * field to decide whether to aim or to set the rigidbody velocity. Health events drive the shared
 * boss health bar, and on death the kill is reported to XuluvManager and the boss object is
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss : MonoBehaviour
{

    //General
    [SerializeField] WeaponController weaponController;
    [SerializeField] float rotationSpeed;
    [SerializeField] Health health;
    /// <summary>
    /// Only switchModes writes this; Update acts on 1 and FixedUpdate acts on 2, so 0 leaves both
    /// idle.
    /// </summary>
    [SerializeField] int mode; //0 inactive; 1 shooting; 2 persecution;
    
    
    //Persecution
    [SerializeField] float speed;
    [SerializeField] Rigidbody rb;
    [SerializeField] Animator tipoAnimator;
    

    //Audio
    [SerializeField] AudioSource screamAudio;
    [SerializeField] AudioSource walkAudio;
    [SerializeField] AudioClip painSound;

    private void Start()
    {
        //General
        weaponController.owner = gameObject;
        UIXuluvLife.instance.bar.SetActive(true);
        StartCoroutine(switchModes());
    }

    private void OnEnable()
    {
        health.onDamaged += OnDamaged;
        health.onDie += die;
    }

    private void OnDisable()
    {
        health.onDamaged -= OnDamaged;
        health.onDie -= die;
    }

    private void Update()
    {
        //Shooting
        if (mode == 1 && PlayerHub.instance)
        {
            Vector3 direction = PlayerHub.instance.transform.position - weaponController.transform.position;
            // Lerp with Time.deltaTime * rotationSpeed turns the weapon a fraction of the way
            // toward the player each frame instead of snapping; with rotationSpeed 5 at 60 fps
            // that is about 8% per frame.
            weaponController.transform.forward = Vector3.Lerp(weaponController.transform.forward, direction, Time.deltaTime * rotationSpeed);
            weaponController.HandleShootInputs(false, true, false);
        }
    }

    private void FixedUpdate()
    {
        if(mode == 2 && PlayerHub.instance)
        {
            Vector3 direction = PlayerHub.instance.transform.position - transform.position;
            // Zeroing y before normalizing keeps the chase horizontal, so the velocity magnitude
            // equals speed whatever the height difference.
            direction.y = 0;
            direction.Normalize();

            rb.velocity = direction * speed;
        }
    }


    private void OnDamaged(float damage, GameObject origin)
    {
        screamAudio.PlayOneShot(painSound);
        UIXuluvLife.instance.animator.SetTrigger("pain");
        UIXuluvLife.instance.healthBar.fillAmount = health.currentHealth / health.maxHealth;
    }

    IEnumerator switchModes()
    {
        //Stop - Start
        while (true)
        {
            mode = 0;
            screamAudio.Play();
            yield return new WaitForSeconds(3f);
            mode = 1;
            yield return new WaitForSeconds(5f);
            
            //Moving
            tipoAnimator.SetBool("moving", true);
            walkAudio.Play();
            mode = 2;
            yield return new WaitForSeconds(5f);
            // The walk animation ends here, just before the loop wraps back to the idle phase.
            tipoAnimator.SetBool("moving", false);
        }
    }

    void die()
    {
        UIXuluvLife.instance.bar.SetActive(false);
        XuluvManager.instance.xuluvKill();
        Destroy(this.gameObject);
    }
}
