using UnityEngine;

public class WeaponController : MonoBehaviour
{
    [Tooltip("Manual fires once a press, Automatic while the button is held")]
    public WeaponShootType shootType;

    [Tooltip("Least time between two shots")]
    public float delayBetweenShots = 0.5f;

    [Tooltip("Damage of each shot")]
    public float damage = 10f;

    [Tooltip("Rounds of a full weapon")]
    public int maxAmmo = 6;

    [Tooltip("Animator whose reload clip calls GunReload.EndReload")]
    public Animator animator;

    public GameObject owner { get; set; }
    public WeaponController sourcePrefab { get; set; }

    int m_CurrentAmmo;
    float m_LastTimeShot = float.NegativeInfinity;

    void Awake()
    {
        m_CurrentAmmo = maxAmmo;
    }

    public void HandleShootInputs(bool inputDown, bool inputHeld, bool inputUp)
    {
        bool fire = shootType == WeaponShootType.Manual ? inputDown : inputHeld;
        if (!fire || m_CurrentAmmo < 1 || Time.time < m_LastTimeShot + delayBetweenShots)
        {
            return;
        }
        m_CurrentAmmo--;
        m_LastTimeShot = Time.time;

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            Health health = hit.collider.GetComponent<Health>();
            if (health)
            {
                health.TakeDamage(damage, owner);
            }
        }

        if (m_CurrentAmmo < 1)
        {
            animator.SetTrigger("reload");
        }
    }

    public void EndReload()
    {
        m_CurrentAmmo = maxAmmo;
    }
}
